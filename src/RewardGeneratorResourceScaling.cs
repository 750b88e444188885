/*
 * Serialized generator granting a resource amount that grows with player level and objective
 * difficulty, using get_scaled_amount with its configured parameters.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class RewardGeneratorResourceScaling : RewardGeneratorBase
{
    [SerializeField]
    private PlayerResourceType m_type;

    [SerializeField]
    private float m_base_value;

    [SerializeField]
    private float m_level_multipilier;

    [SerializeField]
    private float m_value_range;

    [SerializeField]
    private float m_value_exponent;

    [SerializeField]
    private int m_ceiling_multiple;

    /// <summary>
    /// Defaults to 1, giving an amount linear in player level unless configured otherwise.
    /// </summary>
    [SerializeField]
    private float m_level_exponent = 1f;

    public RewardGeneratorResourceScaling()
    {
    }

    /// <summary>
    /// Unlike the linear generator, this passes difficulty_rating through, so harder objectives
    /// yield proportionally larger amounts.
    /// </summary>
    public override RewardBase generate(float difficulty_rating = 1)
    {
        return new RewardResource(this.m_unique_id, this.Source, this.generate_change_data(difficulty_rating));
    }

    /// <summary>
    /// Each call rolls a new random factor, so repeated calls can differ. For example, value_range
    /// 0.4 with value_exponent 1 spreads the level term between 0.8× and 1.2×.
    /// </summary>
    private int generate_amount(float difficulty_rating)
    {
        return RewardGeneratorBase.get_scaled_amount(new ScalingRewardData()
        {
            difficulty_rating = difficulty_rating,
            base_value        = m_base_value,
            level_multipilier = m_level_multipilier,
            level_exponent    = m_level_exponent,
            value_range       = m_value_range,
            value_exponent    = m_value_exponent,
            ceiling_multiple  = m_ceiling_multiple
        });
    }

    protected virtual PlayerResourceChangeData generate_change_data(float difficulty_rating)
    {
        return new PlayerResourceChangeData(this.m_type, this.generate_amount(difficulty_rating));
    }

    public virtual PlayerResourceSource Source
    {
        get;
        set;
    }

    public PlayerResourceType Type
    {
        get
        {
            return this.m_type;
        }
    }
}
