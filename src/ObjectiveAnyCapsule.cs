/// <summary>
/// Counts each acquired loot that is a LootCapsule.
/// </summary>
[System.Serializable]
public class ObjectiveAnyCapsule : ObjectiveAcquisitionLootBase
{
	public ObjectiveAnyCapsule(string save_key)
		: base(save_key)
	{
	}

	public override bool is_target(LootBase loot_base)
	{
		return loot_base is LootCapsule;
	}
}
