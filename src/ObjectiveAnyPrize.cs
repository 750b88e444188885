/// <summary>
/// Counts each acquired LootPrize of any machine or line; it is either generated with type AnyPrize
/// or restored from save.
/// </summary>
[System.Serializable]
public class ObjectiveAnyPrize : ObjectiveAcquisitionLootBase
{
	public ObjectiveAnyPrize(string save_key)
		: base(save_key)
	{
	}

	public ObjectiveAnyPrize(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.AnyPrize, objective_generator_id, base_skip_cost, required_acquisition)
	{
	}

	public override bool is_target(LootBase loot_base)
	{
		return loot_base is LootPrize;
	}
}
