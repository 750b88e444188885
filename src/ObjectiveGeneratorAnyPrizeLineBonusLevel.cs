/*
 * Generates an objective to raise any prize line by NUM_BONUS_LEVELS bonus levels. It is active
 * only when no machine unlock is imminent and at least one prize line is not yet maxed. Only then
 * do the base game conditions and cooldown get a say.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorAnyPrizeLineBonusLevel : ObjectiveGeneratorBase, IDifficultyRating {
	public const int NUM_BONUS_LEVELS = 1;
	[SerializeField]
	private float m_difficulty_rating = 1f;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveAnyPrizeLineBonusLevel);
		}
	}

	float IDifficultyRating.DifficultyRating {
		get {
			return this.m_difficulty_rating;
		}
	}

	public override bool IsGeneratorActive {
		get {
			if (!MonoBehaviourSingleton<MachineManager>.Instance.is_machine_unlock_imminent()) {
				foreach (PrizeLine prize_line in MonoBehaviourSingleton<PrizeLineManager>.Instance.PrizeLines) {
					// One unmaxed line is enough; with no lines, or every line maxed, the property
					// falls through to false.
					if (!prize_line.IsMaxed) {
						return base.IsGeneratorActive;
					}
				}
			}
			return false;
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectiveAnyPrizeLineBonusLevel(this.m_unique_id, this.m_base_skip_cost, ObjectiveGeneratorAnyPrizeLineBonusLevel.NUM_BONUS_LEVELS);
	}
}
