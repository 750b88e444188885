/*
 * Presents the discounted premium-currency products in sorted widgets, with a countdown fed by the
 * sale's remaining time, and is shown from a pending flag only when nothing else blocks it.
 */
using UnityEngine;

public class PopupSaleCurrencyPremium : PopupBase
{
	public static bool Pending { get; set; }
	WidgetProductIAP[] m_widgets_iap;

	protected override void fetch_seconds()
	{
		m_seconds = SaleCurrencyPremiumBase.TimeRemainingSeconds;
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		// The sorted widget list is looked up on the first show and reused after that.
		if (m_widgets_iap == null)
			m_widgets_iap = SortingHelper.get_sorted_component_list<WidgetProductIAP>(this);

		var product_no_gifs = MonoBehaviourSingleton<ProductManager>.Instance.ProductsIAPCurrencyPremiumOnSale;
		// With purchases, the widgets take the last products, e.g. 4 products and 3 widgets start
		// at index 1 and fill products 1 to 3. Without purchases, products 0 to 2 are used.
		int index = MonoBehaviourSingleton<ProductManager>.Instance.num_purchases<ProductIAPCurrencyPremium>() == 0 ? 0 : product_no_gifs.Length - m_widgets_iap.Length; // if no purchases assume the intro product is here, so start the selection at 0

		foreach (WidgetProductIAP widget in m_widgets_iap)
			widget.populate(product_no_gifs[index++]);

		StartCoroutine(timer_coroutine());
	}

	public static bool show_if_pending()
	{
		if (!Pending || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active())
			return false;

		// Any active screen blocks the popup unless it is the machines or shop screen.
		if (MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() && !MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenMachines>() &&
			!MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenShop>())
			return false;

		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupSaleCurrencyPremium>().show();
		Pending = false;
		return true;
	}
}
