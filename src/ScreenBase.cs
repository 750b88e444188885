using System;
using UnityEngine;

public abstract class ScreenBase : UIBase
{
	public static event Action<ScreenBase> on_screen_dismiss_event;
	public static event Action<ScreenBase> on_screen_show_event;

	protected override void on_dismiss_complete()
	{
		base.on_dismiss_complete();

		if (on_screen_dismiss_event != null)
		{
			on_screen_dismiss_event(this);
		}
	}

	// Hooks for popups shown over the screens. The base listens to popup shows; a screen that
	// needs the dismissals subscribes its own listener, so each one runs once.
	protected virtual void on_popup_dismiss_listener(PopupBase popup)
	{
	}

	protected virtual void on_popup_show_listener(PopupBase popup)
	{
	}

	protected override void on_show_complete()
	{
		base.on_show_complete();

		if (on_screen_show_event != null)
		{
			on_screen_show_event(this);
		}
	}

	public virtual void refresh()
	{
	}

	protected override void setup_listeners()
	{
		base.setup_listeners();

		PopupBase.on_popup_show_event += on_popup_show_listener;
	}
}
