/// <summary>
/// Counts acquired LootPrize loot only when both its machine type and its prize-line type match
/// this objective's. Both types are read after the base load from the save key plus "MachineType"
/// and "PrizeLine", defaulting to Invalid. With only the save-key constructor, these types come
/// solely from save, and because load runs inside the base constructor they are set before
/// listening starts.
/// </summary>
[System.Serializable]
public class ObjectiveAnyLootFromPrizeLine : ObjectiveAcquisitionLootBase, IObjectiveSpecificMachine, IObjectiveSpecificPrizeLine
{
	public MachineType MachineType { get; private set; }
	public PrizeLineType PrizeLineType { get; private set; }

	public ObjectiveAnyLootFromPrizeLine(string save_key)
		: base(save_key)
	{
	}

	private string get_machine_type_save_key(string save_key)
	{
		return save_key + "MachineType";
	}

	private string get_prize_line_type_save_key(string save_key)
	{
		return save_key + "PrizeLine";
	}

	public override bool is_target(LootBase loot_base)
	{
		LootPrize loot_prize = loot_base as LootPrize;
		return loot_prize != null && loot_prize.MachineType == MachineType && loot_prize.PrizeLineType == PrizeLineType;
	}

	protected override void load(string save_key)
	{
		base.load(save_key);
		MachineType = SaveSystem.get_enum<MachineType>(get_machine_type_save_key(save_key), global::MachineType.Invalid);
		PrizeLineType = SaveSystem.get_enum<PrizeLineType>(get_prize_line_type_save_key(save_key), global::PrizeLineType.Invalid);
	}

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_enum<MachineType>(get_machine_type_save_key(save_key), MachineType);
		SaveSystem.set_enum<PrizeLineType>(get_prize_line_type_save_key(save_key), PrizeLineType);
	}
}
