/*
 * Serialized generator granting a resource amount drawn uniformly between configured bounds,
 * tagged with a runtime-assigned source.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class RewardGeneratorResourceLinear : RewardGeneratorBase
{
    [SerializeField]
    private PlayerResourceType m_type;

    [SerializeField]
    private int m_min_amount;

    [SerializeField]
    private int m_max_amount;

    public RewardGeneratorResourceLinear()
    {
    }

    /// <summary>
    /// The difficulty rating is ignored.
    /// </summary>
    public override RewardBase generate(float difficulty_rating = 1)
    {
        return new RewardResource(this.m_unique_id, this.Source, this.generate_change_data());
    }

    protected virtual PlayerResourceChangeData generate_change_data()
    {
        // Unity's integer Random.Range excludes its upper bound, so the +1 makes MaxAmount
        // reachable. For example, min 3 and max 5 yield 3, 4 or 5.
        return new PlayerResourceChangeData(this.m_type, UnityEngine.Random.Range(this.MinAmount, this.MaxAmount + 1));
    }

    public virtual int MaxAmount
    {
        get
        {
            return this.m_max_amount;
        }
    }

    public virtual int MinAmount
    {
        get
        {
            return this.m_min_amount;
        }
    }

    /// <summary>
    /// Not serialized; components assign it before generation.
    /// </summary>
    public virtual PlayerResourceSource Source
    {
        get;
        set;
    }

    public PlayerResourceType Type
    {
        get
        {
            return this.m_type;
        }
    }
}
