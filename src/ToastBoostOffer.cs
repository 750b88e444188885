/*
 * Toast that offers a boost. show stores the offer, fills the price and boost widget and plays the
 * show tweens; once they finish the button is enabled and the countdown starts. Accepting flies
 * the boost widget to the HUD and dismisses after the flyoff, while expiry dismisses at once.
 */
using UnityEngine;
using System.Collections;

public class ToastBoostOffer : ToastBase
{
	[SerializeField] private Transform m_widget_attach;
	[SerializeField] private UIButton m_button;
	[SerializeField] private UILabel m_label_price;
	
	private BoostOffer m_offer;
	
	protected override void Awake()
	{
		base.Awake();
		m_button.IsAvailable = false;
		BoostOffer.on_boost_offer_accepted_event += on_boost_offer_accept_listener;
		BoostOffer.on_boost_offer_expired_event += on_boost_offer_expired_listener;
	}
	
	public override void dismiss()
	{
		base.dismiss();
		m_button.IsAvailable = false;
	}
	
	private void on_boost_offer_accept_listener( BoostOffer offer )
	{
		// Stops the countdown so on_wait cannot expire an offer that was just accepted.
		StopAllCoroutines();
		m_button.IsAvailable = false;
		
		BezierPath.Options start_to_end = new BezierPath.Options
		{
			start = m_widget_attach,
			end = UIManager.HUDBottom.get_flyoff_destination( m_offer.BoostType )
		};
		
		Choreography.Options options = new Choreography.Options
		{
			widget_id = MonoBehaviourSingleton<BoostManager>.Instance.get_boost( m_offer.BoostType ).WidgetID,
			bezier_options = start_to_end
		};
		
		FlyoffToastBoostOffer flyoff = MonoBehaviourSingleton<FlyoffManager>.Instance.show_flyoff<FlyoffToastBoostOffer>( options );
		// Dismissal waits for the duration the flyoff reports, so the toast stays up while the
		// widget flies.
		GameHelper.wait_to_call( this, delegate(){ dismiss(); }, flyoff.calculate_duration( options ) );
	}
	
	private void on_boost_offer_expired_listener( BoostOffer offer )
	{
		dismiss();
	}
	
	public override void on_click()
	{
		m_offer.view();
	}
	
	protected override void on_show_tweens_finished()
	{
		m_button.IsAvailable = true;
		
		var boost = MonoBehaviourSingleton<BoostManager>.Instance.get_boost( m_offer.BoostType );
		// An active boost caps the toast at its remaining time; e.g. Duration 10 with 4 seconds of
		// boost left gives 3.5 seconds.
		m_remaining_wait = ( boost.IsActive ?
			Mathf.Min( m_offer.Duration, boost.TimeRemaining ) :
			m_offer.Duration ) - 0.5f;
		
		StartCoroutine( waiting_coroutine() );
	}
	
	protected override IEnumerator on_wait()
	{
		// Do not expire the offer while user has another Popup or Screen opened.
		while( MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active()
		   || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() )
		{
			yield return new WaitForFixedUpdate();
		}
		
		// Expires only on the step that brings the countdown to zero, not on earlier steps.
		if( m_offer != null && m_remaining_wait <= 0.0f )
			m_offer.expire();
	}
	
	public void show( BoostOffer offer )
	{
		m_offer = offer;
		m_remaining_wait = m_offer.Duration;
		m_label_price.text = m_offer.Product.Price.ChangeAmount.ToString( "N0" );
		// The boost's widget is attached at m_widget_attach, which is also the flyoff's start
		// point when the offer is accepted.
		UIHelper.attach_widget( MonoBehaviourSingleton<BoostManager>.Instance.get_boost( m_offer.BoostType ).WidgetID, m_widget_attach.transform );

		play_tweens();
	}
}
