/*
 * Runs the shop screen on top of the ScreenScrollView base and switches between a main view, a
 * starter-pack view and three product lists (boosts, limited currency, premium currency).
 * set_active_display turns on exactly one grid for the chosen display. For a product list it also
 * points the base fields m_widgets, m_widget_grid and m_data at that list's widgets and products,
 * then calls setup_widgets. For the main view it picks the starter-pack grid whenever StarterPack
 * is active and runs the countdown coroutine, which reads its time from fetch_seconds. Dismissed
 * popups, successful purchases and the timer finishing all call refresh, so the visible grids
 * follow the current state.
 */
using UnityEngine;

public class ScreenShop : ScreenScrollView
{
	private const int MAX_VIEWABLE_WIDGETS = 3;
	private const float OFFSET_OVERFLOW = -990f;

	[SerializeField] private Transform m_offset;

	[SerializeField] private Transform m_header_boosts;
	[SerializeField] private Transform m_header_boosts_starter;
	[SerializeField] private Transform m_header_currency_limited;
	[SerializeField] private Transform m_header_currency_limited_starter;
	[SerializeField] private Transform m_header_currency_premium;
	[SerializeField] private Transform m_header_currency_premium_starter;

	[SerializeField] private UIGrid m_grid_main;
	[SerializeField] private UIGrid m_grid_starter_pack;
	[SerializeField] private UIGrid m_grid_iap_currency_limited;
	[SerializeField] private UIGrid m_grid_iap_currency_premium;
	[SerializeField] private UIGrid m_grid_standard_boosts;
	[SerializeField] private UIGrid m_grid_standard_currency_limited;

	[SerializeField] private UILabel m_boost_limit_description;
	[SerializeField] private GameObject m_boost_limit_info;
	[SerializeField] private GameObject m_display_ad_removal;
	[SerializeField] private GameObject[] m_display_sale_currency_premium;

	private WidgetProductIAP[] m_widgets_iap_currency_limited;
	private WidgetProductIAP[] m_widgets_iap_currency_premium;
	private WidgetProductBoost[] m_widgets_standard_boost;
	private WidgetProductCurrencyLimited[] m_widgets_standard_currency_limited;

	/// <summary>
	/// set_active_display does nothing when asked for the display already current, so a first
	/// show(ShopDisplay.Main) leaves grid toggling for the main view to refresh.
	/// </summary>
	private ShopDisplay m_current_display = ShopDisplay.Main;
	/// <summary>
	/// Holds the display passed to show; navigate_backwards uses it to decide whether Back returns
	/// to the main view or is handed to the base screen.
	/// </summary>
	private ShopDisplay m_point_of_entry = ShopDisplay.Main;

	/// <summary>
	/// Points the base scroll-view fields at the widgets, grid and product list of the current
	/// sub-display; the main view leaves them unchanged. Limited currency reads the same AB flag
	/// that set_active_display uses to choose its grid, so the data always matches the visible
	/// grid.
	/// </summary>
	private void assign_widgets_and_data()
	{
		if(m_current_display == ShopDisplay.Boosts)
		{
			m_widgets = m_widgets_standard_boost;
			m_widget_grid = m_grid_standard_boosts;
			m_data = ProductManager.Instance.ProductsStandardBoost;
		}

		if(m_current_display == ShopDisplay.CurrencyLimited)
		{
			if(ABVariables.IAP_CURRENCY_LIMITED_AVAILABILITY.Value)
			{
				m_widgets = m_widgets_iap_currency_limited;
				m_widget_grid = m_grid_iap_currency_limited;
				m_data = ProductManager.Instance.ProductsIAPCurrencyLimited;
			}
			else
			{
				m_widgets = m_widgets_standard_currency_limited;
				m_widget_grid = m_grid_standard_currency_limited;
				m_data = ProductManager.Instance.ProductsStandardCurrencyLimited;
			}
		}

		if(m_current_display == ShopDisplay.CurrencyPremium)
		{
			m_widgets = m_widgets_iap_currency_premium;
			m_widget_grid = m_grid_iap_currency_premium;
			m_data = ProductManager.Instance.ProductsIAPCurrencyPremium;
		}
	}

