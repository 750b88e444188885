/*
 * Base for shop product widgets. populate stores the product, attaches its widget, sets the title
 * and badges, then calls refresh to write the price. A subclass click handler calls
 * confirm_purchase, which shows an English or Chinese confirmation popup; if the player accepts,
 * purchase finalizes through the product. set_price_text handles only ProductStandard data, and it
 * shrinks the price label when the formatted amount is too long.
 */
using UnityEngine;

public abstract class WidgetProductBase : WidgetScrollable
{
	[SerializeField] protected Transform m_widget_position;
	[SerializeField] protected WidgetIcon2D m_icon_currency_premium;
	[SerializeField] protected WidgetIcon2D m_icon_currency_primary;
	[SerializeField] protected GameObject m_display_best_deal;
	[SerializeField] protected GameObject m_display_most_popular;
	[SerializeField] protected GameObject m_display_sale;
	[SerializeField] protected UILabel m_label_title;
	[SerializeField] protected UILabel m_label_price;
	[SerializeField] protected UILabel m_label_amount;
	[SerializeField] protected UIButton m_button_purchase;
	[SerializeField] protected int m_max_price_label_width;
	[SerializeField] protected int m_max_price_chars;

	public Transform TransformPurchase
	{
		get { return m_button_purchase.transform; }
	}
	
	public override IScrollViewData Data
	{
		get { return m_data; }
	}

	private ProductBase m_data;

	/// <summary>
	/// Each subclass decides which checks run before confirm_purchase is reached.
	/// </summary>
	public abstract void on_purchase_click();

	protected virtual void confirm_purchase(PlayerResourceChangeData price)
	{
		string title = string.Empty;
		string message = string.Empty;

		if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
		{
			title = "Purchase";
			message = string.Format("Purchase {0} for {1}?", m_data.DisplayName, StringDefinitions.build_string(price, 0));
		}
		else
		{
			title = "购 买";
			message = string.Format("购买{0}需要花费{1}", m_data.DisplayName, StringDefinitions.build_string(price, 0));
		}

		// purchase is passed as the confirm callback, so a subclass that overrides purchase runs
		// its own steps when the player accepts.
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupConfirmation>().show(title, message, purchase);
	}

	public override void populate(object data)
	{
		// Anything that is not a ProductBase, including null, leaves m_data null and hides the
		// widget.
		m_data = data as ProductBase;
		if (m_data == null)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else
		{
			UIHelper.attach_widget(m_data.WidgetID, m_widget_position);
			// GetComponentsInChildren includes the title label itself, so the title and any child
			// labels all get the display name.
			UILabel[] labels = m_label_title.GetComponentsInChildren<UILabel>();
			foreach(UILabel label in labels)
			{
				label.text = m_data.DisplayName;
			}
			NGUITools.SetActive(m_display_best_deal, m_data.BestDeal);
			NGUITools.SetActive(m_display_most_popular, m_data.MostPopular);
			refresh();
		}
	}

	protected virtual void purchase()
	{
		m_data.finalize_purchase();
	}

	public override void refresh()
	{
		set_price_text();
	}

	protected virtual void set_price_text()
	{
		if (m_data is ProductStandard)
		{
			ProductStandard product = m_data as ProductStandard;
			string amount = product.Price.ChangeAmount.ToString("N0");
			
			// Manage the rendering of price and amount.
			if (amount.Length > m_max_price_chars)
			{
				m_label_price.overflowMethod = UILabel.Overflow.ShrinkContent;
				m_label_price.width = m_max_price_label_width;
			}
			else
			{
				m_label_price.overflowMethod = UILabel.Overflow.ResizeFreely;
			}

			m_label_price.text = amount;

			NGUITools.SetActive(m_icon_currency_premium, product.Price.ResourceType == PlayerResourceType.CurrencyPremium);
			NGUITools.SetActive(m_icon_currency_primary, product.Price.ResourceType == PlayerResourceType.CurrencyPrimary);
		}	
	}
}
