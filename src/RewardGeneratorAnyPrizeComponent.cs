/*
 * Scene component wrapping an any-prize reward generator, switching its acquisition type depending
 * on whether it feeds missions or mystery rewards.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RewardGeneratorAnyPrizeComponent : RewardGeneratorBaseComponent, IMissionSource, IMysteryRewardSource
{
    [SerializeField]
    private RewardGeneratorAnyPrize m_generator;

    public RewardGeneratorAnyPrizeComponent()
    {
    }

    /// <summary>
    /// Must run before generate for new rewards to carry MissionReward.
    /// </summary>
    void IMissionSource.apply_mission_source_type()
    {
        this.m_generator.AcquisitionType = AcquisitionType.MissionReward;
    }

    void IMysteryRewardSource.apply_mystery_reward_source_type()
    {
        this.m_generator.AcquisitionType = AcquisitionType.MysteryReward;
    }

    public override RewardGeneratorBase Generator
    {
        get
        {
            return this.m_generator;
        }
    }
}
