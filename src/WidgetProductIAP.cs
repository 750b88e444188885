/*
 * Shop widget for real-money products. Awake takes an index from the last character of the object
 * name, and treats the product as a coin product when the name contains "Limited". The index
 * selects an entry in IAPManager's coin or gem list, which supplies the name, amount and price
 * shown by refresh. A click checks connectivity and resource overflow, then subscribes success and
 * failure listeners and starts the purchase. Success for this product's offer locks input, plays
 * flyoffs, then restores input and navigates back.
 */
using UnityEngine;

public class WidgetProductIAP : WidgetProductBase
{
	[SerializeField] private UILabel m_label_appraisal;
	private int iap_index;
	private bool isCoin;

	public ProductIAP Product
	{
		get { return Data as ProductIAP; }
	}
	
	private void Awake()
	{
		if (!IAPHelper.PluginInitialized)
		{
			// The listener is subscribed only when the plugin is not ready yet, and it
			// unsubscribes itself after its first call.
			IAPHelper.on_initialized_event += on_initialized_listener;
		}
		int string_length = this.gameObject.name.Length;
		string last_char = this.gameObject.name.Substring(string_length -1, 1);
		// An object named "ProductLimited3" gives index 3 and isCoin true. A name whose last
		// character is not a digit makes int.Parse throw.
		iap_index = int.Parse(last_char);
		isCoin = this.gameObject.name.Contains("Limited");	
	}

	private void on_flyoffs_complete()
	{
		// Reenable our inputs.
		UIManager.HUDTop.enable_input(this);
		// This runs after the delay set in on_purchase_successful_listener. Input is restored on
		// the HUD, top screen and top popup, then the popup manager navigates back.
		MonoBehaviourSingleton<ScreenManager>.Instance.toggle_input_top_screen(this, true);
		MonoBehaviourSingleton<PopupManager>.Instance.toggle_input_top_popup(this, true);
		MonoBehaviourSingleton<PopupManager>.Instance.navigate_backwards();
	}

	private void on_initialized_listener()
	{
		IAPHelper.on_initialized_event -= on_initialized_listener;
		set_price_text();
	}
	
	public override void on_purchase_click()
	{
		if (!NetworkStateManager.isConnected)
		{		
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Error", "Internet Connection Required");
			}
			else
			{
				MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("失 败", "必须先链接网络!");
			}
		}
		else if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(Product.PlayerResourceType) > (int.MaxValue - Product.Amount))
		{
			string title = string.Empty;
			string message = string.Empty;
			
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				title = "Error";
				message = string.Format("You've maxed your resource!\n\n{0}", StringDefinitions.build_description(Product.PlayerResourceType, true));
			}
			else
			{
				title = "错 误";
				message = string.Format("你的资源已达上限！\n\n{0}", StringDefinitions.build_description(Product.PlayerResourceType, true));
			}
				
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show(title, message);			
		}
		else
		{
			// Removing before adding keeps exactly one subscription per listener, even after
			// repeated clicks.
			IAPHelper.on_purchase_successful_event -= on_purchase_successful_listener;
			IAPHelper.on_purchase_successful_event += on_purchase_successful_listener;
			IAPHelper.on_purchase_failed_event -= on_purchase_failed_listener;
			IAPHelper.on_purchase_failed_event += on_purchase_failed_listener;
			purchase();
		}
	}

	private void on_purchase_failed_listener(string reason)
	{
		IAPHelper.on_purchase_failed_event -= on_purchase_failed_listener;
		IAPHelper.on_purchase_successful_event -= on_purchase_successful_listener;
		bool english = LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN;
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show(english ? "Purchase Failed" : "购买失败", reason);
	}

	private void on_purchase_successful_listener(IAPOffer offer)
	{
		// The success event can carry another widget's offer. Only this product's offer is
		// handled, and the listeners stay subscribed otherwise.
		if (offer == Product.Offer)
		{
			IAPHelper.on_purchase_successful_event -= on_purchase_successful_listener;
			IAPHelper.on_purchase_failed_event -= on_purchase_failed_listener;

			// For a hidden widget the listeners are still removed, but no input lock or flyoff
			// happens.
			if (gameObject.activeInHierarchy)
			{
				// Lock down our inputs.
				UIManager.HUDTop.disable_input(this);
				MonoBehaviourSingleton<ScreenManager>.Instance.toggle_input_top_screen(this, false);
				MonoBehaviourSingleton<PopupManager>.Instance.toggle_input_top_popup(this, false);
				
				float total_time = MonoBehaviourSingleton<FlyoffManager>.Instance.show_popup_resource_flyoffs(this, Product.PlayerResourceType, Product.Amount, 0, m_widget_position);
				GameHelper.wait_to_call(this, on_flyoffs_complete, total_time);
			}
		}
	}

	private string GetName()
	{
		if (isCoin)
			return IAPManager.Instance.allProductInfo.list_coin_product_data[iap_index].name;
		else
			return IAPManager.Instance.allProductInfo.list_gem_product_data[iap_index].name;
	}
	
	private string GetAmount()
	{
		if (isCoin)
			return IAPManager.Instance.allProductInfo.list_coin_product_data[iap_index].amount.ToString();
		else
			return IAPManager.Instance.allProductInfo.list_gem_product_data[iap_index].amount.ToString();
	}

	private string GetPrice()
	{
		string price = string.Empty;

		if (isCoin)
			price = IAPManager.Instance.allProductInfo.list_coin_product_data[iap_index].price;
		else
			price = IAPManager.Instance.allProductInfo.list_gem_product_data[iap_index].price;

		return price;
	}

	public override void refresh()
	{
		if (Product == null)
		{
			NGUITools.SetActive(gameObject, false);
		}
		else
		{
			// Update the name and amount.
			if(m_label_title != null)
			{
				m_label_title.text = GetName();
			}

			if(m_label_amount != null)
			{
				m_label_amount.text = GetAmount();
			}

			// This product may not have a display for 'On Sale'
			if(m_display_sale != null)
			{
				NGUITools.SetActive(m_display_sale, Product.IsOnSale);
				UILabel[] labels = m_display_sale.GetComponentsInChildren<UILabel>();
				string percent_free = StringDefinitions.build_percent_free(Product.get_percent_free());
				
				foreach (UILabel label in labels)
				{
					label.text = percent_free;
				}
			}

			// Update the price separately as obtaining the price is tricky.
			m_label_price.text = GetPrice();
		}
	}

	protected override void set_price_text()
	{
		if (Product != null)
		{
			m_label_price.text = Application.isEditor? "$00.00" : Product.DisplayPrice;

			if(m_label_appraisal != null)
			{
				// For "$4.99" the first digit is at index 1, so the prefix is "$", and an
				// appraisal of 9.5 shows "$10.00" because Ceil rounds up first. With no digit,
				// IndexOfAny returns -1, which is clamped to 0 for an empty prefix.
				int index = Mathf.Max (0, m_label_price.text.IndexOfAny ( "0123456789".ToCharArray() ) );
				string text = m_label_price.text.Substring(0, index);
				m_label_appraisal.text = text + Mathf.Ceil(Product.Appraisal).ToString("0.00");
			}
		}
	}
}
