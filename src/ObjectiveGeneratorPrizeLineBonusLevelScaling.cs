/*
 * Offers a next-level objective for a prize line chosen at random. get_target_prize_lines scans
 * unlocked machines from the end of the Machines list backwards. It stops at the first machine
 * with an unmaxed line whose prizes, each capped at its current bonus threshold, reach the
 * completion percentage. IsGeneratorActive only asks whether that list is non-empty, so base game
 * conditions and the cooldown counter are not consulted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorPrizeLineBonusLevelScaling : ObjectiveGeneratorScalingAmountBase {
	[SerializeField, Range(0f, 1f)]
	private float m_target_prize_line_completion_percentage;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectivePrizeLineBonusLevel);
		}
	}

	public override bool IsGeneratorActive {
		get {
			return this.get_target_prize_lines().Count > 0;
		}
	}

	public override ObjectiveBase generate() {
		PrizeLine prizeLine = GameHelper.get_random_entry<PrizeLine>(this.get_target_prize_lines());
		if (prizeLine == null) {
			return null;
		}
		return new ObjectivePrizeLineBonusLevel(this.m_unique_id, this.m_base_skip_cost, prizeLine.MachineType, prizeLine.PrizeLineType, prizeLine.Level + 1);
	}

	private List<PrizeLine> get_target_prize_lines() {
		List<PrizeLine> list = new List<PrizeLine>();
		if (!MonoBehaviourSingleton<MachineManager>.Instance.is_machine_unlock_imminent()) {
			List<Machine> machines = MonoBehaviourSingleton<MachineManager>.Instance.Machines;
			for (int i = machines.Count - 1; i >= 0; i--) {
				if (machines[i].Unlocked) {
					foreach (PrizeLine current in MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(machines[i].MachineType)) {
						if (!current.IsMaxed) {
							int num = 0;
							int num2 = 0;
							foreach (LootPrize current2 in MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(current.MachineType, current.PrizeLineType, SortType.DisplayName)) {
								num += Mathf.Min(current2.PrizeCount, current2.CurrentBonusLevelThreshold);
								num2 += current2.CurrentBonusLevelThreshold;
							}
							// Unlike the fixed-line generator, a total threshold of zero excludes
							// the line.
							if (num2 != 0 && (float)num / (float)num2 >= this.m_target_prize_line_completion_percentage) {
								list.Add(current);
							}
						}
					}
					// The break sits inside the unlocked check, so earlier machines are examined
					// only when every later unlocked machine contributed nothing.
					if (list.Count > 0) {
						break;
					}
				}
			}
		}
		return list;
	}
}
