/*
 * Shop widget for limited currency products. A click is refused with an error popup when adding
 * the product amount would pass int.MaxValue; otherwise the purchase is confirmed. purchase
 * subscribes a resource listener before finalizing. The first limited currency change from a shop
 * source unsubscribes it, locks HUD and shop input, plays a flyoff from the amount label and
 * re-enables input after the flyoff time.
 */
using UnityEngine;

public class WidgetProductCurrencyLimited : WidgetProductBase
{
	public ProductStandardCurrencyLimited Product
	{
		get { return Data as ProductStandardCurrencyLimited; }
	}

	public override void on_purchase_click()
	{
		// The check compares against int.MaxValue minus the amount rather than adding the two, so
		// the check itself cannot overflow. A balance of exactly int.MaxValue minus the amount is
		// still allowed.
		if(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyLimited) > (int.MaxValue - Product.Amount))
		{
			string title = string.Empty;
			string message = string.Empty;
			
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				title = "Error";
				message = string.Format("You've maxed your resource!\n\n{0}", StringDefinitions.build_description(PlayerResourceType.CurrencyLimited, true));
			}
			else
			{
				title = "错 误";
				message = string.Format("你的资源已达上限！\n\n{0}", StringDefinitions.build_description(PlayerResourceType.CurrencyLimited, true));
			}
				
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show(title, message);
		}
		else
		{
			confirm_purchase(Product.Price);
		}
	}

	private void on_resource_changed_listener(PlayerResourceType type, int amount, int delta, PlayerResourceSource source)
	{
		if (type == PlayerResourceType.CurrencyLimited)
		{
			if (source == PlayerResourceSource.ShopCurrencyPremium || source == PlayerResourceSource.ShopCurrencyPrimary)
			{
				// Unsubscribing first means the flyoff plays at most once per purchase.
				PlayerResource.on_resource_changed_event -= on_resource_changed_listener;

				UIManager.HUDTop.disable_input(this);
				MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>().disable_input(this);

				float total_time = MonoBehaviourSingleton<FlyoffManager>.Instance.show_popup_resource_flyoffs(this, type, delta, 0, m_label_amount.transform);

				MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>().enable_input(this, total_time);
				UIManager.HUDTop.enable_input(this, total_time);
			}
		}
	}

	protected override void purchase()
	{
		// Subscribing before base.purchase lets the listener catch a change raised during
		// finalize_purchase.
		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
		base.purchase();
	}

	public override void refresh()
	{
		if (Product == null)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else
		{
			m_label_amount.text = Product.Amount.ToString("N0") + " Coins";
			base.refresh();
		}
	}
}
