/*
 * Chooses where the prize wheel lands, gives the chosen slot its loot, and keeps a saved jackpot
 * that grows with each spin. determine_quantities fills every slot's Quantity through
 * get_quantity. determine_slot then picks one slot, builds or fetches its loot by slot type, and
 * updates the jackpot in SaveSystem. Call determine_quantities first, because the currency loot
 * built in determine_slot reads the slot's Quantity. ForcedSlotType is shared state that overrides
 * one later pick and is then cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizeWheelLogic :
	MonoBehaviourSingleton<PrizeWheelLogic>
{
	#region Constants

	/// <summary>
	/// SaveSystem key holding the current jackpot, read by JackpotValue and written after every
	/// successful determine_slot.
	/// </summary>
	private const string JACKPOT_SAVE_KEY = "PrizeWheelLogic::Jackpot";

	#endregion

	#region Serialize protected variables

	/// <summary>
	/// Multiple that every limited-currency reward is rounded to with MathHelper.round_to_multiple.
	/// </summary>
	[SerializeField]
	private int m_currency_limited_multiple = 0;

	/// <summary>
	/// Floor applied only to the first limited-currency tier. The later tiers are derived from it
	/// without a floor of their own.
	/// </summary>
	[SerializeField]
	private int m_currency_limited_min_reward = 0;

	/// <summary>
	/// The three modifiers chain: 00 scales the wallet's CollectAmount, 01 scales the tier-00
	/// result, and 02 scales the tier-01 result.
	/// </summary>
	[SerializeField]
	private float m_currency_limited_modifier_00 = 0f;

	[SerializeField]
	private float m_currency_limited_modifier_01 = 0f;

	[SerializeField]
	private float m_currency_limited_modifier_02 = 0f;

	#endregion

	#region Private methods

	private void Awake()
	{
		MonoBehaviourSingleton<PrizeWheelLogic>.Instance = this;
	}

	private LootPrizeWheelResource build_loot(PrizeWheelSlotType slot_type,
	                                          int quantity)
	{
		// Each loot gets its own new GameObject, and DestroyOnAcquisition removes it once the
		// reward is taken.
		LootPrizeWheelResource loot =
			new GameObject().AddComponent<LootPrizeWheelResource>();
		loot.AcquisitionReward = new RewardResource(null,
			PlayerResourceSource.PrizeWheel,
			new PlayerResourceChangeData(this.get_player_resource_type(
			                             	slot_type), quantity));
		loot.DestroyOnAcquisition = true;
		return loot;
	}

	/// <summary>
	/// Keeps one slot per slot type. When a type repeats, the later slot replaces the kept one with
	/// a 0.5 chance. So with three slots of one type, the third is kept with chance 1/2 and each
	/// earlier one with 1/4.
	/// </summary>
	private List<SlotPrizeWheel> build_random_unique_list(SlotPrizeWheel[] slots)
	{
		List<SlotPrizeWheel> prize_wheel_slots = new List<SlotPrizeWheel>();
		foreach (SlotPrizeWheel slot in slots)
		{
			// -1 means this slot's type is not yet in the list.
			int found_list_index = -1;
			// Try to find an instance of it in the list.
			for (int indx = 0; indx < prize_wheel_slots.Count; ++indx)
			{
				if (slot.PrizeWheelSlotType ==
				    prize_wheel_slots[indx].PrizeWheelSlotType)
				{
					found_list_index = indx;
					break;
				}
			}
			if (found_list_index >= 0)
			{
				if (Random.value < 0.5f)
					prize_wheel_slots[found_list_index] = slot;
			}
			else
			{
				prize_wheel_slots.Add(slot);
			}
		}
		return prize_wheel_slots;
	}

	/// <summary>
	/// Returns null when no slot has the requested type. Otherwise it returns a random match.
	/// </summary>
	private SlotPrizeWheel choose_random_slot(SlotPrizeWheel[] slots,
	                                          PrizeWheelSlotType slot_type)
	{
		List<SlotPrizeWheel> slots_of_type = new List<SlotPrizeWheel>();
		foreach (SlotPrizeWheel slot in slots)
			if (slot.PrizeWheelSlotType == slot_type)
				slots_of_type.Add(slot);
		if (slots_of_type.Count == 0)
			return null;
		return GameHelper.get_random_entry(slots_of_type);
	}

	/// <summary>
	/// All three limited tiers pay the same resource and differ only in quantity. Unlisted types
	/// map to Invalid.
	/// </summary>
	private PlayerResourceType get_player_resource_type(PrizeWheelSlotType slot_type)
	{
		switch (slot_type)
		{
			case PrizeWheelSlotType.CurrencyPremium:
				return PlayerResourceType.CurrencyPremium;
			case PrizeWheelSlotType.CurrencyLimited00:
			case PrizeWheelSlotType.CurrencyLimited01:
			case PrizeWheelSlotType.CurrencyLimited02:
				return PlayerResourceType.CurrencyLimited;
			default:
				return PlayerResourceType.Invalid;
		}
	}

	#endregion

	#region Public methods

	public void determine_quantities(SlotPrizeWheel[] slots)
	{
		for (int i = 0; i < slots.Length; ++i)
			slots[i].Quantity = this.get_quantity(
				slots[i].PrizeWheelSlotType);
	}

	/// <summary>
	/// index -1 means a random pick among unique types. Any other value selects that slot directly.
	/// </summary>
	public SlotPrizeWheel determine_slot(SlotPrizeWheel[] slots, int index = -1)
	{
		if (slots == null)
		{
			return null;
		}
		SlotPrizeWheel the_slot = null;
		// A forced type wins over index. It is cleared even when no slot of that type exists, and
		// in that case the call returns null.
		if (this.ForcedSlotType != PrizeWheelSlotType.Invalid)
		{
			the_slot = choose_random_slot(slots, this.ForcedSlotType);
			this.ForcedSlotType = PrizeWheelSlotType.Invalid;
		}
		else if (index == -1)
		{
			// Get our slots randomly.
			the_slot = UtilityHelper.get_random_object(
				this.build_random_unique_list(slots));
		}
		else if (GameHelper.is_index_valid(slots, index))
		{
			// An invalid index leaves the_slot null, so the method returns before touching the
			// jackpot.
			the_slot = slots[index];
		}
		if (the_slot == null)
		{
			return null;
		}
		// Slot types not listed here keep whatever Loot they already had.
		switch (the_slot.PrizeWheelSlotType)
		{
			case PrizeWheelSlotType.PrizeOne:
			case PrizeWheelSlotType.PrizeTwo:
			case PrizeWheelSlotType.PrizeThree:
			case PrizeWheelSlotType.PrizeFour:
			case PrizeWheelSlotType.PrizeFive:
			case PrizeWheelSlotType.PrizeSix:
			case PrizeWheelSlotType.PrizeSeven:
			case PrizeWheelSlotType.PrizeEight:
			case PrizeWheelSlotType.PrizeNine:
			case PrizeWheelSlotType.PrizeTen:
				the_slot.Loot = MonoBehaviourSingleton<PrizeManager>.Instance.get_prize(
					the_slot.PrizeID);
				break;
			case PrizeWheelSlotType.Claw:
				the_slot.Loot = UtilityHelper.get_random_object<LootCapsule>(
					MonoBehaviourSingleton<CapsuleManager>.Instance
						.get_current_capsules<LootCapsuleClaw>()) as LootCapsuleClaw;
				break;
			case PrizeWheelSlotType.CurrencyPremium:
			case PrizeWheelSlotType.CurrencyLimited00:
			case PrizeWheelSlotType.CurrencyLimited01:
			case PrizeWheelSlotType.CurrencyLimited02:
				the_slot.Loot = this.build_loot(the_slot.PrizeWheelSlotType,
												the_slot.Quantity);
				break;
		}
		// Landing on premium currency pays the jackpot and resets it to base. Any other result
		// adds the increment: with base 100 and increment 10, three non-premium spins leave 130.
		if (the_slot.PrizeWheelSlotType ==
			PrizeWheelSlotType.CurrencyPremium)
		{
			SaveSystem.set_int(JACKPOT_SAVE_KEY,
				ABVariables.PRIZE_WHEEL_JACKPOT_BASE.Value);
		}
		else
		{
			SaveSystem.set_int(JACKPOT_SAVE_KEY, this.JackpotValue +
				ABVariables.PRIZE_WHEEL_JACKPOT_INCREMENT.Value);
		}
		return the_slot;
	}

	/// <summary>
	/// Premium pays the jackpot, the limited tiers scale from the wallet, and every other type pays
	/// 1.
	/// </summary>
	public int get_quantity(PrizeWheelSlotType slot_type)
	{
		int limited_00, limited_01, limited_02;
		switch (slot_type)
		{
			// Premium currency = current jackpot.
			case PrizeWheelSlotType.CurrencyPremium:
				return this.JackpotValue;
			// Limited currency based on current wallet amount.
			case PrizeWheelSlotType.CurrencyLimited00:
			case PrizeWheelSlotType.CurrencyLimited01:
			case PrizeWheelSlotType.CurrencyLimited02:
				// All three tiers are computed on each call, because tier 01 builds on tier 00 and
				// tier 02 builds on tier 01, and only the requested one is returned.
				limited_00 = Mathf.Max(
					MathHelper.round_to_multiple(
						PlayerResourceCurrencyLimited.Instance.CollectAmount *
						this.m_currency_limited_modifier_00,
						this.m_currency_limited_multiple),
					this.m_currency_limited_min_reward);
				limited_01 = MathHelper.round_to_multiple(
					limited_00 * this.m_currency_limited_modifier_01,
					this.m_currency_limited_multiple);
				limited_02 = MathHelper.round_to_multiple(
					limited_01 * this.m_currency_limited_modifier_02,
					this.m_currency_limited_multiple);
				switch (slot_type)
				{
					case PrizeWheelSlotType.CurrencyLimited00:
						return limited_00;
					case PrizeWheelSlotType.CurrencyLimited01:
						return limited_01;
					case PrizeWheelSlotType.CurrencyLimited02:
						return limited_02;
				}
				break;
		}
		return 1;
	}

	#endregion

	#region Properties

	public int CostPerSpin
	{
		get {return ABVariables.PRIZE_WHEEL_SPIN_COST.Value;}
	}

	/// <summary>
	/// Set this before determine_slot to force the next result's type. Invalid means nothing is
	/// forced.
	/// </summary>
	public PrizeWheelSlotType ForcedSlotType
	{
		get; set;
	}

	public int JackpotValue
	{
		get
		{
			// Falls back to the base jackpot when nothing has been saved yet.
			return SaveSystem.get_int(JACKPOT_SAVE_KEY,
									  ABVariables.PRIZE_WHEEL_JACKPOT_BASE.Value);
		}
	}

	#endregion
}
