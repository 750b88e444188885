/*
 * Reward that adds an amount of one player resource, tagged with a source, through
 * PlayerResourceManager. The resource change data saves under the same save_key as the reward,
 * with the source under its own suffixed key.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RewardResource : RewardBase
{
    [SerializeField]
    private PlayerResourceChangeData m_reward_data;

    public RewardResource()
    {
    }

    public RewardResource(string save_key) : base(save_key)
    {
        this.load(save_key);
    }

    /// <summary>
    /// Chains to the general constructor with RewardType.Resource; subclasses pass their own type
    /// through that constructor.
    /// </summary>
    public RewardResource(string reward_generator_id, PlayerResourceSource source, PlayerResourceChangeData data) : this(RewardType.Resource, reward_generator_id, source, data)
    {
    }

    public RewardResource(RewardType reward_type, string reward_generator_id, PlayerResourceSource source, PlayerResourceChangeData data) : base(reward_type, reward_generator_id)
    {
        this.Source         = source;
        this.m_reward_data = data;
    }

    /// <summary>
    /// Uses the virtual Amount, so subclasses that override it change what is credited. With no
    /// change data, nothing is added.
    /// </summary>
    public override void activate()
    {
        if (this.m_reward_data != null)
        {
            (MonoBehaviourSingleton<PlayerResourceManager>.Instance).add_amount(this.m_reward_data.ResourceType, this.Amount, this.Source);
        }
    }

    private string get_player_resource_source_save_key(string save_key)
    {
        return save_key + "PlayerResourceSource";
    }

    protected override void load(string save_key)
    {
        base.load(save_key);
        // The change data reads its own entries from the same save_key; a missing source loads as
        // Invalid.
        this.m_reward_data = new PlayerResourceChangeData(save_key);
        this.Source = SaveSystem.get_enum<PlayerResourceSource>(this.get_player_resource_source_save_key(save_key), PlayerResourceSource.Invalid);
    }

    /// <summary>
    /// By default returns the stored change amount; subclasses override it.
    /// </summary>
    public virtual int Amount
    {
        get
        {
            return this.m_reward_data.ChangeAmount;
        }
    }

    public PlayerResourceType ResourceType
    {
        get
        {
            return this.m_reward_data.ResourceType;
        }
    }

    protected virtual PlayerResourceSource Source
    {
        get;
        set;
    }

    public override void save(string save_key)
    {
        base.save(save_key);
        this.m_reward_data.save(save_key);
        SaveSystem.set_enum<PlayerResourceSource>(this.get_player_resource_source_save_key(save_key), this.Source);
    }
}
