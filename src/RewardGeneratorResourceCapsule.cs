/*
 * Resource generator that turns its random linear amount into a RewardResourceBin, which applies
 * bin bonuses and boosts when activated.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class RewardGeneratorResourceCapsule : RewardGeneratorResourceLinear
{
    public RewardGeneratorResourceCapsule()
    {
    }

    /// <summary>
    /// The difficulty rating is ignored; the amount comes from the inherited Min/Max range.
    /// </summary>
    public override RewardBase generate(float difficulty_rating = 1)
    {
        return new RewardResourceBin(this.m_unique_id, base.generate_change_data());
    }

    public override PlayerResourceSource Source
    {
        get
        {
            return PlayerResourceSource.Bin;
        }
    }
}
