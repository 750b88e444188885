/*
 * Defines an objective to gain a set amount of one player resource. Positive changes of that
 * resource add to progress, except changes from player-activated regen, and losses never reduce
 * it. For loot, is_target accepts anything when the resource is XP and otherwise only resource
 * capsules. is_final_loot estimates whether a loot's rewards cover the amount still missing.
 */
using UnityEngine;

[System.Serializable]
public class ObjectiveResource : ObjectiveAcquisitionBase, ILootObjective
{
	public PlayerResourceType ResourceType { get; private set; }

	public ObjectiveResource(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
		{
			PlayerResource.on_resource_changed_event += on_resource_changed_listener;
		}
	}

	public ObjectiveResource(string objective_generator_id, PlayerResourceChangeData base_skip_cost, PlayerResourceChangeData change_data)
		: base(ObjectiveType.Resource, objective_generator_id, base_skip_cost, change_data.ChangeAmount)
	{
		ResourceType = change_data.ResourceType;

		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
	}

	private string get_player_resource_type_save_key(string save_key)
	{
		return save_key + "PlayerResourceType";
	}

	public bool is_final_loot(LootBase loot_base)
	{
		int resource_amount = 0;
		// The estimate sums the matching bin rewards and, for a matching capsule, its minimum roll
		// rounded up, so only what the loot is sure to give is counted.
		foreach (RewardResourceBin reward_bin in loot_base.BinRewards)
		{
			if (reward_bin.ResourceType == ResourceType)
			{
				resource_amount += reward_bin.Amount;
			}
		}

		LootCapsuleResource loot_capsule = loot_base as LootCapsuleResource;
		if (loot_capsule != null && loot_capsule.RewardGenerator.Type == ResourceType)
		{
			resource_amount += Mathf.CeilToInt((float)loot_capsule.RewardGenerator.MinAmount);
		}

		// For example, required 500 and current 420 leave 80. Bins giving 50 plus a capsule
		// minimum of 30 make 80, which counts as final.
		return resource_amount >= (RequiredAcquisition - CurrentAcquisition);
	}

	public bool is_target(LootBase loot_base)
	{
		return ResourceType == PlayerResourceType.XP || loot_base is LootCapsuleResource;
	}

	protected override void load(string save_key)
	{
		base.load(save_key);
		ResourceType = SaveSystem.get_enum<PlayerResourceType>(get_player_resource_type_save_key(save_key), PlayerResourceType.Invalid);
	}

	private void on_resource_changed_listener(PlayerResourceType type, int new_value, int delta, PlayerResourceSource source)
	{
		// Spending (a negative delta) and regen the player triggers are skipped, so only real
		// gains of this resource move progress.
		if (ResourceType == type && source != PlayerResourceSource.PlayerActivatedRegen && delta > 0)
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

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_enum<PlayerResourceType>(get_player_resource_type_save_key(save_key), ResourceType);
	}
}
