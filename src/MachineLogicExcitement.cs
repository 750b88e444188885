/*
 * Drives a claw machine's excitement lights and sounds. When the claw grips loot judged exciting,
 * it ducks the music, starts a build-up sound and runs a coroutine that fills a light-strip
 * animation as the rope travels. The effect is reset when the last exciting object leaves the grip
 * or the rope leaves the bin area. Handlers for the static ClawLogic and Rope events are added in
 * on_awake and removed in on_destroy, and every method reads animation groups from the dictionary
 * that on_awake fills. m_is_excitement_building_up keeps the update loop running and blocks a
 * second start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MachineLogicExcitement : MachineLogic
{
	private const float LIGHT_STRIP_UPDATE_INTERVAL = 0.1f;
	/// <summary>
	/// Mission objectives only count toward excitement once the player's level is at least this
	/// value.
	/// </summary>
	private const int MISSION_EXCITEMENT_MIN_LEVEL = 5;

	/// <summary>
	/// Seconds the flashing-lights clip holds between the starting and ending clips; set in the
	/// inspector.
	/// </summary>
	[SerializeField] private float m_celebration_duration = 0f;

	private AudioSource m_audio_source_build_up = null;
	private float m_excitement_build_up_value = 0f;
	private bool m_is_celebrating = false;
	private bool m_is_excitement_building_up = false;
	/// <summary>
	/// Keyed by each component's MachineAnimationType; if two components share a type, the later
	/// one wins. Lookups use the indexer, so each type read below must have a component or the
	/// lookup throws.
	/// </summary>
	protected Dictionary<MachineExcitementAnimationType, AnimClipGroupMachine> m_machine_animations = new Dictionary<MachineExcitementAnimationType, AnimClipGroupMachine>();

	protected override void activate_rare_loot_effects()
	{
		base.activate_rare_loot_effects();
	}

	private IEnumerator celebrate_coroutine()
	{
		// All four groups are read before the null check, so a missing key throws here rather than
		// skipping the celebration.
		AnimClipGroupMachine flashing_lights		= m_machine_animations[MachineExcitementAnimationType.Celebration];
		AnimClipGroupMachine celebration_starting	= m_machine_animations[MachineExcitementAnimationType.CelebrationStarting];
		AnimClipGroupMachine celebration_ending		= m_machine_animations[MachineExcitementAnimationType.CelebrationEnding];
		AnimClipGroupMachine excitement_build_up	= m_machine_animations[MachineExcitementAnimationType.ExcitementBuildUp];

		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.MachineExcitementCelebration);

		if (flashing_lights != null && celebration_starting != null && celebration_ending != null && excitement_build_up != null)
		{
			m_is_celebrating = true;
			m_is_excitement_building_up = false;

			celebration_starting.blend();
			yield return new WaitForSeconds(celebration_starting.MaxAnimationTime);

			flashing_lights.blend();
			yield return new WaitForSeconds(m_celebration_duration);

			flashing_lights.stop(false);

			// The build-up strip is stopped and then played backwards so it drains while the
			// ending clip plays.
			excitement_build_up.WrapMode = WrapMode.Default;
			excitement_build_up.stop(true);
			excitement_build_up.blend_backwards();

			celebration_ending.blend();

			// Waits for the longer of the two clips; for example, an ending of 1.5 s and a
			// build-up of 2.0 s gives a 2.0 s wait.
			yield return new WaitForSeconds(Mathf.Max(celebration_ending.MaxAnimationTime, excitement_build_up.MaxAnimationTime));

			celebration_ending.stop(false);
			excitement_build_up.stop(false);
			m_is_celebrating = false;

			// Music is lifted only if it is still ducked.
			if (MonoBehaviourSingleton<SoundManager>.Instance.MusicState == MusicState.Ducked)
			{
				MonoBehaviourSingleton<SoundManager>.Instance.lift_music();
			}
		}
	}

	/// <summary>
	/// Rare loot always counts, since the outer check is skipped and the method returns true. Other
	/// loot counts if it completes a mission objective, if it would level the player up, or if it
	/// is the last prize missing from an unmaxed prize line.
	/// </summary>
	private bool is_loot_exciting(LootBase target_loot)
	{
		if (!MachineReference.is_rare(target_loot))
		{
			if (MonoBehaviourSingleton<Player>.Instance.Level >= MISSION_EXCITEMENT_MIN_LEVEL)
			{
				foreach (MissionSlot slot in MonoBehaviourSingleton<MissionManager>.Instance.Slots)
				{
					if (slot.Mission != null)
					{
						ILootObjective loot_objective = slot.Mission.Objective as ILootObjective;
						if (loot_objective != null && loot_objective.is_final_loot(target_loot))
						{
							return true;
						}
					}
				}
			}

			// XP check: for example, 90 current XP plus 15 reward XP against a requirement of 100
			// gives 105, which is not below 100, so the code falls through to return true.
			int current_player_xp = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP);
			int player_xp_required_for_next_level = MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(MonoBehaviourSingleton<Player>.Instance.Level + 1);

			int reward_xp = 0;
			foreach (RewardResourceBin reward in target_loot.BinRewards)
			{
				if (reward.ResourceType == PlayerResourceType.XP)
				{
					reward_xp += reward.Amount;
				}
			}

			LootCapsuleResource loot_capsule_resource = target_loot as LootCapsuleResource;
			if (loot_capsule_resource != null && loot_capsule_resource.RewardGenerator.Type == PlayerResourceType.XP)
			{
				// For a capsule, only the generator's minimum amount is counted, rounded up.
				reward_xp += Mathf.CeilToInt(loot_capsule_resource.RewardGenerator.MinAmount);
			}

			if (current_player_xp + reward_xp < player_xp_required_for_next_level)
			{
				LootPrize dropped_prize = target_loot as LootPrize;
				if (dropped_prize == null)
				{
					return false;
				}

				// The prize must sit one short of its bonus threshold; for example, a threshold of
				// 5 needs a PrizeCount of exactly 4.
				if (dropped_prize.PrizeCount != dropped_prize.CurrentBonusLevelThreshold - 1)
				{
					return false;
				}

				PrizeLine dropped_prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(dropped_prize.MachineType, dropped_prize.PrizeLineType);
				if (dropped_prize_line == null || dropped_prize_line.IsMaxed)
				{
					return false;
				}

				foreach (LootPrize prize in MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(dropped_prize_line.MachineType, dropped_prize_line.PrizeLineType, SortType.DisplayName))
				{
					// Any other prize in the same line that is still below its own threshold means
					// this drop would not complete the line.
					if (prize != dropped_prize && prize.PrizeCount < prize.CurrentBonusLevelThreshold)
					{
						return false;
					}
				}
			}
		}

		return true;
	}

	protected override void on_awake()
	{
		base.on_awake();

		ClawLogic.on_grip_event += on_grip_listener;
		ClawLogic.on_object_exited_event += on_object_exited_listener;
		Rope.on_rope_above_bin_event += on_rope_above_bin_listener;

		foreach (AnimClipGroupMachine machine_animation in GetComponents<AnimClipGroupMachine>())
		{
			m_machine_animations[machine_animation.MachineAnimationType] = machine_animation;
		}
	}

	protected override void on_destroy()
	{
		base.on_destroy();

		ClawLogic.on_grip_event -= on_grip_listener;
		ClawLogic.on_object_exited_event -= on_object_exited_listener;
		Rope.on_rope_above_bin_event -= on_rope_above_bin_listener;
	}

	private void on_grip_listener(List<WorldObject> world_objects)
	{
		// The check runs only while no build-up is active, and the sequence starts at most once
		// per grip, on the first exciting object.
		if (world_objects != null && world_objects.Count > 0 && !m_is_excitement_building_up)
		{
			foreach (WorldObject world_object in world_objects)
			{
				if (is_loot_exciting(world_object.LootReference))
				{
					start_excitement_sequence();
					break;
				}
			}
		}
	}

	private void on_object_exited_listener(WorldObject world_object)
	{
		// The exit matters only if the object that left was exciting and a build-up is running.
		if (m_is_excitement_building_up && world_object != null && is_loot_exciting(world_object.LootReference))
		{
			// If another exciting object is still in the grip detector, the build-up continues.
			foreach (WorldObject current_world_object in ClawManager.Current.GripDetector.Collisions)
			{
				if (is_loot_exciting(current_world_object.LootReference))
				{
					return;
				}
			}

			MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.MachineExcitementLost);
			reset_excitement();
		}
	}

	/// <summary>
	/// Leaving the area above the bin cancels the build-up.
	/// </summary>
	private void on_rope_above_bin_listener(bool is_above_bin)
	{
		if (!is_above_bin)
		{
			reset_excitement();
		}
	}

	private void reset_excitement()
	{
		// During a celebration, the strip is left to the celebration coroutine.
		if (!m_is_celebrating)
		{
			AnimClipGroupMachine excitement_build_up = m_machine_animations[MachineExcitementAnimationType.ExcitementBuildUp];
			if (!m_is_celebrating)
			{
				excitement_build_up.blend_partial(0f);
			}
		}

		MonoBehaviourSingleton<SoundManager>.Instance.stop_sound(SoundType.MachineExcitementBuildUp);
		// Music comes back after a delay equal to the length of the excitement-lost sound.
		MonoBehaviourSingleton<SoundManager>.Instance.lift_music(MonoBehaviourSingleton<SoundManager>.Instance.get_duration(SoundType.MachineExcitementLost));
		// Clearing the flag ends the update coroutine's loop on its next check.
		m_is_excitement_building_up = false;
		m_excitement_build_up_value = 0f;
	}
	private void start_excitement_sequence()
	{
		// The flag is set first, so on_grip_listener ignores further grips until a reset.
		m_is_excitement_building_up = true;
		MonoBehaviourSingleton<SoundManager>.Instance.duck_music();
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.MachineExcitementBuildUp);

		m_audio_source_build_up = MonoBehaviourSingleton<SoundManager>.Instance.get_audio_source(SoundType.MachineExcitementBuildUp, looping : false);
		if (m_audio_source_build_up != null)
		{
			// Volume starts at zero and is raised by the update coroutine.
			m_audio_source_build_up.volume = 0f;
		}

		StartCoroutine(update_light_strip_coroutine());
	}

	private IEnumerator update_light_strip_coroutine()
	{
		AnimClipGroupMachine excitement_build_up = m_machine_animations[MachineExcitementAnimationType.ExcitementBuildUp];
		if (excitement_build_up != null)
		{
			excitement_build_up.stop(false);
			excitement_build_up.WrapMode = WrapMode.Default;

			yield return new WaitForSeconds(LIGHT_STRIP_UPDATE_INTERVAL);

			float target_volume = MonoBehaviourSingleton<SoundManager>.Instance.get_default_volume(SoundType.MachineExcitementBuildUp);
			while (m_is_excitement_building_up)
			{
				// Max keeps the value from falling when the rope's traveled percentage drops, so
				// the strip only fills.
				m_excitement_build_up_value = Mathf.Max(m_excitement_build_up_value, MonoBehaviourSingleton<Rope>.Instance.get_percentage_traveled());

				excitement_build_up.blend_partial(m_excitement_build_up_value);

				if (m_audio_source_build_up != null)
				{
					// Volume follows the fill; for example, a default volume of 0.8 at a value of
					// 0.5 gives 0.4.
					m_audio_source_build_up.volume = Mathf.Lerp(0f, target_volume, m_excitement_build_up_value);
				}

				yield return new WaitForSeconds(LIGHT_STRIP_UPDATE_INTERVAL);
			}

			// After the loop ends, the strip is cleared unless a celebration is using it.
			if (!m_is_celebrating)
			{
				excitement_build_up.blend_partial(0f);
			}

			MonoBehaviourSingleton<SoundManager>.Instance.stop_sound(SoundType.MachineExcitementBuildUp);
			m_excitement_build_up_value = 0f;
		}
	}
}
