/*
 * Runs the Animation components that hold a state named after one clip as a single group, tracking
 * shared progress as a 0–1 fraction of clip length. Awake collects those components and the
 * AnimClipSettings children that have an entry for the clip. blend, blend_backwards and
 * blend_partial start playback and switch settings objects on, and stop switches them off.
 * blend_partial sets a target fraction and a signed Speed, then Update follows the states and
 * freezes each at the target.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimClipGroup : MonoBehaviour
{
	#region MEMBERS
	[SerializeField] private AnimationClip 	m_animation_clip;
	[SerializeField] private float 			m_speed = 1.0f;

	private List<AnimClipSettings> 		m_anim_clip_settings;
	/// <summary>
	/// Set by blend_partial so Update watches for the target; full blends and Update itself clear
	/// it.
	/// </summary>
	private bool 						m_check_target_value;
	private string 						m_name;
	private WrapMode 					m_wrap_mode;

	#endregion

	#region PROPERTIES
	public AnimationClip 	AnimationClip				{ get { return m_animation_clip; }
														set { m_animation_clip = value; } 		}
	public List<Animation> 	Animations					{ get; private set; }
	public float AnimationStartProgress					{ get; private set; }
	public float CurrentProgress						{ get; private set; }

	public bool IsPlaying
	{
		get
		{
			foreach (Animation anim in Animations)
			{
				if (anim.isPlaying)
				{
					return true;
				}
			}

			return false;
		}
	}

	public float 				MaxAnimationTime			
	{
		get
		{
			float max = 0.0f;

			foreach (Animation animation in Animations)
			{
				AnimationState anim_state = animation[Name];
				// Real play time is length divided by absolute speed. For example, length 2 and
				// speed -0.5 give 4 seconds. A speed of 0 falls back to the raw length.
				float duration = anim_state.speed != 0 ? anim_state.length / Mathf.Abs(anim_state.speed) : anim_state.length;
				if (duration > max)
				{
					max = duration;
				}
			}

			return max;
		}
	}
	public string Name
	{
		get
		{
			if (string.IsNullOrEmpty(m_name) && m_animation_clip != null)
			{
				m_name = m_animation_clip.name;
			}

			return m_name;
		}

		set { m_name = value; }
	}

	public float Speed
	{
		get { return m_speed; }
		set
		{
			// Pushes the new speed to every state, and also resets each state's time from
			// CurrentProgress, only when the value actually changes.
			if (m_speed != value)
			{
				m_speed = value;
				update_animation_states();
			}
		}
	}
	public float TargetProgress							{ get; private set; }
	public WrapMode WrapMode
	{
		get
		{
			return m_wrap_mode;
		}

		set
		{
			m_wrap_mode = value;

			foreach (Animation anim in Animations)
			{
				anim[Name].wrapMode = value;
			}
		}
	}

	#endregion

	#region PUBLIC METHODS
	/// <summary>
	/// This is no-op if the animation is in the list.
	/// 
	/// This is public so that we can manually mark an animation
	/// as being part of a group instead of relying on the group
	/// to search for it.
	/// </summary>
	public void add(Animation target)
	{
		if (!Animations.Contains(target))
		{
			Animations.Add(target);
		}
	}
	private void Awake()
	{
		TargetProgress = 1.0f;
		Animations = new List<Animation>();
		m_anim_clip_settings = new List<AnimClipSettings>(GetComponentsInChildren<AnimClipSettings>(true));
		// Drops settings with no entry for this clip, so apply_settings never sees a null setting.
		m_anim_clip_settings.RemoveAll(x => x.get_setting(AnimationClip) == null);

		if (m_animation_clip != null)
		{
			Name = m_animation_clip.name;
			scan_for_new_animations(m_animation_clip);
		}

		// Applies the serialized speed without moving any state's time.
		update_animation_states(true, false);
	}
	public void blend()
	{
		foreach (Animation anim in Animations)
		{
			apply_settings(anim, true);
			anim.Blend(Name);
		}

		m_check_target_value = false;
	}
	public void blend_backwards()
	{
		stop(true);

		// stop(true) has already set progress to 1, and each state's time is then set to full
		// length, so the negative speed plays from the end to the start.
		Speed = -Mathf.Abs(Speed);
		foreach (Animation anim in Animations)
		{
			apply_settings(anim, true);
			anim[Name].time = anim[Name].length;
			anim.Blend(Name);
		}

		m_check_target_value = false;
	}
	public void blend_partial(float percentage)
	{
		// Nothing happens when the group already sits at the requested fraction.
		if (CurrentProgress != percentage)
		{
			update_target_values(percentage);
			foreach (Animation anim in Animations)
			{
				apply_settings(anim, true);
				// Target weight 1 with fade length 0 switches to this clip at once.
				anim.Blend(Name, 1.0f, 0.0f);
			}

			m_check_target_value = true;
		}
	}
	
	/// <summary>
	/// This will scan the entire tree and mark any clips with our name.
	/// This is so that single clips are contained under all GameObjects
	/// without the need for clip linking, a la BaseAnimationGameObject.
	/// </summary>
	public void scan_for_new_animations(AnimationClip clip)
	{
		// A null clip scans for the group's current Name instead.
		string name = clip == null ? Name : clip.name;
		foreach (Animation anim in GetComponentsInChildren<Animation>(true))
		{
			AnimationState state = anim[name];

			if (state != null && state.name == name)
				add(anim);
		}
	}
	public void stop(bool reset_time_to_max = false)
	{
		foreach (Animation anim in Animations)
		{
			anim.Stop(Name);
			apply_settings(anim, false);

			if (reset_time_to_max)
			{
				AnimationState anim_state = anim[Name];
				anim_state.time = anim_state.length;
			}
		}

		// Without reset_time_to_max, progress becomes 0 but state times are left as they were.
		CurrentProgress = reset_time_to_max ? 1 : 0;
	}

	#endregion

	#region PROTECTED METHODS

	private void apply_settings(Animation anim, bool activate_game_object)
	{
		foreach (AnimClipSettings clip_settings in m_anim_clip_settings)
		{
			AnimClipGroupSetting s = clip_settings.get_setting(AnimationClip);

			if (activate_game_object)
			{
				if (s.ActivateOnStart)
				{
					clip_settings.gameObject.SetActive(true);
				}
			}
			else
			{
				if (s.DeactivateOnStop)
				{
					clip_settings.gameObject.SetActive(false);
				}
			}
		}
	}

	private void Update()
	{
		//If the group is complete, it's not going to move forward in time
		//Need to make sure our progress is correct.
		if (m_check_target_value)
		{
			// Becomes true while any state is still playing at nonzero speed; once none is,
			// watching stops.
			bool complete = false;

			foreach (Animation anim in Animations)
			{
				AnimationState anim_state = anim[Name];

				if(anim.isPlaying && anim_state.speed != 0)
				{
					complete = true;
				}
				if (!anim.isPlaying || anim_state.speed == 0)
				{
					CurrentProgress = TargetProgress;
				}
				else
				{
					// For example, with length 2 and target 0.75, a forward state freezes at time
					// 1.5 or later, and a backward one at 1.5 or earlier.
					float target_time = TargetProgress * anim_state.length;

					if (anim_state.length != 0)
					{
						CurrentProgress = anim_state.time / anim_state.length;
					}

					if ((Speed > 0 && anim_state.time >= target_time) ||
						(Speed < 0 && anim_state.time <= target_time))
					{
						// Freezes the state in place without stopping it. update_target_values
						// re-applies Speed to every state, which moves it again.
						anim_state.speed = 0;
						CurrentProgress = TargetProgress;
					}
				}
			}

			if (!complete)
			{
				m_check_target_value = false;
			}
		}
	}
	private void update_animation_states(bool update_speed = true, bool update_time = true)
	{
		foreach (Animation anim in Animations)
		{
			AnimationState anim_state = anim[Name];
			if (update_speed)
			{
				anim_state.speed = Speed;
			}
			if (update_time)
			{
				anim_state.time = CurrentProgress * anim_state.length;
			}
		}
	}
	private void update_target_values(float percentage)
	{
		if (MathHelper.within_inclusive(percentage, 0, 1))
		{
			AnimationStartProgress = CurrentProgress;

			TargetProgress = percentage;
			// Forward when the target is at or beyond the start. For example, from 0.8 to 0.5
			// gives a negative speed.
			Speed = AnimationStartProgress <= TargetProgress ? Mathf.Abs(Speed) : -Mathf.Abs(Speed);

			// Called explicitly because the Speed setter skips states when the value is unchanged,
			// yet times and frozen speeds still need resetting.
			update_animation_states();
		}
	}

	#endregion
}
