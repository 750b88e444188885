/*
 * Scene component wrapping a scaling resource generator, switching its source between mission and
 * mystery reward.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RewardGeneratorResourceScalingComponent : RewardGeneratorBaseComponent, IMissionSource, IMysteryRewardSource
{
    [SerializeField]
    private RewardGeneratorResourceScaling m_generator;

    public RewardGeneratorResourceScalingComponent()
    {
    }

    /// <summary>
    /// Must run before generate for rewards to carry the Mission source.
    /// </summary>
    void IMissionSource.apply_mission_source_type()
    {
        this.m_generator.Source = PlayerResourceSource.Mission;
    }

    void IMysteryRewardSource.apply_mystery_reward_source_type()
    {
        this.m_generator.Source = PlayerResourceSource.MysteryReward;
    }

    public override RewardGeneratorBase Generator
    {
        get
        {
            return this.m_generator;
        }
    }
}
