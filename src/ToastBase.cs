/*
 * Base for toasts that tween in, count down, then tween out. play_tweens activates the object and
 * calls on_show_tweens_finished after the returned tween's delay plus duration; subclasses start
 * waiting_coroutine there. dismiss plays the tweens backwards, then deactivates the object and
 * raises the static on_dismiss_tweens_finished_event.
 */
using UnityEngine;
using System;
using System.Collections;

public abstract class ToastBase : MonoBehaviour
{
	protected virtual IEnumerator on_wait()
	{
		yield return null;
	}
	public static event Action<ToastBase> on_dismiss_tweens_finished_event;
	
	[SerializeField] protected UITweener[] m_tweens;
	[SerializeField] protected float m_wait_duration;
	
	protected int m_pause_requests;
	protected float m_remaining_wait;
	protected Transform m_transform;
	
	protected virtual void Awake()
	{
		m_transform = transform;
	}
	
	public virtual void dismiss()
	{
		// Zeroing the count lets a running waiting_coroutine leave its pause loops.
		m_pause_requests = 0;
		UITweener tween = UIHelper.play_tweens( m_tweens, false, false );
		if( tween != null )
			GameHelper.wait_to_call( this, on_dismiss_tweens_finished, tween.duration + tween.delay );
	}
	
	public virtual void on_click()
	{
		dismiss();
	}
	
	protected virtual void on_dismiss_tweens_finished()
	{
		NGUITools.SetActive( gameObject, false );
		if( on_dismiss_tweens_finished_event != null )
			on_dismiss_tweens_finished_event( this );
	}
	
	protected virtual void on_show_tweens_finished(){}
	
	public void pause()
	{
		// Requests are counted, so each pause needs its own unpause; unpause never takes the count
		// below zero.
		m_pause_requests = Mathf.Max( 0, ( m_pause_requests + 1 ) );
	}
	
	protected void play_tweens()
	{
		NGUITools.SetActive( gameObject, true );
		UITweener tween = UIHelper.play_tweens( m_tweens, true, false );
		if( tween != null )
			GameHelper.wait_to_call( this, on_show_tweens_finished, tween.duration + tween.delay );
	}
	
	public void unpause()
	{
		m_pause_requests = Mathf.Max( 0, ( m_pause_requests - 1 ) );
	}
	
	protected IEnumerator waiting_coroutine()
	{
		while( m_pause_requests > 0 )
			yield return new WaitForEndOfFrame();

		// Each step runs on_wait, so subclasses can hold the countdown or act between steps.
		while( m_remaining_wait > 0.0f )
		{
			// Wait in half-second steps until m_remaining_wait is exhausted.
			yield return new WaitForSeconds( Math.Min( m_remaining_wait, 0.5f ) );
			
			while( m_pause_requests > 0 )
				yield return new WaitForEndOfFrame();
			
			// A full half second is taken off even when the last step waited less; e.g. 1.2 waits
			// 0.5, 0.5, then 0.2.
			m_remaining_wait = Mathf.Max( 0.0f, m_remaining_wait - 0.5f );
			yield return StartCoroutine( on_wait() );
		}

		dismiss();
	}
}
