/*
 * Singleton that collects the prize line and claw bonus components under it and answers bonus
 * queries by summing the prize line bonuses of a given type. Awake gathers the lists and sorts the
 * friend bonuses; on_setup must then be called to subscribe to loot, grip and machine change
 * events. Grip events proc claw bonuses, loot events may spawn a rare prize, and machine changes
 * refill the per-machine bonus list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class BonusManager : MonoBehaviourSingleton<BonusManager>
{
	public List<ClawBonusBase> ClawBonuses
	{
		get; private set;
    }

	public List<PrizeLineBonusBase> PrizeLineBonuses
	{
		get; private set;
    }
    
	[SerializeField]
	private FacebookFriendBonus[] m_facebook_friend_bonuses = null;

    public FacebookFriendBonus[] FacebookFriendBonuses
    {
        get { return m_facebook_friend_bonuses; }
    }

    private List<PrizeLineBonusBase> m_current_prize_line_bonuses = null;
	private static readonly Dictionary<BoostType, PrizeLineBonusType> BoostToBonusTable = new Dictionary<BoostType, PrizeLineBonusType>{
		{BoostType.ResourceMultiplier,PrizeLineBonusType.BoostDurationResourceMultiplier},
		{BoostType.MagnetClaw,PrizeLineBonusType.BoostDurationMagnetClaw},
		{BoostType.FastRope,PrizeLineBonusType.BoostDurationFastRope}
	};

	private void Awake()
	{
		MonoBehaviourSingleton<BonusManager>.Instance = this;

		// Only active components on this object and its children are found, since includeInactive
		// defaults to false.
		PrizeLineBonuses = new List<PrizeLineBonusBase>(GetComponentsInChildren<PrizeLineBonusBase>());
		ClawBonuses = new List<ClawBonusBase>(GetComponentsInChildren<ClawBonusBase>());

		// Sorts in place, ascending by FriendsPerTier.
		Array.Sort(m_facebook_friend_bonuses, delegate(FacebookFriendBonus x, FacebookFriendBonus y)
		{
			return(x.FriendsPerTier.CompareTo(y.FriendsPerTier));
		});
	}

	public void on_setup()
	{
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;
		ClawLogic.on_grip_event += on_grip_listener;
		MachineManager.on_machine_changed_event += on_machine_changed_listener;
    }

	public void activate_random_claw_bonus(int level)
	{
		ClawBonusBase random_bonus = UtilityHelper.get_random_object<ClawBonusBase>(ClawBonuses);
		if(random_bonus != null)
		{
			random_bonus.activate_bonus_effect(level);
		}
	}

	public float get_boost_duration_modifier(BoostType boost_type)
	{
		// Boost types outside the table give 1; a mapped type returns the raw sum, which is 0 when
		// no matching float bonus exists.
		float duration_mod = 1.0f;
		var bonus_type = new PrizeLineBonusType();
		if (BoostToBonusTable.TryGetValue(boost_type,out bonus_type))
		{
			duration_mod = get_prize_line_bonus_float_value(bonus_type);
		}
		return duration_mod;
	}

	public FacebookFriendBonus get_facebook_friend_bonus(FacebookFriendBonusTier tier)
	{
		return(System.Array.Find(m_facebook_friend_bonuses, delegate(FacebookFriendBonus x)
		{
			return(x.Tier == tier);
		}));
	}
	
	/// <summary>
	/// Returns facebook friend bonus based on the given friend count. Returns the next logical bonus if not within a range
	/// </summary>
	public FacebookFriendBonus get_facebook_friend_bonus(int friend_count)
	{
		// Scans from the last entry down and returns the first whose FriendsRequired the count
		// meets; e.g. with 5, 10 and 20 required and 12 friends it returns the 10 entry, and below
		// 5 it returns null.
		for(int i = (m_facebook_friend_bonuses.Length - 1); i >= 0; i--)
		{
			if(friend_count >= m_facebook_friend_bonuses[i].FriendsRequired)
			{
				return(m_facebook_friend_bonuses[i]);
			}
		}
		
		return(null);
	}

	public int FacebookFriendBonusCurrencyLimited
	{
		get { return(get_facebook_friend_currency_limited_bonus(MonoBehaviourSingleton<SocialManager>.Instance.HighestAppUserFriendCount)); }
	}

    public int get_facebook_friend_currency_limited_bonus(int friend_count)
    {
        FacebookFriendBonus bonus = get_facebook_friend_bonus(friend_count);
        if(bonus != null)
        {
            // The per-tier amount is added only when Progress is exactly 1; no matching tier gives
            // 0.
            return(bonus.CurrencyLimitedBonusCumulative + ((bonus.Progress == 1.0f) ? bonus.CurrencyLimitedBonusPerTier : 0));
        }

        return(0);
    }

	/// <summary>
	/// Sums Value over every bonus of the type regardless of machine; bonuses of the type that are
	/// not PrizeLineBonusFloatValue add nothing, and no match gives 0.
	/// </summary>
	public float get_prize_line_bonus_float_value(PrizeLineBonusType type)
	{
		float value = 0.0f;
		foreach(PrizeLineBonusBase bonus in PrizeLineBonuses)
		{
			if(bonus.BonusType == type)
			{
				PrizeLineBonusFloatValue float_bonus = (bonus as PrizeLineBonusFloatValue);
				if(float_bonus != null)
				{
					value += float_bonus.Value;
				}
			}
		}
		
		return(value);
	}
	
	public BonusRangeValue get_range_bonus(PrizeLineBonusType type)
	{
		// A fresh accumulator stays on the left because operator + changes its left operand, so
		// the stored bonus ranges are not altered.
		BonusRangeValue bonus_value = new BonusRangeValue();
		foreach(PrizeLineBonusBase bonus in PrizeLineBonuses)
		{
			if(bonus.BonusType == type)
			{
				PrizeLineBonusRangeValue float_bonus = (bonus as PrizeLineBonusRangeValue);
				if(float_bonus != null)
				{
					bonus_value += float_bonus.Value;
				}
			}
		}
		
		return(bonus_value);
	}

	/// <summary>
	/// Returns 1 plus the summed bonus; e.g. bonuses of 0.1 and 0.25 give 1.35, and types with no
	/// branch give 1.
	/// </summary>
	public float get_resource_bin_modifier(PlayerResourceType type)
	{
		float bonus = 1.0f;
		
		if(type == PlayerResourceType.CurrencyLimited)
		{
			return(bonus + get_prize_line_bonus_float_value(PrizeLineBonusType.AcquisitionResourceLimited));
		}
		else if(type == PlayerResourceType.CurrencyPrimary)
		{
			return(bonus + get_prize_line_bonus_float_value(PrizeLineBonusType.AcquisitionResourcePrimary));
		}
		else if(type == PlayerResourceType.XP)
		{
			bonus += get_prize_line_bonus_float_value(PrizeLineBonusType.AcquisitionRewardXp);
		}
		
		return(bonus);
	}

	private void on_grip_listener(List<WorldObject> world_objects)
	{
		// Attributes of the current claw whose bonus has a Statistics activation count of zero.
		List<ClawAttribute> claw_attributes = ClawInventory.Current.Attributes.FindAll(delegate(ClawAttribute x)
		{
			return(Statistics.get_num_activated(x.ClawBonusType) == 0);
		});

		if(claw_attributes.Count > 0)
		{
			ClawAttribute random_attribute = GameHelper.get_random_entry<ClawAttribute>(claw_attributes);
            // try_proc(true) is called on the first bonus matching the chosen attribute, and the
            // try_proc(false) pass over all bonuses is skipped.
            ClawBonuses.FirstOrDefault(x => x.ClawBonusType == random_attribute.ClawBonusType).try_proc(true);
            return;
		}
		
		ClawBonuses.ForEach((x) => { x.try_proc(false); });
	}
	
	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		// Prize wheel and mission reward loot never trigger the rare spawn; other loot is checked
		// against the summed SpawnRandomRarePrize value.
		if(loot_event_data.acquisition_type != AcquisitionType.PrizeWheel &&
		   loot_event_data.acquisition_type != AcquisitionType.MissionReward)
		{
			if(GameHelper.chance_check(get_prize_line_bonus_float_value(PrizeLineBonusType.SpawnRandomRarePrize)))
			{
				PrizelineBonusRareSpawn.activate_bonus_effect();
			}
		}
	}
	
	private void on_machine_changed_listener(MachineType previous, MachineType current)
	{
		populate_current_prize_line_bonuses(current);
	}

	private void populate_current_prize_line_bonuses(MachineType type)
	{
		// Created on first use and cleared each time, so it holds only the bonuses of the latest
		// machine.
		if(m_current_prize_line_bonuses == null)
		{
			m_current_prize_line_bonuses = new List<PrizeLineBonusBase>();
		}
		
		m_current_prize_line_bonuses.Clear();
		foreach(PrizeLineBonusBase bonus in PrizeLineBonuses)
		{
			if(bonus.MachineType == type)
			{
				m_current_prize_line_bonuses.Add(bonus);
			}
		}
	}
}

[System.Serializable]
public class BonusRangeValue
{
	[SerializeField]
	private int m_min;
	public int Min
	{
		get { return(m_min); }
	}

	[SerializeField]
	private int m_max;
	public int Max
	{
		get { return(m_max); }
	}

	public BonusRangeValue()
	{
	}

	public BonusRangeValue(int min, int max)
	{
		m_min = min;
		m_max = max;
	}

	/// <summary>
	/// Adds into left and returns it, so a + b changes a.
	/// </summary>
	public static BonusRangeValue operator +(BonusRangeValue left, BonusRangeValue right)
	{
		left.m_min += right.m_min;
		left.m_max += right.m_max;

		return(left);
	}
}
