/*
 * Animates one randomly chosen cloud along one randomly chosen bezier path on each loop of the
 * base animation.
 */
using UnityEngine;

public class AnimBoardwalkClouds : AnimBase
{
	#region MEMBERS
	[SerializeField] private Transform[] 	m_clouds;
	[SerializeField] private BezierPath[] 	m_beziers;
	#endregion
	
	#region PRIVATE METHODS
	protected override void play()
	{
		// Both arrays must be non-empty, since Random.Range(0, 0) returns index 0.
		m_choreography.BezierPath 	= m_beziers[Random.Range(0, m_beziers.Length)];
		m_choreography.BezierPath.Target 	= m_clouds[Random.Range(0, m_clouds.Length)];

		base.play();
	}
	#endregion
}
