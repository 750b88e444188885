/*
 * Serialized configuration producing RewardLoot rewards for one loot ID.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class RewardGeneratorLoot : RewardGeneratorBase
{
    [SerializeField]
    private string m_loot_id;

    public RewardGeneratorLoot()
    {
    }

    /// <summary>
    /// The difficulty rating is ignored.
    /// </summary>
    public override RewardBase generate(float difficulty_rating = 1)
    {
        return new RewardLoot(this.m_unique_id, this.m_loot_id, this.AcquisitionType);
    }

    public AcquisitionType AcquisitionType
    {
        get;
        set;
    }
}
