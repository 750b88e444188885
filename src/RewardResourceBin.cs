/*
 * Resource reward for bins: when activated it fixes an amount that applies the bonus modifier and
 * any resource boost, credits it, and announces the boost-only portion.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class RewardResourceBin : RewardResource
{
    /// <summary>
    /// Null until activate seals an amount; while null, Amount falls back to the stored change
    /// amount.
    /// </summary>
    private int? m_sealed_amount;

    public static event Action<PlayerResourceType, int> on_bonus_resources_rewarded_event;

    public RewardResourceBin()
    {
    }

    public RewardResourceBin(string reward_generator_id, PlayerResourceChangeData data) : base(RewardType.ResourceBin, reward_generator_id, PlayerResourceSource.Bin, data)
    {
        this.m_sealed_amount = null;
	}

    /// <summary>
    /// Sealing must come first: base.activate credits the virtual Amount, which then returns the
    /// sealed value instead of the raw one.
    /// </summary>
    public override void activate()
    {
        this.seal_amounts();
        base.activate();
		if (RewardResourceBin.on_bonus_resources_rewarded_event != null)
        {
            // Reports only the extra from boosting. For example, a sealed 12 against a pre-boost 8
            // reports 4.
            RewardResourceBin.on_bonus_resources_rewarded_event(this.ResourceType, this.Amount - this.PreBoostAmount);
        }
    }

    /// <summary>
    /// Recomputed on every call, so each activation can roll differently.
    /// </summary>
    private void seal_amounts()
    {
        float resource_bin_modifier = MonoBehaviourSingleton<BonusManager>.Instance.get_resource_bin_modifier(this.ResourceType);
        float num = base.Amount * resource_bin_modifier;
        // Limited currency floors the value and may add one when chance_check passes on the
        // fractional part, so 7.4 yields 7 or 8. Other resources round up, so 7.4 becomes 8.
        if (this.ResourceType == PlayerResourceType.CurrencyLimited)
        {
            this.PreBoostAmount = (int)Mathf.Floor(num);
            if (GameHelper.chance_check(num - (float)this.PreBoostAmount))
            {
                this.PreBoostAmount++;
            }
        }
        else
        {
            this.PreBoostAmount = (int)Mathf.Ceil(num);
        }
        float value = 1f;
        // Resources that cannot be multiplied keep a factor of 1.
        if (BoostManager.can_be_multiplied(this.ResourceType))
        {
            value = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(BoostType.ResourceMultiplier).Value;
        }
        // The product is truncated, so a pre-boost 8 with boost 1.5 seals 12.
        this.m_sealed_amount = new int?((int)((float)this.PreBoostAmount * value));
    }

    public override int Amount
    {
        get
        {
            int? num = this.m_sealed_amount;
            return (num == null) ? base.Amount : num.Value;
        }
    }

    public int PreBoostAmount
    {
        get;
        set;
    }

    /// <summary>
    /// Always reports Bin, whatever value was stored or loaded.
    /// </summary>
    protected override PlayerResourceSource Source
    {
        get
        {
            return PlayerResourceSource.Bin;
        }
    }
}
