/*
 * Holds the per-clip activate and deactivate rules that AnimClipGroup reads for this object.
 */
using UnityEngine;

public class AnimClipSettings : MonoBehaviour
{
	#region MEMBERS
	[SerializeField] private AnimClipGroupSetting[] m_settings;
	#endregion
	#region PUBLIC METHODS
	public AnimClipGroupSetting get_setting(AnimationClip clip)
	{
		// Linear search returning the first setting whose clip matches, or null when none does.
		foreach (AnimClipGroupSetting s in m_settings)
		{
			if (s.AnimationClip == clip)
			{
				return s;
			}
		}

		return null;
	}
	#endregion
}
