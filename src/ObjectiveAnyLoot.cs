/// <summary>
/// Counts every non-null acquired loot, whatever its kind.
/// </summary>
[System.Serializable]
public class ObjectiveAnyLoot : ObjectiveAcquisitionLootBase
{
	public ObjectiveAnyLoot(string save_key)
		: base(save_key)
	{
	}

	public override bool is_target(LootBase loot_base)
	{
		return loot_base != null;
	}
}
