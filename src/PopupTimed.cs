/*
 * Base for popups that dismiss themselves a set number of seconds after they start showing, one
 * second by default.
 */
using UnityEngine;

public abstract class PopupTimed : PopupBase
{
	[SerializeField]
	float m_seconds_to_show = 1.0f;

	protected override void on_show_start()
	{
		base.on_show_start();
		GameHelper.wait_to_call(this, dismiss, m_seconds_to_show);
	}
}
