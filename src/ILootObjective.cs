/// <summary>
/// Tells whether a loot item is a target, or the final loot.
/// </summary>
public interface ILootObjective
{
	bool is_final_loot(LootBase loot_base);
	bool is_target(LootBase loot_base);
}
