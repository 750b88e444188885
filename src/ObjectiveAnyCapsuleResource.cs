/// <summary>
/// Counts each acquired LootCapsuleResource; it is built from a save key only.
/// </summary>
[System.Serializable]
public class ObjectiveAnyCapsuleResource : ObjectiveAcquisitionLootBase
{
	public ObjectiveAnyCapsuleResource(string save_key)
		: base(save_key)
	{
	}

	public override bool is_target(LootBase loot_base)
	{
		return loot_base is LootCapsuleResource;
	}
}
