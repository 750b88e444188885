/*
 * After m_delay seconds, activates the configured power from PowerManager as a claw bonus, at the
 * given level or the claw's current level.
 */
using UnityEngine;

public class ClawBonusPower : ClawBonusBase
{
    [SerializeField] private ClawBonusType m_bonus_type;
    [SerializeField] private PowerType m_power_type;
    [SerializeField] private float m_delay;

    public PowerType PowerType { get { return m_power_type; } }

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
        // When no level is passed, Level is read when the delayed call runs, not at proc time.
        GameHelper.wait_to_call(this, delegate { MonoBehaviourSingleton<PowerManager>.Instance.get_power(PowerType).activate(PowerActivationType.ClawBonus, level ?? Level); }, m_delay);
    }
}
