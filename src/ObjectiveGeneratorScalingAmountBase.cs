/*
 * Shared base for generators whose target amount grows with player level and carries random
 * spread. It also exposes a serialized difficulty rating.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ObjectiveGeneratorScalingAmountBase : ObjectiveGeneratorBase, IDifficultyRating {
	[SerializeField]
	private float m_base_value;
	[SerializeField]
	private float m_level_multipilier;
	[SerializeField]
	private float m_value_range;
	[SerializeField]
	private int m_ceiling_multiple;
	[SerializeField]
	private float m_difficulty_rating = 1f;
	[SerializeField]
	private float m_level_exponent = 1f;

	float IDifficultyRating.DifficultyRating {
		get {
			return this.m_difficulty_rating;
		}
	}

	/// <summary>
	/// Copies the serialized fields into ScalingObjectiveData, because the formula is a public
	/// static method that takes its inputs as data.
	/// </summary>
	protected int generate_amount() {
		ScalingObjectiveData data = new ScalingObjectiveData {
			base_value = this.m_base_value,
			level_multipilier = this.m_level_multipilier,
			level_exponent = this.m_level_exponent,
			value_range = this.m_value_range,
			ceiling_multiple = this.m_ceiling_multiple
		};
		return ObjectiveGeneratorScalingAmountBase.get_scaled_amount(data);
	}

	public static int get_scaled_amount(ScalingObjectiveData data) {
		// Computes base + level^exponent * multiplier * (1 + r * range) with r in [-0.5, 0.5],
		// then applies ceiling_multiple via ceil_to_multiple. For example, base 0, level 4,
		// exponent 1, multiplier 5 and range 0.2 give 18 to 22 first.
		return MathHelper.ceil_to_multiple(data.base_value + Mathf.Pow((float)MonoBehaviourSingleton<Player>.Instance.Level, data.level_exponent) * data.level_multipilier * (1f + UnityEngine.Random.Range(-0.5f, 0.5f) * data.value_range), data.ceiling_multiple);
	}
}
