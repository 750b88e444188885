/*
 * Offers the starter-pack product with a countdown taken from the pack's remaining time. While the
 * popup is showing, boosts activated from the shop fly toward the bottom HUD one after another,
 * and limited currency bought through in-app purchase flies out from its origin. A speech bubble
 * appears once the purchase plugin is initialized. show_if_pending decides when a pending offer
 * may appear.
 */
using System;
using UnityEngine;

public class PopupStarterPack : PopupBase
{
	[SerializeField]
	Transform m_flyoff_origin_boost;

	[SerializeField]
	Transform m_flyoff_origin_currency_limited;

	[SerializeField]
	WidgetProductIAP m_widget_iap;

	[SerializeField]
	UILabel m_label_boosts;

	[SerializeField]
	UILabel m_label_currency_limited;

	[SerializeField]
	GameObject m_speech_bubble;

	public static bool Pending { get; set; }

	/// <summary>
	/// Reset to zero on each show and raised by the flyoff spawn delay after each boost flyoff, so
	/// the boost flyoffs are staggered.
	/// </summary>
	float m_flyoff_boost_delay;

	public static Action on_popup_starter_pack_shown_from_pending_event;

	protected override void fetch_seconds()
	{
		m_seconds = (float)StarterPack.Instance.TimeRemaining.TotalSeconds;
	}

	void on_boost_activated_listener(Boost boost, BoostActivationType activation_type, float time_added)
	{
		// changing forward boost duration from within starter pack descriptions can cause this callback,
		// so do a check just to make sure the popup is intended to be active
		if (IsShowing && activation_type == BoostActivationType.Shop && UIManager.HUDBottom.IsShowing)
		{
			// Without an active bottom HUD the flyoff gets no end transform.
			var end_xform = MonoBehaviourSingleton<UIManager>.Instance.is_active<HUDBottom>() ? UIManager.HUDBottom.get_flyoff_destination(boost.BoostType) : null;
			var options = new BezierPath.Options() { start = m_flyoff_origin_boost, end = end_xform };
			var choreo_options = new Choreography.Options() { show_delay = m_flyoff_boost_delay, widget_id = boost.WidgetID, bezier_options = options };
			MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff<FlyoffPopupBoost>(choreo_options);
			// With a spawn delay of 0.1, three boosts start at 0, 0.1 and 0.2 seconds.
			m_flyoff_boost_delay += MonoBehaviourSingleton<FlyoffManager>.Instance.SpawnDelay;
		}
	}

	void on_initialized_listener()
	{
		// One-shot subscription: the bubble is turned on and the listener detaches itself.
		IAPHelper.on_initialized_event -= on_initialized_listener;
		NGUITools.SetActive(m_speech_bubble, true);
	}

	void on_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source)
	{
		// Unity's overloaded null check is true once this component is destroyed; the static
		// subscription is then removed instead of touching the dead object.
		if (this == null) {
			PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
			return;
		}
		// Only limited currency gained through in-app purchase, while the popup object is active,
		// produces flyoffs.
		if (gameObject.activeSelf && resource_type == PlayerResourceType.CurrencyLimited && source == PlayerResourceSource.IAP)
			MonoBehaviourSingleton<FlyoffManager>.Instance.show_popup_resource_flyoffs(this, resource_type, delta, 0.0f, m_flyoff_origin_currency_limited);
	}

	protected override void on_show_start()
	{
		base.on_show_start();
		m_flyoff_boost_delay = 0.0f;
		NGUITools.SetActive(m_speech_bubble, IAPHelper.PluginInitialized);
		// Array.Find returns null when no pack matches the PackOne variant, and that case is
		// handled just below.
		m_widget_iap.populate(Array.Find(MonoBehaviourSingleton<ProductManager>.Instance.ProductsIAPCurrencyPremiumPack, x => x.ProductVariant == ProductIAPCurrencyPremium.Variant.PackOne));

		if (m_widget_iap.Product == null)
		{
			// Without a product there is nothing to sell, so the popup closes immediately.
			dismiss();
			return;
		}

		GiftWithPurchase gift = null;

		// Only the first gift is shown; when there is none, both labels are cleared.
		if (m_widget_iap.Product.Gifts.Length > 0)
			gift = m_widget_iap.Product.Gifts[0];

		m_label_boosts.text = gift != null ? string.Format("{0} Boosts", gift.NumBoosts.ToString()) : string.Empty;
		m_label_currency_limited.text = gift != null ? StringDefinitions.build_string(PlayerResourceType.CurrencyLimited, gift.NumCurrencyLimited) : string.Empty;
		StartCoroutine(timer_coroutine());
	}

	protected override void setup_listeners()
	{
		base.setup_listeners();
		Boost.on_boost_activated_event += on_boost_activated_listener;
		IAPHelper.on_initialized_event += on_initialized_listener;
		Main.on_login_event += on_login_listener;
		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
	}

	public static bool show_if_pending()
	{
		if (!NetworkTime.IsLoginDateSet || !NetworkStateManager.isConnected)
			return false;

		// An inactive starter pack cancels any pending request permanently.
		if (!StarterPack.Instance.is_active())
			Pending = false;

		if (!Pending || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active())
			return false;

		if (MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() && !MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenMachines>() && !MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenShop>())
			return false;

		// The offer is also held back while any player resource is at its maximum.
		if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.is_any_amount_maxed())
			return false;

		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupStarterPack>().show();
		Pending = false;

		// Raised only when the popup was shown through this pending path.
		if (on_popup_starter_pack_shown_from_pending_event != null)
			on_popup_starter_pack_shown_from_pending_event();
		
		return true;
	}
}
