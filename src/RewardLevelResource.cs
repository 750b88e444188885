/*
 * Resource reward whose amount is recomputed from the current player level rather than taken from
 * stored change data.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class RewardLevelResource : RewardResource
{
    [SerializeField]
    private int m_base_value;

    [SerializeField]
    private float m_level_exponent;

    [SerializeField]
    private float m_level_multiplier;

    [SerializeField]
    private int m_rounding_multiple;

    public RewardLevelResource()
    {
    }

    /// <summary>
    /// Starts with exponent 1 and rounding multiple 1.
    /// </summary>
    public RewardLevelResource(string reward_generator_id, PlayerResourceSource source, PlayerResourceChangeData data) : base(RewardType.LevelRewardResource, reward_generator_id, source, data)
    {
        this.m_level_exponent = 1f;
        this.m_rounding_multiple = 1;
    }

    /// <summary>
    /// Credits the level-based amount with the LevelUpReward source instead of the stored Source.
    /// </summary>
    public override void activate()
    {
        int amount = this.get_reward(MonoBehaviourSingleton<Player>.Instance.Level);
        (MonoBehaviourSingleton<PlayerResourceManager>.Instance).add_amount(base.ResourceType, amount, PlayerResourceSource.LevelUpReward);
    }

    /// <summary>
    /// Computes base + level^exponent × multiplier, then passes it to round_to_multiple. For
    /// example, base 100, level 3, exponent 1 and multiplier 20 give 160 before rounding.
    /// </summary>
    public int get_reward(int player_level)
    {
        return MathHelper.round_to_multiple(this.m_base_value + Mathf.Pow((float)player_level, this.m_level_exponent) * this.m_level_multiplier, this.m_rounding_multiple);
    }

    /// <summary>
    /// Tracks the live player level, so the value changes as the player levels up.
    /// </summary>
    public override int Amount
    {
        get
        {
            return this.get_reward((MonoBehaviourSingleton<Player>.Instance).Level);
        }
    }
}
