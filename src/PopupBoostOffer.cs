/*
 * Shows a boost offer with its price and boost widget, and wires confirmation to the offer's
 * accept. Declining expires the offer. The toggle state is saved on each dismiss, and
 * is_accept_suppressed reads it back.
 */
using UnityEngine;

public class PopupBoostOffer : PopupConfirmation
{
	private const string SUPPRESS_ACCEPT_SAVE_KEY = "PopupBoostOffer::SuppressAccept";
	[SerializeField] private Transform m_widget_attach;
	[SerializeField] private UILabel m_price;
	[SerializeField] private UIToggle m_toggle;
	
	BoostOffer m_offer;
	
	public static bool is_accept_suppressed()
	{
		return SaveSystem.get_bool(SUPPRESS_ACCEPT_SAVE_KEY);
	}

	// override this
	public override void on_decline_click()
	{
		base.on_decline_click();
		
		// auto decline via skip or back, expire boost
		m_offer.expire();
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		SaveSystem.set_bool(SUPPRESS_ACCEPT_SAVE_KEY, m_toggle.value);
	}

	public void show(BoostOffer offer)
	{
		m_offer = offer;
		m_price.text = m_offer.Product.Price.ChangeAmount.ToString("N0");
		// The toggle is reset on each show, so the saved suppression flag turns true only if the
		// player ticks it during this showing.
		m_toggle.value = false;

		UIHelper.attach_widget(MonoBehaviourSingleton<BoostManager>.Instance.get_boost(m_offer.BoostType).WidgetID, m_widget_attach);
		
		show(m_offer.Product.DisplayName, StringDefinitions.DESCRIPTIONS_BOOST[m_offer.BoostType], m_offer.accept);
	}
}
