/*
 * Abstract serialized reward generator with a unique ID, a persisted utility score that slides up
 * or down by a fixed factor, and a shared formula for amounts that scale with player level.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class RewardGeneratorBase : IUtilityObject
{
    [SerializeField]
    protected string m_unique_id;

    [SerializeField]
    private float m_utility;

    [SerializeField]
    private float m_utility_sliding_factor;

    protected RewardGeneratorBase()
    {
    }

    public abstract RewardBase generate(float difficulty_rating = 1);

    /// <summary>
    /// The result is (base + level^level_exponent × multiplier × (1 + (r^value_exponent − 0.5) ×
    /// value_range)) × difficulty, with r from Random.value in [0,1], passed to ceil_to_multiple.
    /// For example, base 10, level 4, exponents 1, multiplier 5, r 0.5 and difficulty 1 give 30
    /// before ceil_to_multiple.
    /// </summary>
    public static int get_scaled_amount(ScalingRewardData data)
    {
        return MathHelper.ceil_to_multiple((data.base_value + Mathf.Pow((float)MonoBehaviourSingleton<Player>.Instance.Level, data.level_exponent) * data.level_multipilier * (1f + (Mathf.Pow(UnityEngine.Random.value, data.value_exponent) - 0.5f) * data.value_range)) * data.difficulty_rating, data.ceiling_multiple);
    }

    private string get_utility_save_key(string save_key)
    {
        return save_key + "Utility";
    }

    public void load(string save_key)
    {
        // Keeps the current utility when nothing is stored.
        this.m_utility = SaveSystem.get_float(this.get_utility_save_key(save_key), this.m_utility);
    }
    public void save(string save_key)
    {
        SaveSystem.set_float(this.get_utility_save_key(save_key), this.m_utility);
    }

    /// <summary>
    /// Moves utility by one sliding factor step, for example 1 with factor 0.25 sliding down
    /// becomes 0.75; the result is not limited to any range.
    /// </summary>
    public void slide_utility(bool down)
    {
        this.m_utility += this.m_utility_sliding_factor * (down ? -1f : 1f);
    }

    public string UniqueID
    {
        get
        {
            return this.m_unique_id;
        }
    }

    public float Utility
    {
        get
        {
            return this.m_utility;
        }
    }
}
