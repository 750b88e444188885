/*
 * Defines an objective met when the summed levels of one machine's prize lines reach max_level.
 * Every prize line completion event recomputes that sum. Both constructors subscribe to the static
 * event, though a restored objective only subscribes while it is unfinished. The subscription is
 * dropped once progress reaches 1. is_target and is_final_loot let loot code ask whether a prize
 * still helps this machine and whether it would be the last one needed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectiveMachineComplete : ObjectiveAcquisitionBase, ILootObjective
{
	public MachineType MachineType { get; private set; }

	public ObjectiveMachineComplete(string save_key)
		: base(save_key)
	{
		// A restored objective only subscribes while its progress is below 1, so a completed one
		// never receives prize line events.
		if (Progress < 1.0f)
		{
			PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
		}
	}

	public ObjectiveMachineComplete(string objective_generator_id, PlayerResourceChangeData base_skip_cost, MachineType machine_type, int current_level, int max_level)
		: base(ObjectiveType.MachineComplete, objective_generator_id, base_skip_cost, max_level)
	{
		MachineType = machine_type;
		// The caller supplies the current level sum, so upgrades made before this objective
		// existed still count toward max_level.
		CurrentAcquisition = current_level;
		RequiredAcquisition = max_level;

		PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
	}

	private string get_machine_type_save_key(string save_key)
	{
		return save_key + "MachineType";
	}

	/// <summary>
	/// This returns true only for the last missing prize. That prize must be one short of its bonus
	/// threshold, its prize line must be at level 5, and every other prize in that line must
	/// already sit exactly at its threshold.
	/// </summary>
	public bool is_final_loot(LootBase loot_base)
	{
		LootPrize loot_prize = loot_base as LootPrize;
		if (loot_prize == null)
		{
			return false;
		}

		if (loot_prize.MachineType != MachineType)
		{
			return false;
		}

		// For example, a threshold of 10 needs a PrizeCount of 9, so one more copy fills the
		// prize.
		if (loot_prize.PrizeCount != loot_prize.CurrentBonusLevelThreshold - 1)
		{
			return false;
		}

		PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(loot_prize.MachineType, loot_prize.PrizeLineType);
		if (prize_line == null || prize_line.Level != 5)
		{
			return false;
		}

		foreach (LootPrize loot in MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(loot_prize.MachineType, loot_prize.PrizeLineType, SortType.DisplayName))
		{
			if (loot != loot_prize && loot.PrizeCount != loot.CurrentBonusLevelThreshold)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// A prize counts as a target when it belongs to this machine, its prize line is not maxed and
	/// it is still below its bonus threshold.
	/// </summary>
	public bool is_target(LootBase loot_base)
	{
		LootPrize loot_prize = loot_base as LootPrize;
		if (loot_prize == null)
		{
			return false;
		}

		if (loot_prize.MachineType != MachineType)
		{
			return false;
		}

		PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(loot_prize.MachineType, loot_prize.PrizeLineType);
		if (prize_line == null || prize_line.IsMaxed)
		{
			return false;
		}

		if (loot_prize.PrizeCount >= loot_prize.CurrentBonusLevelThreshold)
		{
			return false;
		}

		return true;
	}

	protected override void load(string save_key)
	{
		base.load(save_key);
		MachineType = SaveSystem.get_enum<MachineType>(get_machine_type_save_key(save_key), global::MachineType.Invalid);
	}

	private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		// The total is recomputed from all of the machine's prize lines, so the prize_line
		// argument is not used and repeated events cannot double count.
		List<PrizeLine> prize_line_list = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(MachineType);
		if (prize_line_list != null && prize_line_list.Count != 0)
		{
			int current_level = 0;
			prize_line_list.ForEach(x => current_level += x.Level);

			CurrentAcquisition = current_level;

			if (on_objective_progress_change_event != null)
			{
				on_objective_progress_change_event(this);
			}

			if (Progress >= 1.0f)
			{
				// Unsubscribing after completion stops later prize line events from touching this
				// objective.
				PrizeLine.on_prize_line_complete_event -= on_prize_line_complete_listener;
			}
		}
	}

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_enum<MachineType>(get_machine_type_save_key(save_key), MachineType);
	}
}
