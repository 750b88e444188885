/*
 * Records gameplay statistics for each player level and writes them to one CSV file. init creates
 * the first LevelStats, and its constructor subscribes listeners to game events. Each level-up
 * finalizes the current record, unsubscribes it and appends a fresh one, so only the newest record
 * keeps counting. save first rebuilds the header, which also rebuilds the shared static column
 * lists for prize lines, prize names and resource sources from all records. It then finalizes each
 * record and serializes it against those lists, so header and rows always come from the same list
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class LevelStats
{
	/// <summary>
	/// Logical columns in output order. PrizeLines, Prizes and the five ...Sources entries each
	/// expand to a variable number of CSV cells, and Size is only the count used as the loop bound.
	/// </summary>
	private enum Column
	{
		PlayerLevel,
		XPEnd,
		Grabs,
		NumActivatedRegen,
		TotalTime,
		MissionsCompleted,
		PrizeLines,
		Prizes,
		CapsulesResource,
		CapsulesBoost,
		Failures,
		CurrencyLimitedStart,
		CurrencyPrimaryStart,
		CurrencyPremiumStart,
		CurrencyLimitedSources,
		CurrencyPrimarySources,
		CurrencyPremiumSources,
		PrizeWheelSpinSources,
		XPSources,
		Size,
	}

    // file name/path

    private const string BASE_FILE_NAME = "ClawAutomation.csv";


    /// <summary>
    /// Header text for the single-width columns. build_header looks up every column that has no
    /// group case here, so a new single-width Column needs an entry or the dictionary indexer
    /// throws.
    /// </summary>
    private static readonly Dictionary<Column, string> HEADER_STRINGS = new Dictionary<Column, string>()
	{
		{ Column.PlayerLevel,					"Player Level"					},
		{ Column.XPEnd,							"Final XP"						},
		{ Column.Grabs,							"Grabs"							},
		{ Column.NumActivatedRegen,             "Num Activated Coin Regen"      },
		{ Column.TotalTime,						"Total Time"					},
		{ Column.MissionsCompleted,				"Missions Completed"			},
		{ Column.PrizeLines,					"PrizeLines"					},
		{ Column.Prizes,						"Prizes"						},
		{ Column.CapsulesResource,				"Resource Capsules"				},
		{ Column.CapsulesBoost,					"Boost Capsules"				},
		{ Column.Failures,						"Forced Failures"				},
		{ Column.CurrencyLimitedStart,			"Starting Coins"				},
		{ Column.CurrencyPrimaryStart,			"Starting Tickets"				},
		{ Column.CurrencyPremiumStart,			"Starting Gems"					},
	};

	/// <summary>
	/// For each resource type, the sorted "name: source" labels seen in any record.
	/// build_resource_sources rebuilds it, and both header building and index lookup read it.
	/// </summary>
	private static Dictionary<PlayerResourceType, List<string>> s_columns_resource_sources = new Dictionary<PlayerResourceType, List<string>>();
	/// <summary>
	/// Sorted prize line display names and prize names, rebuilt on every save and shared by header,
	/// rows and index math.
	/// </summary>
	private static List<string> s_columns_prize_lines = null;
	private static List<string> s_columns_prize_names = null;
	private static List<LevelStats> s_level_stats = null;
	/// <summary>
	/// The last header built. build_string sizes each row from its comma count, so build_header
	/// must run first.
	/// </summary>
	private static string s_header = string.Empty;

	/// <summary>
	/// These initializers snapshot level, start time and starting currencies when the record is
	/// created, which is at init or during a level-up.
	/// </summary>
	private int m_level = Player.Instance.Level;
	private int m_xp_final = 0;									// Last time XP was increased before level up.
	private int m_grab_attempts = 0;
	private int m_activated_regen_collected = 0;
	private float m_time_start = Time.time;
	private float m_time_end = 0;
	private int m_missions_completed = 0;
	private Dictionary<string, int> m_prize_lines = new Dictionary<string, int>();
	private Dictionary<string, int> m_prizes = new Dictionary<string, int>();
	private int m_capsule_resource = 0;
	private int m_capsule_boost = 0;
	private int m_failures = 0;
	private int m_currency_limited_start = PlayerResourceManager.Instance.get_amount(PlayerResourceType.CurrencyLimited);
	private int m_currency_primary_start = PlayerResourceManager.Instance.get_amount(PlayerResourceType.CurrencyPrimary);
	private int m_currency_premium_start = PlayerResourceManager.Instance.get_amount(PlayerResourceType.CurrencyPremium);
	/// <summary>
	/// For each resource type and source, the sum of non-negative deltas received while this record
	/// was listening.
	/// </summary>
	private Dictionary<PlayerResourceType, Dictionary<PlayerResourceSource, int>> m_resource_sources = new Dictionary<PlayerResourceType, Dictionary<PlayerResourceSource, int>>();
	/// <summary>
	/// Guards finalize so end time, final XP and prize line levels are captured once.
	/// </summary>
	private bool m_finalized = false;

	/// <summary>
	/// Subscribes this record to six events; on_level_increased_listener removes the same six
	/// subscriptions.
	/// </summary>
	public LevelStats()
	{
		ClawLogic.on_grip_failed_event								+= on_grip_failed_listener;
		Statistics.on_grab_attempts_changed_event					+= on_grab_attempts_changed_listener;
		LootBase.on_loot_acquired_event								+= on_loot_acquired_listener;
		Mission.on_mission_complete_event							+= on_mission_complete_listener;
		PlayerResource.on_resource_changed_event					+= on_resource_changed_listener;
		Player.on_level_increased_event								+= on_level_increased_listener;
	}

	/// <summary>
	/// Rebuilds the three column lists from all records, then concatenates header text in Column
	/// order, each cell followed by a comma, so the result ends with a trailing comma.
	/// </summary>
	private static string build_header()
	{
		s_header = string.Empty;

		List<string> columns_resource_sources = null;
		build_prize_lines();
		build_prize_names();
		build_resource_sources();

		// An empty prize line or prize list still adds one empty cell (a join of nothing plus a
		// comma). A resource type with no dictionary entry adds no cell at all. get_column_index
		// mirrors both cases.
		for (int i = 0; i < (int)Column.Size; i++)
		{
			switch ((Column)i)
			{
				case Column.PrizeLines:
					s_header += string.Join(",", s_columns_prize_lines.ToArray()) + ",";
					break;
				case Column.Prizes:
					s_header += string.Join(",", s_columns_prize_names.ToArray()) + ",";
					break;
				case Column.CurrencyLimitedSources:
					if (s_columns_resource_sources.TryGetValue(PlayerResourceType.CurrencyLimited, out columns_resource_sources))
						s_header += string.Join(",", columns_resource_sources.ToArray()) + ",";
					break;
				case Column.CurrencyPrimarySources:
					if (s_columns_resource_sources.TryGetValue(PlayerResourceType.CurrencyPrimary, out columns_resource_sources))
						s_header += string.Join(",", columns_resource_sources.ToArray()) + ",";
					break;
				case Column.CurrencyPremiumSources:
					if (s_columns_resource_sources.TryGetValue(PlayerResourceType.CurrencyPremium, out columns_resource_sources))
						s_header += string.Join(",", columns_resource_sources.ToArray()) + ",";
					break;
				case Column.PrizeWheelSpinSources:
					if (s_columns_resource_sources.TryGetValue(PlayerResourceType.PrizeWheelSpin, out columns_resource_sources))
						s_header += string.Join(",", columns_resource_sources.ToArray()) + ",";
					break;
				case Column.XPSources:
					if (s_columns_resource_sources.TryGetValue(PlayerResourceType.XP, out columns_resource_sources))
						s_header += string.Join(",", columns_resource_sources.ToArray()) + ",";
					break;
				default:
					s_header += HEADER_STRINGS[(Column)i] + ",";
					break;
			}
		}

		return s_header;
	}

	private static void build_prize_lines()
	{
		s_columns_prize_lines = new List<string>();
		// Uses the prize lines current at save time, the same set for every record.
		foreach (PrizeLine prize_line in PrizeLineManager.Instance.CurrentPrizeLines)
			s_columns_prize_lines.Add(prize_line.DisplayName);
		s_columns_prize_lines.Sort();
	}

	private static void build_prize_names()
	{
		s_columns_prize_names = new List<string>();
		// Union of prize names across every record, without duplicates, sorted so the column order
		// is stable.
		foreach (LevelStats level_stats in s_level_stats)
			foreach (string prize_name in level_stats.m_prizes.Keys)
				if (!s_columns_prize_names.Contains(prize_name))
					s_columns_prize_names.Add(prize_name);
		s_columns_prize_names.Sort();
	}

	private static void build_resource_sources()
	{
		s_columns_resource_sources = new Dictionary<PlayerResourceType, List<string>>();
		foreach (LevelStats level_stats in s_level_stats)
		{
			foreach (KeyValuePair<PlayerResourceType, Dictionary<PlayerResourceSource, int>> kv in level_stats.m_resource_sources)
			{
				List<string> columns_resource_sources_list = null;
				if (!s_columns_resource_sources.TryGetValue(kv.Key, out columns_resource_sources_list))
				{
					columns_resource_sources_list = new List<string>();
					s_columns_resource_sources[kv.Key] = columns_resource_sources_list;
				}

				// This label format must match the one built in
				// get_column_index(PlayerResourceType, PlayerResourceSource), which finds labels
				// with IndexOf.
				string plural_name = StringDefinitions.build_plurality(kv.Key, 2);
				foreach (KeyValuePair<PlayerResourceSource, int> kv_source in kv.Value)
				{
					string source_string = string.Format("{0}: {1}", plural_name, kv_source.Key.ToString());
					if (!columns_resource_sources_list.Contains(source_string))
						columns_resource_sources_list.Add(source_string);
				}
				columns_resource_sources_list.Sort();
			}
		}
	}

	private string build_string()
	{
		// Sized from the header so every header cell has a slot. Slots this record never fills
		// stay null and join as empty fields.
		string[] items = new string[s_header.Count(x => x == ',') + 1];

		items[get_column_index(Column.PlayerLevel)]		= m_level.ToString();
		items[get_column_index(Column.XPEnd)]				= m_xp_final.ToString();
		items[get_column_index(Column.Grabs)]				= m_grab_attempts.ToString();
		items[get_column_index(Column.NumActivatedRegen)]   = m_activated_regen_collected.ToString();
		// Seconds rounded up: start 10.2 and end 22.5 give 12.3, written as 13.
		items[get_column_index(Column.TotalTime)]			= Mathf.CeilToInt(m_time_end - m_time_start).ToString();
		items[get_column_index(Column.MissionsCompleted)]	= m_missions_completed.ToString();
		items[get_column_index(Column.CapsulesResource)]	= m_capsule_resource.ToString();
		items[get_column_index(Column.CapsulesBoost)]      = m_capsule_boost.ToString();
		items[get_column_index(Column.Failures)]			= m_failures.ToString();
		items[get_column_index(Column.CurrencyLimitedStart)]	= m_currency_limited_start.ToString();
		items[get_column_index(Column.CurrencyPrimaryStart)]	= m_currency_primary_start.ToString();
		items[get_column_index(Column.CurrencyPremiumStart)]	= m_currency_premium_start.ToString();

		// Each count goes to its group's start column plus the key's position in the sorted list.
		foreach (KeyValuePair<string, int> kv in m_prize_lines)
		{
			int index = get_column_index_prize_line(kv.Key);
			if (GameHelper.is_index_valid(items, index))
				items[index] = kv.Value.ToString();
		}

		foreach (KeyValuePair<string, int> kv in m_prizes)
		{
			int index = get_column_index_prize(kv.Key);
			if (GameHelper.is_index_valid(items, index))
				items[index] = kv.Value.ToString();
		}

		foreach (KeyValuePair<PlayerResourceType, Dictionary<PlayerResourceSource, int>> kv in m_resource_sources)
		{
			foreach (KeyValuePair<PlayerResourceSource, int> kv_source in kv.Value)
			{
				int index = get_column_index(kv.Key, kv_source.Key);
				if (GameHelper.is_index_valid(items, index))
					items[index] = kv_source.Value.ToString();
			}
		}

		return string.Join(",", items);
	}

	/// <summary>
	/// Captures end-of-level values once; later calls leave them unchanged.
	/// </summary>
	private void finalize()
	{
		if (!m_finalized)
		{
			m_time_end = Time.time;
			m_xp_final = PlayerResourceManager.Instance.get_amount(PlayerResourceType.XP);
			// Stores each current prize line's Level under its display name, overwriting any
			// earlier value.
			foreach (PrizeLine prize_line in PrizeLineManager.Instance.CurrentPrizeLines)
				m_prize_lines[prize_line.DisplayName] = prize_line.Level;
			m_finalized = true;
		}
	}

	/// <summary>
	/// Maps a Column to its CSV position by adding the extra width of every group before it. With 3
	/// prize lines, 2 prize names and 4 CurrencyLimited labels, Prizes is 7+2=9, Failures is
	/// 10+2+1=13, and CurrencyPrimarySources is 15+2+1+(4-1)=21.
	/// </summary>
	private static int get_column_index(Column column)
	{
		int index = (int)column;
		// Prize groups add Max(0, count-1) because an empty list still occupies one header cell.
		index += (int)column > (int)Column.PrizeLines ? Mathf.Max(0, s_columns_prize_lines.Count - 1) : 0;
		index += (int)column > (int)Column.Prizes ? Mathf.Max(0, s_columns_prize_names.Count - 1) : 0;
		List<string> columns_resource_sources = null;
		// Resource groups add count-1, which gives -1 for an absent type because such a group
		// contributes no header cell.
		if ((int)column > (int)Column.CurrencyLimitedSources)
			index += (s_columns_resource_sources.TryGetValue(PlayerResourceType.CurrencyLimited, out columns_resource_sources) ? columns_resource_sources.Count : 0) - 1;
		if ((int)column > (int)Column.CurrencyPrimarySources)
			index += (s_columns_resource_sources.TryGetValue(PlayerResourceType.CurrencyPrimary, out columns_resource_sources) ? columns_resource_sources.Count : 0) - 1;
		if ((int)column > (int)Column.CurrencyPremiumSources)
			index += (s_columns_resource_sources.TryGetValue(PlayerResourceType.CurrencyPremium, out columns_resource_sources) ? columns_resource_sources.Count : 0) - 1;
		if ((int)column > (int)Column.PrizeWheelSpinSources)
			index += (s_columns_resource_sources.TryGetValue(PlayerResourceType.PrizeWheelSpin, out columns_resource_sources) ? columns_resource_sources.Count : 0) - 1;
		if ((int)column > (int)Column.XPSources)
			index += (s_columns_resource_sources.TryGetValue(PlayerResourceType.XP, out columns_resource_sources) ? columns_resource_sources.Count : 0) - 1;
		return index;
	}

	/// <summary>
	/// Returns -1 for resource types without a Sources column. Otherwise it returns the group's
	/// start plus the label's sorted position.
	/// </summary>
	private static int get_column_index(PlayerResourceType resource_type, PlayerResourceSource source)
	{
		Column resource_column;
		if (resource_type == PlayerResourceType.CurrencyLimited)
		{
			resource_column = Column.CurrencyLimitedSources;
		}
		else if (resource_type == PlayerResourceType.CurrencyPrimary)
		{
			resource_column = Column.CurrencyPrimarySources;
		}
		else if (resource_type == PlayerResourceType.CurrencyPremium)
		{
			resource_column = Column.CurrencyPremiumSources;
		}
		else if (resource_type == PlayerResourceType.PrizeWheelSpin)
		{
			resource_column = Column.PrizeWheelSpinSources;
		}
		else if (resource_type == PlayerResourceType.XP)
		{
			resource_column = Column.XPSources;
		}
		else
		{
			return -1;
		}
		string source_string = string.Format("{0}: {1}", StringDefinitions.build_plurality(resource_type, 2), source.ToString());
		// The dictionary indexer throws if resource_type has no label list, so the type must
		// appear in the records used by the last build_resource_sources.
		return get_column_index(resource_column) + s_columns_resource_sources[resource_type].IndexOf(source_string);
	}

	private static int get_column_index_prize(string key)
	{
		return get_column_index(Column.Prizes) + s_columns_prize_names.IndexOf(key);
	}

	private static int get_column_index_prize_line(string key)
	{
		return get_column_index(Column.PrizeLines) + s_columns_prize_lines.IndexOf(key);
	}

	/// <summary>
	/// Only the first call creates the list and the first record; save does nothing until then.
	/// </summary>
	public static void init()
	{
		if (s_level_stats == null)
			s_level_stats = new List<LevelStats> { new LevelStats() };
	}

	private void on_grab_attempts_changed_listener(int delta) { m_grab_attempts += delta; }
	private void on_grip_failed_listener(WorldObject world_object) { m_failures++; }

	/// <summary>
	/// Closes this record and hands tracking to a new one. The new record's constructor subscribes
	/// its own listeners, so only one record counts at a time.
	/// </summary>
	private void on_level_increased_listener(int level)
	{
		finalize();
		ClawLogic.on_grip_failed_event							-= on_grip_failed_listener;
		Statistics.on_grab_attempts_changed_event				-= on_grab_attempts_changed_listener;
		LootBase.on_loot_acquired_event							-= on_loot_acquired_listener;
		Mission.on_mission_complete_event						-= on_mission_complete_listener;
		PlayerResource.on_resource_changed_event				-= on_resource_changed_listener;
		Player.on_level_increased_event							-= on_level_increased_listener;
		s_level_stats.Add(new LevelStats());
	}

	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		LootBase loot = loot_event_data.loot;
		// Prizes are counted per ObjectName, capsules only by kind, and other loot is ignored.
		if (loot is LootPrize)
		{
			if (!m_prizes.ContainsKey(loot.ObjectName))
				m_prizes[loot.ObjectName] = 0;
			m_prizes[loot.ObjectName]++;
		}
		else if (loot is LootCapsuleResource)
		{
			m_capsule_resource++;
		}
		else if (loot is LootCapsuleBoost)
		{
			m_capsule_boost++;
		}
	}

	private void on_mission_complete_listener(Mission mission, bool force_skipped) { m_missions_completed++; }

	private void on_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source)
	{
		// Only gains, including zero, are tallied; spending is ignored.
		if (delta >= 0)
		{
			Dictionary<PlayerResourceSource, int> resource_sources = null;
			if (!m_resource_sources.TryGetValue(resource_type, out resource_sources))
			{
				resource_sources = new Dictionary<PlayerResourceSource, int>();
				m_resource_sources[resource_type] = resource_sources;
			}

			if (!resource_sources.ContainsKey(source))
				resource_sources[source] = 0;
			resource_sources[source] += delta;

			// Counts regen events, not the amount they add.
			if (source == PlayerResourceSource.PlayerActivatedRegen)
				m_activated_regen_collected++;
		}
	}

	/// <summary>
	/// Rewrites the whole file on each call with the header and one row per level. The header must
	/// be built before any row, because rows take their size and indices from it.
	/// </summary>
	public static void save()
	{
		if (s_level_stats != null)
		{
			try
			{
				StringBuilder builder = new StringBuilder();
				builder.AppendLine(build_header());
				foreach (LevelStats level_stats in s_level_stats)
				{
					// This also finalizes the current, unfinished level, freezing its end values
					// as of this save.
					level_stats.finalize();
					builder.AppendLine(level_stats.build_string());
				}
				File.WriteAllText(Path.Combine(Application.persistentDataPath, BASE_FILE_NAME), builder.ToString());
			}
			catch (Exception)
			{
				// Exception occurs if permission is not given (i.e., you tried to write to the file system during Awake.)
			}
		}
	}
}
