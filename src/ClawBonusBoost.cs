/*
 * Starts a boost through BoostManager with a duration that grows with level: the base plus the
 * sum, over levels from the given one down to 1, of the multiplier times that level raised to the
 * exponent.
 */
using UnityEngine;

public class ClawBonusBoost : ClawBonusBase
{
    [SerializeField] private ClawBonusType m_bonus_type;
    [SerializeField] private BoostType m_boost_type;
    [SerializeField] private float m_duration_base;
    [SerializeField] private float m_duration_level_multiplier;
    [SerializeField] private float m_duration_level_exponent;

    public BoostType BoostType { get { return m_boost_type; } }
    
    public override ClawBonusType ClawBonusType
    {
        get { return m_bonus_type; }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public override void activate_bonus_effect(int? level = null)
    {
        MonoBehaviourSingleton<BoostManager>.Instance.try_activate_boost(BoostType, BoostActivationType.ClawBonus, get_duration(level ?? Level));
    }

    private float get_duration(int level)
    {
        return m_duration_base + get_duration_scaling_value(level);
    }

    private float get_duration_scaling_value(int level)
    {
        float value = m_duration_level_multiplier * Mathf.Pow(level, m_duration_level_exponent);
        // The recursion adds one term per level. For example, multiplier 2, exponent 1 and level 3
        // give 6+4+2=12, so the duration is base+12.
        return (level <= 1) ? value : value + get_duration_scaling_value(level - 1);
    }
}
