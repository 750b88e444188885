/*
 * Swims a random fish along a random path, choosing left-to-right or right-to-left first with
 * equal odds. Paths and targets come from the arrays for that direction, then base.play runs the
 * choreography.
 */
using UnityEngine;

public class AnimDeepSeaFish : AnimBase
{
	#region MEMBERS
	[SerializeField]	private BezierPath[] 	m_beziers_ltr;
	[SerializeField]	private BezierPath[] 	m_beziers_rtl;
	[SerializeField]	private Transform[] 	m_targets_ltr;
	[SerializeField]	private Transform[] 	m_targets_rlt;
	#endregion

	#region PRIVATE METHODS
	protected override void play()
	{
		bool ltr 	= (Random.value < 0.5f);
		BezierPath[] 	beziers 	= ltr ? m_beziers_ltr 	: m_beziers_rtl;
		Transform[] 	targets 	= ltr ? m_targets_ltr 	: m_targets_rlt;

		// Arrays for whichever direction is chosen must be non-empty.
		m_choreography.BezierPath 	= beziers[Random.Range(0, beziers.Length)];
		m_choreography.BezierPath.Target 	= targets[Random.Range(0, targets.Length)];
		
		base.play();
	}
	#endregion
}
