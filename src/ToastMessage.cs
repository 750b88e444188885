/*
 * Plain text toast: show stops earlier coroutines, sets the message, optional icon and wait time
 * (non-positive values fall back to m_wait_duration) and plays the tweens; the countdown starts
 * once they finish.
 */
using UnityEngine;

public class ToastMessage : ToastBase
{
	[SerializeField] private UISprite m_icon;
	[SerializeField] private UILabel m_message;
	
	protected override void on_show_tweens_finished()
	{
		StartCoroutine( waiting_coroutine() );
	}
	
	public void show( string message, float wait_duration = -1.0f, string sprite_name = "" )
	{
		StopAllCoroutines();
		m_remaining_wait = ( wait_duration > 0.0f ) ? wait_duration : m_wait_duration;
		m_message.text = message;
		if( m_icon != null && !string.IsNullOrEmpty( sprite_name ) )
			m_icon.spriteName = sprite_name;
		
		play_tweens();
	}
}
