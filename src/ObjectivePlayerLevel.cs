/*
 * Defines an objective to reach a player level, counted as XP earned within that level. The
 * requirement is the XP between the previous level's cumulative threshold and the target's. Each
 * XP delta is added as it arrives, and the listener is removed once progress equals 1.
 */
using UnityEngine;

[System.Serializable]
public class ObjectivePlayerLevel : ObjectiveAcquisitionBase
{
	public ObjectivePlayerLevel(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
		{
			PlayerResource.on_resource_changed_event += on_resource_changed_listener;
		}
	}

	/// <summary>
	/// For example, totals of 1000 for level 4 and 1600 for level 5 make 600 XP the requirement for
	/// level 5. A player holding 1200 XP starts at 200.
	/// </summary>
	public ObjectivePlayerLevel(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int player_level)
		: base(ObjectiveType.PlayerLevel, objective_generator_id, base_skip_cost, MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(player_level) - MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(player_level - 1))
	{
		CurrentAcquisition = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP) - MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(player_level - 1);

		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
	}

	private string get_player_resource_type_save_key(string save_key)
	{
		return save_key + "PlayerResourceType";
	}

	private void on_resource_changed_listener(PlayerResourceType type, int amount, int delta, PlayerResourceSource source)
	{
		if (type == PlayerResourceType.XP)
		{
			CurrentAcquisition += delta;

			if (on_objective_progress_change_event != null)
			{
				on_objective_progress_change_event(this);
			}

			if (Progress == 1.0f)
			{
				PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
			}
		}
	}
}
