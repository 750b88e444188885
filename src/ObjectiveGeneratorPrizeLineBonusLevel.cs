/*
 * Targets one serialized machine and prize line, offering an objective to reach that line's next
 * level. It is active only when no machine unlock is imminent, the line exists and is not maxed,
 * and the line's prizes are far enough along. The prizes must collectively reach the completion
 * percentage toward their current bonus thresholds. Only then do base conditions and cooldown
 * apply.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorPrizeLineBonusLevel : ObjectiveGeneratorBase, IDifficultyRating {
	[SerializeField]
	private MachineType m_machine_type;
	[SerializeField]
	private PrizeLineType m_prize_line_type;
	[SerializeField, Range(0f, 1f)]
	private float m_target_prize_line_completion_percentage;
	[SerializeField]
	private float m_difficulty_rating = 1f;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectivePrizeLineBonusLevel);
		}
	}

	float IDifficultyRating.DifficultyRating {
		get {
			return this.m_difficulty_rating;
		}
	}

	public override bool IsGeneratorActive {
		get {
			if (MonoBehaviourSingleton<MachineManager>.Instance.is_machine_unlock_imminent()) {
				return false;
			}
			PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(this.m_machine_type, this.m_prize_line_type);
            if (prize_line == null || prize_line.IsMaxed) {
				return false;
			}
			int num = 0;
			int num2 = 0;
			foreach (LootPrize current in MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(prize_line.MachineType, prize_line.PrizeLineType, SortType.DisplayName)) {
				// Each prize counts at most its threshold, so surplus on one prize cannot cover
				// another; counts 7 and 1 against thresholds 5 and 5 give 6/10 = 0.6.
				num += Mathf.Min(current.PrizeCount, current.CurrentBonusLevelThreshold);
				num2 += current.CurrentBonusLevelThreshold;
			}
			// With no prizes, or all thresholds zero, the percentage check is skipped and only the
			// base checks decide.
			return (num2 == 0 || (float)num / (float)num2 >= this.m_target_prize_line_completion_percentage) && base.IsGeneratorActive;
		}
	}

	public override ObjectiveBase generate() {
		PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_line(this.m_machine_type, this.m_prize_line_type);
		if (prize_line == null) {
			return null;
		}
		return new ObjectivePrizeLineBonusLevel(this.m_unique_id, this.m_base_skip_cost, this.m_machine_type, this.m_prize_line_type, prize_line.Level + 1);
	}
}
