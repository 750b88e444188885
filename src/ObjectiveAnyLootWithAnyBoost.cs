/// <summary>
/// Counts any loot acquired while BoostManager reports at least one active boost, checked at
/// acquisition time; it is generated with the AnyLootWithAnyBoost type or restored.
/// </summary>
[System.Serializable]
public class ObjectiveAnyLootWithAnyBoost : ObjectiveAcquisitionLootBase
{
	public ObjectiveAnyLootWithAnyBoost(string save_key)
		: base(save_key)
	{
	}

	public ObjectiveAnyLootWithAnyBoost(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.AnyLootWithAnyBoost, objective_generator_id, base_skip_cost, required_acquisition)
	{
	}

	public override bool is_target(LootBase loot_base)
	{
		return loot_base != null && MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts().Count > 0;
	}
}
