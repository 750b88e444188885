/// <summary>
/// Counts each acquired LootCapsuleBoost; it is restored from save only.
/// </summary>
[System.Serializable]
public class ObjectiveAnyCapsuleBoost : ObjectiveAcquisitionLootBase
{
	public ObjectiveAnyCapsuleBoost(string save_key)
		: base(save_key)
	{
	}

	public override bool is_target(LootBase loot_base)
	{
		return loot_base is LootCapsuleBoost;
	}
}
