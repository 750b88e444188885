/*
 * Confirmation popup for selling a claw. It listens for primary currency changes from the SellClaw
 * source, blocks input while the currency flyoffs play, then re-enables input and dismisses.
 */
using UnityEngine;

public class PopupClawSell : PopupConfirmation {
	[SerializeField] private Transform m_flyoff_origin;
	
	private void on_flyoffs_complete()
	{
		enable_input(this);
		dismiss();
	}

	private void on_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source)
	{
		// A destroyed popup compares equal to null under Unity's object equality, so the static
		// subscription removes itself on the next event.
		if (this == null) {
			PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
			return;
		}
		if (gameObject.activeSelf && resource_type == PlayerResourceType.CurrencyPrimary && source == PlayerResourceSource.SellClaw) {
			disable_input(this);
			StopAllCoroutines();

			float flyoff_display_time = MonoBehaviourSingleton<FlyoffManager>.Instance.show_popup_resource_flyoffs(
				this, PlayerResourceType.CurrencyPrimary, delta, 0.0f, m_flyoff_origin.transform, 0
			);

			GameHelper.wait_to_call(this, on_flyoffs_complete, flyoff_display_time);
		}
	}

	protected override void setup_listeners()
	{
		base.setup_listeners();

		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
	}
}
