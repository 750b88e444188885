/*
 * Builds on UIBase with show tweens, static show and dismiss events, and dismissal when the timer
 * runs out. confirm_purchase dismisses this popup and then opens the shared PopupConfirmation with
 * the product and formatted price. That popup's confirm callback is the overridable purchase.
 */
using System;
using UnityEngine;

public abstract class PopupBase : UIBase
{
	[SerializeField] protected UITweener[] m_show_tweens;
	public static event Action<PopupBase> on_popup_dismiss_event;
	public static event Action<PopupBase> on_popup_show_event;

	protected virtual void confirm_purchase(string product, PlayerResourceChangeData price)
	{
		dismiss();

		// English uses the first template. Any other language uses the second, which places the
		// price {1} before the product {0}.
		if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN) {
			string message = string.Format("Purchase {0} for {1}?", product, StringDefinitions.build_string(price));
			
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupConfirmation>().show("Purchase", message, purchase);
		}
		else {
			string message = string.Format("是否花费 {1} 购买 {0}?", product, StringDefinitions.build_string(price));
			
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupConfirmation>().show("购 买", message, purchase);
		}
	}

	// stop this from occuring, use on_dismiss_complete
	protected sealed override void on_dismiss_complete()
	{
		base.on_dismiss_complete();

		if (on_popup_dismiss_event != null) {
			on_popup_dismiss_event(this);
		}
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		UIHelper.stop_particles(m_particle_systems, true);
	}

	// stop this from occuring, use on_show_complete
	protected sealed override void on_show_complete()
	{
		if (on_popup_show_event != null) {
			on_popup_show_event(this);
		}
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		UIHelper.play_tweens(m_show_tweens, true, true);
	}

	/// <summary>
	/// Timer expiry closes the popup after the base handling has run.
	/// </summary>
	protected override void on_timer_complete()
	{
		base.on_timer_complete();

		dismiss();
	}

	protected virtual void purchase()
	{
	}
}
