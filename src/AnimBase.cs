/*
 * Plays a choreography in an endless loop with a random pause before each run. OnEnable starts the
 * delay coroutine, play runs the choreography with a finish callback, and that callback starts the
 * delay again. Subclasses override play to pick paths or targets, then call base.play.
 */
using UnityEngine;
using System.Collections;

public class AnimBase : MonoBehaviour {

	#region MEMBERS

	[SerializeField] protected Choreography m_choreography;
	/// <summary>
	/// Both bounds are limited to 1–10 seconds in the inspector. Equal values give a fixed pause,
	/// such as 1 second by default.
	/// </summary>
	[SerializeField][Range(1, 10)] private float m_delay_min = 1.0f;
	[SerializeField][Range(1, 10)] private float m_delay_max = 1.0f;

	#endregion
	
	#region HANDLERS
	private void	on_bezier_finished()
	{
		StartCoroutine(	play_coroutine());
	}
	
	#endregion

	#region PRIVATE METHODS

	private void 				OnEnable			()									{	StartCoroutine(	play_coroutine());	}

	protected virtual void				play				()
	{
		// A new Options object is made each run, so each finish callback belongs to one run only.
		BezierPath.Options options = new BezierPath.Options();
		options.on_finished_event += on_bezier_finished;
		m_choreography.play(options);
	}

	#endregion

	#region COROUTINES
	private IEnumerator			play_coroutine		()
	{
		yield return new WaitForSeconds(Random.Range(m_delay_min, m_delay_max));
		play();
	}
	#endregion

	#region PUBLIC METHODS

	#endregion
}