	/// <summary>
	/// Feeds the countdown shown on the starter-pack grid with the starter pack's remaining time in
	/// seconds.
	/// </summary>
	protected override void fetch_seconds()
	{
		m_seconds = (float)StarterPack.Instance.TimeRemaining.TotalSeconds;
	}

	/// <summary>
	/// Returns the header for the layout with the starter pack when that grid is active, and the
	/// plain header otherwise; returns null for the main view.
	/// </summary>
	public Transform get_transform_of_header(ShopDisplay sub_display)
	{
		if(sub_display == ShopDisplay.Boosts)
		{
			return(m_grid_starter_pack.gameObject.activeSelf) ? m_header_boosts_starter : m_header_boosts;
		}

		if(sub_display == ShopDisplay.CurrencyLimited)
		{
			return(m_grid_starter_pack.gameObject.activeSelf) ? m_header_currency_limited_starter : m_header_currency_limited;
		}

		if(sub_display == ShopDisplay.CurrencyPremium)
		{
			return(m_grid_starter_pack.gameObject.activeSelf) ? m_header_currency_premium_starter : m_header_currency_premium;
		}

		return null;
	}

	/// <summary>
	/// Product types not tested here leave the current display unchanged before snapping. Returns
	/// null when the current grid has no widget for the product.
	/// </summary>
	public Transform get_transform_of_purchase_button(ProductBase product)
	{
		if(product is ProductStandardBoost)
		{
			set_active_display(ShopDisplay.Boosts);
		}
		else if(product is ProductStandardCurrencyLimited)
		{
			set_active_display(ShopDisplay.CurrencyLimited);
		}
		else if(product is ProductIAPCurrencyPremium)
		{
			set_active_display(ShopDisplay.CurrencyPremium);
		}

		snap_to_data(product);

		WidgetProductBase widget = get_widget(product) as WidgetProductBase;

		if(widget == null)
		{
			return null;
		}

		return widget.TransformPurchase;
	}

	/// <summary>
	/// Back only returns to the main view when the shop was opened on the main view and a sub-list
	/// is showing. For example, opened straight on CurrencyPremium, Back goes to the base screen
	/// instead.
	/// </summary>
	public override bool navigate_backwards()
	{
		if(m_grid_main.gameObject.activeSelf || m_grid_starter_pack.gameObject.activeSelf || m_point_of_entry != ShopDisplay.Main)
		{
			return base.navigate_backwards();
		}

		set_active_display(ShopDisplay.Main);

		return true;
	}

	public void on_boosts_click()
	{
		set_active_display(ShopDisplay.Boosts);
	}

	public void on_currency_limited_click()
	{
		set_active_display(ShopDisplay.CurrencyLimited);
	}

	public void on_currency_premium_click()
	{
		set_active_display(ShopDisplay.CurrencyPremium);
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		SoundManager.Instance.lift_music();
	}

	protected override void on_popup_dismiss_listener(PopupBase popup)
	{
		base.on_popup_dismiss_listener(popup);

		// The dismiss event is static and fires for popups anywhere, so a hidden shop skips the
		// refresh.
		if(IsShowing)
		{
			refresh();
		}
	}

	private void on_purchase_successful_listener(IAPOffer offer)
	{
		refresh();
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		SoundManager.Instance.duck_music();
	}

	public void on_starter_pack_click()
	{
		PopupManager.Instance.get<PopupStarterPack>().show();
	}

	protected override void on_timer_complete()
	{
		base.on_timer_complete();

		refresh();
	}

	public override void refresh()
	{
		base.refresh();

		refresh_boost_limit_info();

		NGUITools.SetActive(m_display_sale_currency_premium, IAPHelper.IsSaleActive);

		refresh_ad_removal_info();

		if(m_current_display == ShopDisplay.Main)
		{
			// Main grid and starter-pack grid are mutually exclusive, both decided by
			// StarterPack.is_active.
			NGUITools.SetActive(m_grid_main, !StarterPack.Instance.is_active());
			NGUITools.SetActive(m_grid_starter_pack, StarterPack.Instance.is_active());

			if(m_grid_starter_pack.gameObject.activeSelf)
			{
				// The coroutine runs on the starter-pack grid, so Unity stops it when that grid's
				// GameObject is deactivated.
				m_grid_starter_pack.StartCoroutine(timer_coroutine());
			}
		}
	}

