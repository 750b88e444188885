/*
 * Creates an objective to reach the level after the player's current one. Only the base conditions
 * and cooldown decide whether it is active.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorPlayerLevel : ObjectiveGeneratorBase, IDifficultyRating {
	[SerializeField]
	private float m_difficulty_rating = 1f;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectivePlayerLevel);
		}
	}

	float IDifficultyRating.DifficultyRating {
		get {
			return this.m_difficulty_rating;
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectivePlayerLevel(this.m_unique_id, this.m_base_skip_cost, MonoBehaviourSingleton<Player>.Instance.Level + 1);
	}
}
