/*
 * Generic message popup with a confirm callback and decline handling. Editor-only events report
 * the title and first message text on each click.
 */
using System;
using UnityEngine;

public class PopupConfirmation : PopupGenericMessage
{
	[SerializeField] private bool m_dismiss_on_confirm = false;
	
	protected Action m_on_confirm;

	public static event Action<string, string> editor_on_popup_confirmation_confirm_event;
	public static event Action<string, string> editor_on_popup_confirmation_decline_event;

	public override bool navigate_backwards()
	{
		if (base.navigate_backwards()) {
			// Back navigation counts as a decline, so overrides such as the boost offer's expire
			// the offer here too.
			on_decline_click();
			return true;
		}
		
		return false;
	}

	public virtual void on_confirm_click()
	{
		if (m_dismiss_on_confirm) {
			dismiss();
		}

		if (m_on_confirm != null) {
			m_on_confirm();
		}

		if (Application.isEditor && editor_on_popup_confirmation_confirm_event != null) {
			editor_on_popup_confirmation_confirm_event(m_title_label.text, m_message_label[0].text);
		}
	}
	
	public virtual void on_decline_click()
	{
		dismiss();
		
		if (Application.isEditor && editor_on_popup_confirmation_decline_event != null) {
			editor_on_popup_confirmation_decline_event(m_title_label.text, m_message_label[0].text);
		}
	}
	
	protected override void on_show_start()
	{
		base.on_show_start();

		m_on_confirm = null;
	}
	
	public void show(string title, string message, Action on_confirm)
	{
		// on_show_start clears m_on_confirm, so a callback left from an earlier show cannot fire.
		// This one is set after show(title, message).
		show(title, message);
		
		m_on_confirm = on_confirm;
	}
}
