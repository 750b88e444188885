/*
 * Defines an objective to raise one prize line of one machine to a given level. The stored
 * acquisition is that line's level, taken from completion events while this machine is the current
 * one. Progress reports the higher of that and the share of the line's prize counts already
 * collected, so partial collection shows too. Loot queries only accept prizes of this machine and
 * line, and both types are saved as enums beside the base state.
 */
using UnityEngine;

[System.Serializable]
public class ObjectivePrizeLineBonusLevel : ObjectiveAcquisitionBase, ILootObjective, IObjectiveSpecificMachine, IObjectiveSpecificPrizeLine
{
	private MachineType m_machine_type;

	private PrizeLineType m_prize_line_type;

	public MachineType MachineType
	{
		get
		{
			return m_machine_type;
		}
	}

	public PrizeLineType PrizeLineType
	{
		get
		{
			return m_prize_line_type;
		}
	}

	public override float Progress
	{
		get
		{
			int current_count = 0;
			int available_level = 0;
			// For example, 3 of 4 counted prizes gives 0.75 even when the stored level progress is
			// lower. An available count of 0 reports 1.
			MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(m_machine_type, m_prize_line_type).get_prize_counts(out current_count, out available_level);
			return Mathf.Max(base.Progress, available_level > 0 ? (float)current_count / (float)available_level : 1.0f);
		}
	}

	public ObjectivePrizeLineBonusLevel(string save_key)
		: base(save_key)
	{
		// A restored objective only listens while its combined progress is below 1.
		if (Progress < 1.0f)
		{
			PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
		}
	}

	public ObjectivePrizeLineBonusLevel(string objective_generator_id, PlayerResourceChangeData base_skip_cost, MachineType machine_type, PrizeLineType prize_line_type, int level)
		: base(ObjectiveType.PrizeLineBonusLevel, objective_generator_id, base_skip_cost, level)
	{
		m_machine_type = machine_type;
		m_prize_line_type = prize_line_type;

		PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
	}

	private string get_machine_type_save_key(string save_key)
	{
		return save_key + "MachineType";
	}

	private string get_prize_line_type_save_key(string save_key)
	{
		return save_key + "PrizeLine";
	}

	/// <summary>
	/// This is the last-needed check. The prize must be one below its bonus threshold in this
	/// machine and line, the line must not be maxed, and every other prize of the line must already
	/// sit exactly at its threshold.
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

		if (loot_prize.PrizeLineType != PrizeLineType)
		{
			return false;
		}

		if (loot_prize.PrizeCount != loot_prize.CurrentBonusLevelThreshold - 1)
		{
			return false;
		}

		PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(loot_prize.MachineType, loot_prize.PrizeLineType);
		if (prize_line == null || prize_line.IsMaxed)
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

		if (loot_prize.PrizeLineType != PrizeLineType)
		{
			return false;
		}

		// Any prize of this line that is still under its threshold counts; this method does not
		// look at the line's maxed state.
		return loot_prize.PrizeCount < loot_prize.CurrentBonusLevelThreshold;
	}

	protected override void load(string save_key)
	{
		base.load(save_key);
		m_machine_type = SaveSystem.get_enum<MachineType>(get_machine_type_save_key(save_key), global::MachineType.Invalid);
		m_prize_line_type = SaveSystem.get_enum<PrizeLineType>(get_prize_line_type_save_key(save_key), global::PrizeLineType.Invalid);
	}

	private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		// Events only count while this objective's machine is the current one, and only for its
		// prize line type.
		if (MachineManager.CurrentMachineType == MachineType && prize_line.PrizeLineType == PrizeLineType)
		{
			// The line's level replaces the stored value rather than adding to it, so repeated
			// events for the same level change nothing.
			CurrentAcquisition = prize_line.Level;

			if (on_objective_progress_change_event != null)
			{
				on_objective_progress_change_event(this);
			}

			// Completion is tested against the combined Progress, so the listener stops once
			// either measure reaches exactly 1.
			if (Progress == 1.0f)
			{
				PrizeLine.on_prize_line_complete_event -= on_prize_line_complete_listener;
			}
		}
	}

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_enum<MachineType>(get_machine_type_save_key(save_key), MachineType);
		SaveSystem.set_enum<PrizeLineType>(get_prize_line_type_save_key(save_key), PrizeLineType);
	}
}
