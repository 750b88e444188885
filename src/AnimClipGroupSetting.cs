using System;
using UnityEngine;

/// <summary>
/// Definition of a set of animations and the necessary actions to take upon playing those animations
/// </summary>
[Serializable]
public class AnimClipGroupSetting
{
	#region MEMBERS
	[SerializeField] private AnimationClip 	m_animation_clip;
	[SerializeField] private bool 			m_activate_on_start;
	[SerializeField] private bool 			m_deactivate_on_stop;

	#endregion

	#region PROPERTIES
	public bool 			ActivateOnStart		{ get { return m_activate_on_start; } }
	public AnimationClip 	AnimationClip		{ get { return m_animation_clip; } }
														
	public bool 			DeactivateOnStop	{ get { return m_deactivate_on_stop; } }
	#endregion
}
