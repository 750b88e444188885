/*
 * Keeps a name-to-group lookup for this object. Existing AnimClipGroup components come first, and
 * an AnimClipGroup component is added for any state name found on child Animations that has no
 * group yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimClipGroupManager : MonoBehaviour
{
	#region MEMBERS
	private Animation[]							m_animations;
	#endregion

	#region PROPERTIES

	public Animation[] 						Animations							{ get { return m_animations; }
																					  private set { m_animations = value; } }

	public Dictionary<string, AnimClipGroup> 			AnimClipGroups				{ get; private set; }
	#endregion

	#region PUBLIC METHODS
	private void Awake()
	{
		reset_groups();
	}

	public AnimClipGroup get_group(string name)
	{
		AnimClipGroup animClipGroup = null;

		if (AnimClipGroups.TryGetValue(name, out animClipGroup))
		{
			return animClipGroup;
		}

		return null;
	}

	public void reset_groups()
	{
		AnimClipGroups = new Dictionary<string, AnimClipGroup>();

		foreach (AnimClipGroup group in GetComponents<AnimClipGroup>())
		{
			// Groups sharing a Name collapse to the last one found. Existing groups are found
			// again on a later reset, so no duplicates are added for them.
			AnimClipGroups[group.Name] = group;
		}

		Animations = GetComponentsInChildren<Animation>(true);

		foreach (Animation animation in Animations)
		{
			foreach (AnimationState state in animation)
			{
				if (!AnimClipGroups.ContainsKey(state.name))
				{
					AnimClipGroups[state.name] = gameObject.AddComponent<AnimClipGroup>();
					AnimClipGroups[state.name].Name = state.name;
					AnimClipGroups[state.name].AnimationClip = state.clip;

					// Outside play mode groups are created without collecting their Animation
					// components.
					if (Application.isPlaying)
					{
						AnimClipGroups[state.name].scan_for_new_animations(null);
					}
				}
			}
		}
	}

	#endregion
}
