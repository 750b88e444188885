/*
 * Settings popup that toggles music, sound effects, notifications and double-click grab, opens the
 * feedback, privacy and terms links, and shows the build version. Each toggle flips its stored
 * value and then calls update_buttons, which drives the matching tween to reflect the current
 * state.
 */
using System;
using UnityEngine;

public class PopupSettings : PopupBase
{
	[SerializeField]
	UILabel m_label_version_number;

	[SerializeField]
	UITweener m_tween_double_click;

	[SerializeField]
	UITweener m_tween_notifications;

	[SerializeField]
	UITweener m_tween_music;

	[SerializeField]
	UITweener m_tween_sfx;

	[SerializeField]
	string m_feedback_email;

	[SerializeField]
	string m_privacy_url;

	[SerializeField]
	string m_terms_of_service_url;

	/// <summary>
	/// Raised after the feedback link is opened, if anyone has subscribed.
	/// </summary>
	public static event Action on_feedback_click_event;

	public void on_double_click_grab_click()
	{
		Main.DoubleClickGrab = !Main.DoubleClickGrab;
		update_buttons();
	}

	public void on_feedback_click()
	{
		MonoBehaviourSingleton<UIManager>.Instance.open_url(m_feedback_email);

		if (on_feedback_click_event != null)
			on_feedback_click_event();
	}

	protected override void on_login_listener()
	{
		base.on_login_listener();
		// Refreshes the toggle visuals because a login may change the stored settings.
		update_buttons();
	}

	public void on_music_click()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.MuteMusic = !MonoBehaviourSingleton<SoundManager>.Instance.MuteMusic;
		update_buttons();
	}

	public void on_notifications_click()
	{
		Main.NotificationsOn = !Main.NotificationsOn;
		update_buttons();
	}

	public void on_privacy_click()
	{
		MonoBehaviourSingleton<UIManager>.Instance.open_url(m_privacy_url);
	}

	public void on_sfx_click()
	{
		MonoBehaviourSingleton<SoundManager>.Instance.MuteSFX = !MonoBehaviourSingleton<SoundManager>.Instance.MuteSFX;
		update_buttons();
	}

	protected override void on_show_start()
	{
		base.on_show_start();
		update_buttons();
		m_label_version_number.text = StringDefinitions.build_version_number();
	}

	public void on_terms_of_service_click()
	{
		MonoBehaviourSingleton<UIManager>.Instance.open_url(m_terms_of_service_url);
	}

	/// <summary>
	/// Playing forward marks the off state for each toggle: muted music or effects, notifications
	/// off, or double-click grab off. Playing in reverse marks the on state.
	/// </summary>
	void update_buttons()
	{
		if (MonoBehaviourSingleton<SoundManager>.Instance.MuteMusic)
			m_tween_music.PlayForward();
		else
			m_tween_music.PlayReverse();

		if (MonoBehaviourSingleton<SoundManager>.Instance.MuteSFX)
			m_tween_sfx.PlayForward();
		else
			m_tween_sfx.PlayReverse();

		if (Main.NotificationsOn)
			m_tween_notifications.PlayReverse();
		else
			m_tween_notifications.PlayForward();

		if (Main.DoubleClickGrab)
			m_tween_double_click.PlayReverse();
		else
			m_tween_double_click.PlayForward();
	}
}
