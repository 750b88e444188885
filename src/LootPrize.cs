using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A prize of a prize line. Each acquisition adds to its count; a completed line trades in each prize's
/// threshold for the next level; spare prizes sell for their sell value.
/// </summary>
public class LootPrize : LootBase
{
	public static event Action<LootPrize, int> on_prizes_sold_event;

	private static readonly int[] DEFAULT_BONUS_LEVEL_THRESHOLDS = new int[] { 1, 2, 3, 4, 5, 6, 7 };

	[SerializeField] private LootPrizeRarity m_rarity = LootPrizeRarity.One;
	[SerializeField] private PrizeLineType m_prize_line_type = PrizeLineType.Invalid;
	[SerializeField] private int[] m_bonus_level_thresholds = DEFAULT_BONUS_LEVEL_THRESHOLDS;
	[SerializeField] private PlayerResourceChangeData m_sell_value = new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, 10);

	private int m_prize_count;

	public LootPrizeRarity Rarity { get { return m_rarity; } set { m_rarity = value; } }
	public PrizeLineType PrizeLineType { get { return m_prize_line_type; } set { m_prize_line_type = value; } }
	public PlayerResourceChangeData SellValue { get { return m_sell_value; } set { m_sell_value = value; } }
	public int PrizeCount { get { return m_prize_count; } set { m_prize_count = Mathf.Max(0, value); } }
	public override int SortWeight { get { return (int)m_rarity; } }

	/// <summary>
	/// The level of this prize's line in its machine.
	/// </summary>
	public int PrizeLineLevel
	{
		get
		{
			PrizeLineManager manager = MonoBehaviourSingleton<PrizeLineManager>.Instance;
			PrizeLine line = (manager != null) ? manager.get_prize_line(MachineType, PrizeLineType) : null;
			return (line != null) ? line.Level : 0;
		}
	}

	/// <summary>
	/// Prizes needed to complete the line's current level.
	/// </summary>
	public int CurrentBonusLevelThreshold { get { return get_bonus_level_threshold(PrizeLineLevel); } }

	/// <summary>
	/// Prizes that completed the line's previous level.
	/// </summary>
	public int PreviousBonusLevelThreshold { get { return get_bonus_level_threshold(PrizeLineLevel - 1); } }

	private string CountSaveKey { get { return Machine.get_save_key_base(MachineType) + "Prize[" + UniqueID + "]::Count"; } }

	public int get_bonus_level_threshold(int level)
	{
		int[] thresholds = (m_bonus_level_thresholds != null && m_bonus_level_thresholds.Length > 0) ? m_bonus_level_thresholds : DEFAULT_BONUS_LEVEL_THRESHOLDS;
		return thresholds[Mathf.Clamp(level, 0, thresholds.Length - 1)];
	}

	public void load_count()
	{
		PrizeCount = SaveSystem.get_int(CountSaveKey, 0);
	}

	public void save_count()
	{
		SaveSystem.set_int(CountSaveKey, PrizeCount);
	}

	public void on_setup()
	{
		if (m_sell_value == null)
		{
			m_sell_value = new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, 10);
		}
	}

	public override void on_acquisition(AcquisitionType acquisition_type, Vector3? screen_position = null, Vector3? world_position = null, int grabs_elapsed = 0)
	{
		PrizeCount++;
		base.on_acquisition(acquisition_type, screen_position, world_position, grabs_elapsed);
	}

	/// <summary>
	/// Sells up to count of this prize for its sell value each.
	/// </summary>
	public void sell_prize(int count)
	{
		count = Mathf.Min(count, PrizeCount);
		if (count <= 0)
		{
			return;
		}
		PrizeCount -= count;
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(m_sell_value.ResourceType, m_sell_value.ChangeAmount * count, PlayerResourceSource.SellPrize);
		if (on_prizes_sold_event != null)
		{
			on_prizes_sold_event(this, count);
		}
	}

	/// <summary>
	/// Gives up the prizes that completed the line's level.
	/// </summary>
	public void trade_in_bonus_set(int level)
	{
		PrizeCount -= get_bonus_level_threshold(level);
	}
}
