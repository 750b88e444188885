/*
 * Common base for every reward: a reward type plus the ID of the generator that produced it, both
 * persisted under suffixed keys of a caller-supplied save_key. Subclasses implement activate to
 * grant the reward, and they extend load and save by calling the base first and then adding their
 * own suffixed entries.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public abstract class RewardBase
{
    private RewardType m_reward_type;

    public abstract void activate();

    public RewardBase()
    {
    }

    /// <summary>
    /// load is virtual, so a derived override runs here before the derived constructor body.
    /// </summary>
    public RewardBase(string save_key)
    {
        this.load(save_key);
    }

    public RewardBase(RewardType reward_type, string reward_generator_id)
    {
        this.m_reward_type        = reward_type;
        this.UniqueRewardGeneratorID = reward_generator_id;
    }

    public static string get_reward_id_save_key(string save_key)
    {
        return save_key + "RewardID";
    }

    public static string get_reward_type_save_key(string save_key)
    {
        return save_key + "RewardType";
    }

    protected virtual void load(string save_key)
    {
        // A missing ID loads as string.Empty; a missing type loads as Resource.
        this.UniqueRewardGeneratorID = SaveSystem.get_string(RewardBase.get_reward_id_save_key(save_key), string.Empty);
        this.m_reward_type = SaveSystem.get_enum<RewardType>(RewardBase.get_reward_type_save_key(save_key), RewardType.Resource);
    }

    public virtual void save(string save_key)
    {
        // An empty or null generator ID is not written, so it reads back as string.Empty.
        if (!string.IsNullOrEmpty(this.UniqueRewardGeneratorID))
        {
            SaveSystem.set_string(RewardBase.get_reward_id_save_key(save_key), this.UniqueRewardGeneratorID);
        }
        SaveSystem.set_enum<RewardType>(RewardBase.get_reward_type_save_key(save_key), this.m_reward_type);
    }

    public string UniqueRewardGeneratorID {
        get;
        set;
    }
}
