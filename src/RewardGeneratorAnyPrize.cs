/*
 * Serialized configuration that produces RewardAnyPrize rewards with its configured minimum rarity
 * and acquisition type.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class RewardGeneratorAnyPrize : RewardGeneratorBase
{
    [SerializeField]
    private LootPrizeRarity m_min_rarity;

    public RewardGeneratorAnyPrize()
    {
    }

    /// <summary>
    /// The difficulty rating is ignored. The reward carries this generator's unique ID so it can be
    /// traced back.
    /// </summary>
    public override RewardBase generate(float difficulty_rating = 1)
    {
        return new RewardAnyPrize(this.m_unique_id, this.m_min_rarity, this.AcquisitionType);
    }

    /// <summary>
    /// Not serialized; a component assigns it at runtime.
    /// </summary>
    public AcquisitionType AcquisitionType
    {
        get;
        set;
    }
}
