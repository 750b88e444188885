/*
 * Defines an objective met when a machine unlocks. Progress is not stored: it is worked out live
 * from player XP, as XP earned since the previous machine's unlock level over the XP span up to
 * this machine's unlock level. XP changes only raise a progress notification. Level increases are
 * where completion is checked and both listeners are removed. Only the machine type is saved.
 */
using UnityEngine;

[System.Serializable]
public class ObjectiveMachineUnlock : ObjectiveBase
{
	public MachineType MachineType { get; private set; }

	public override float Progress
	{
		get
		{
			if (IsSkipping)
			{
				return 1.0f;
			}

			Machine machine = MonoBehaviourSingleton<MachineManager>.Instance.get_machine(MachineType);
			if (machine.Unlocked)
			{
				return 1.0f;
			}

			int unlock_level = machine.UnlockLevel;
			// An unlock level of 0 counts as available from the start, so progress is full.
			if (unlock_level == 0)
			{
				return 1.0f;
			}

			Machine previous_machine = MonoBehaviourSingleton<MachineManager>.Instance.get_previous_machine(MachineType);
			int previous_unlock_level = 0;
			if (previous_machine != null)
			{
				previous_unlock_level = previous_machine.UnlockLevel;
			}

			// For example, a previous unlock level totalling 500 XP, this unlock level at 1500 and
			// a player holding 1000 XP gives (1000-500)/1000 = 0.5. A span of zero or less divides
			// by 1 instead.
			int total_xp_required = MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(unlock_level);
			int previous_xp_required = MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(previous_unlock_level);
			int xp_span = total_xp_required - previous_xp_required;
			return (MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP) - previous_xp_required) / (xp_span > 0 ? xp_span : 1.0f);
		}
	}

	public ObjectiveMachineUnlock(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
		{
			Player.on_level_increased_event += on_level_increased_listener;
			PlayerResource.on_resource_changed_event += on_resource_changed_listener;
		}
	}

	public ObjectiveMachineUnlock(string objective_generator_id, PlayerResourceChangeData base_skip_cost, MachineType machine_type)
		: base(ObjectiveType.MachineUnlock, objective_generator_id, base_skip_cost)
	{
		MachineType = machine_type;

		Player.on_level_increased_event += on_level_increased_listener;
		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
	}

	private string get_machine_type_save_key(string save_key)
	{
		return save_key + "MachineType";
	}

	protected override void load(string save_key)
	{
		base.load(save_key);
		MachineType = SaveSystem.get_enum<MachineType>(get_machine_type_save_key(save_key), global::MachineType.Invalid);
	}

	private void on_level_increased_listener(int level)
	{
		// Completion is only tested when the player levels up, and then both subscriptions are
		// dropped together.
		if (Progress >= 1.0f)
		{
			Player.on_level_increased_event -= on_level_increased_listener;
			PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
		}
	}

	private void on_resource_changed_listener(PlayerResourceType player_resource_type, int amount, int delta, PlayerResourceSource source)
	{
		// Progress is read live, so this handler only tells listeners to refresh after an XP
		// change.
		if (player_resource_type == PlayerResourceType.XP && on_objective_progress_change_event != null)
		{
			on_objective_progress_change_event(this);
		}
	}

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_enum<MachineType>(get_machine_type_save_key(save_key), MachineType);
	}
}