	// Any real-money purchase turns the interstitials off; the note shows beside the packs until then.
	private void refresh_ad_removal_info()
	{
		bool sells_packs = m_current_display == ShopDisplay.CurrencyPremium || (m_current_display == ShopDisplay.CurrencyLimited && ABVariables.IAP_CURRENCY_LIMITED_AVAILABILITY.Value);
		NGUITools.SetActive(m_display_ad_removal, sells_packs && !MonoBehaviourSingleton<ProductManager>.Instance.HasPurchasedProductIAP);
	}

	private void refresh_boost_limit_info()
	{
		bool at_limit = m_current_display == ShopDisplay.Boosts && MonoBehaviourSingleton<BoostManager>.Instance.HasMaxActiveBoosts;
		NGUITools.SetActive(m_boost_limit_info, at_limit);
		if(at_limit)
		{
			string format = LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN ? "You can have {0} Boosts active at once." : "最多同时激活{0}个道具！";
			m_boost_limit_description.text = string.Format(format, MonoBehaviourSingleton<BoostManager>.Instance.MaxActiveBoosts);
		}
	}

	private void set_active_display(ShopDisplay display)
	{
		if(display != m_current_display)
		{
			m_seconds = 0f;
			m_current_display = display;
			NGUITools.SetActive(m_grid_standard_boosts, display == ShopDisplay.Boosts);
			// The AB flag makes exactly one of the two limited-currency grids visible.
			NGUITools.SetActive(m_grid_standard_currency_limited, display == ShopDisplay.CurrencyLimited && !ABVariables.IAP_CURRENCY_LIMITED_AVAILABILITY.Value);
			NGUITools.SetActive(m_grid_iap_currency_limited, display == ShopDisplay.CurrencyLimited && ABVariables.IAP_CURRENCY_LIMITED_AVAILABILITY.Value);
			NGUITools.SetActive(m_grid_iap_currency_premium, display == ShopDisplay.CurrencyPremium);
			NGUITools.SetActive(m_grid_main, display == ShopDisplay.Main && ! StarterPack.Instance.is_active());
			NGUITools.SetActive(m_grid_starter_pack, display == ShopDisplay.Main && StarterPack.Instance.is_active());
			NGUITools.SetActive(m_display_sale_currency_premium, display == ShopDisplay.Main && IAPHelper.IsSaleActive);

			refresh_ad_removal_info();

			if(m_current_display == ShopDisplay.Main)
			{
				NGUITools.SetActive(m_boost_limit_info, false);
				if(m_grid_starter_pack.gameObject.activeSelf)
				{
					m_grid_starter_pack.StartCoroutine(timer_coroutine());
				}
			}
			else
			{
				assign_widgets_and_data();

				// Cache the grid transform before setup_widgets, which works from the base fields
				// just assigned.
				m_widget_grid_transform = m_widget_grid.transform;

				setup_widgets();
				refresh_boost_limit_info();
			}
		}
	}

	protected override void setup_display()
	{
		// The sub-displays' grids are hidden until their tab shows them.
		m_widgets_standard_boost = m_grid_standard_boosts.get_sorted_component_list<WidgetProductBoost>(true);
		m_widgets_standard_currency_limited = m_grid_standard_currency_limited.get_sorted_component_list<WidgetProductCurrencyLimited>(true);
		m_widgets_iap_currency_limited = m_grid_iap_currency_limited.get_sorted_component_list<WidgetProductIAP>(true);
		m_widgets_iap_currency_premium = m_grid_iap_currency_premium.get_sorted_component_list<WidgetProductIAP>(true);
	}

	protected override void setup_listeners()
	{
		base.setup_listeners();

		PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
		IAPHelper.on_purchase_successful_event += on_purchase_successful_listener;
	}

	/// <summary>
	/// Resource types other than the two currencies do not show the screen.
	/// </summary>
	public void show(PlayerResourceType type)
	{
		if(type == PlayerResourceType.CurrencyLimited)
		{
			show(ShopDisplay.CurrencyLimited);
		}
		else if(type == PlayerResourceType.CurrencyPremium)
		{
			show(ShopDisplay.CurrencyPremium);
		}
	}

	public void show(ShopDisplay display = ShopDisplay.Main)
	{
		base.show();

		// Must be set before set_active_display so a later Back knows where the shop was opened.
		m_point_of_entry = display;

		set_active_display(display);
	}
}
