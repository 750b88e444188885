/*
 * Temporarily overrides this object's Rigidbody drag: play caches the rigidbody and starts a
 * coroutine that sets Drag, waits DragDuration seconds, restores the drag it read at the start,
 * then removes this component.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent( typeof( Rigidbody ) )]
public class TemporaryDragEffect : MonoBehaviour
{
	[System.Serializable]
	public class Options
	{
		[SerializeField] public float Drag;
		[SerializeField] public float DragDuration;
	}
	
	private Rigidbody m_rigidbody;
	
	private IEnumerator drag_coroutine( Options config )
	{
		float original_drag = m_rigidbody.drag;
		m_rigidbody.drag = config.Drag;
		yield return new WaitForSeconds( config.DragDuration );
		m_rigidbody.drag = original_drag;
		Destroy( this );

	}
	
	public void play( Options config )
	{
		m_rigidbody = rigidbody;
		StartCoroutine( drag_coroutine( config ) );
	}
}
