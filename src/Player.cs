/*
 * Tracks the player's level, derived from total XP. Awake builds a per-level XP requirement table
 * from manual entries and multiplier ranges, then a cumulative table used for every level and
 * progress lookup. load derives the level from XP; when a saved level and in-level progress
 * disagree with it, load patches XP to match the save, and save writes both back. After on_setup
 * subscribes to resource changes, XP gains step Level upward, and each step grants that level's
 * reward and raises the level-increased event.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviourSingletonVersioned<Player>
{
	private const string LEVEL_PROGRESS_SAVE_KEY = "Player::LevelProgress";

	private const string LEVEL_SAVE_KEY = "Player::Level";

	private const float PATCHING_PROGRESS_MIN_DELTA = 0.01f;

	public const int STARTING_LEVEL = 1;

	public static event System.Action<int> on_level_increased_event;

	public static event System.Action<int> on_level_loaded_event;

	protected override string SystemSaveKey
	{
		get
		{
			return "Player";
		}
	}

	public override int SystemVersion
	{
		get
		{
			return 4;
		}
	}

	private int m_level;

	[SerializeField]
	private int m_level_cap;

	[SerializeField]
	private int m_round_multiple;

	public bool IsAtLevelCap
	{
		get
		{
			return Level == LevelCap;
		}
	}

	public int Level
	{
		get
		{
			return m_level;
		}
		private set
		{
			// Only a real change grants the reward and raises the event, so setting the same level
			// twice does nothing.
			if (m_level != value)
			{
				m_level = value;
				collect_reward();

				if (on_level_increased_event != null)
				{
					on_level_increased_event(m_level);
				}
			}
		}
	}

	public int LevelCap
	{
		get
		{
			return m_level_cap;
		}
	}

	[SerializeField]
	private List<LevelDefinitionManual> m_manual_definitions;

	[SerializeField]
	private List<LevelDefinitionMultiplier> m_multiplier_definitions;

	private Dictionary<int, int> m_total_xp_table = new Dictionary<int, int>();

	private Dictionary<int, int> m_xp_req_table = new Dictionary<int, int>();

	private PlayerResourceXP m_resource_xp;

	private PlayerResourceXP ResourceXp
	{
		get
		{
			if (m_resource_xp == null)
			{
				m_resource_xp = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_resource(PlayerResourceType.XP) as PlayerResourceXP;
			}

			return m_resource_xp;
		}
	}

	private void Awake()
	{
		Instance = this;

		// Ranges are sorted by start level so they fill in ascending order, which lets a range's
		// first level build on the previous range's last entry.
		m_multiplier_definitions.Sort((x, y) => x.LevelStart.CompareTo(y.LevelStart));

		setup_xp_table();
	}

	private void collect_reward()
	{
		RewardBase reward = MonoBehaviourSingleton<LevelRewardManager>.Instance.get_reward(Level);
		if (reward != null)
		{
			reward.activate();
		}
	}

	public int get_level_from_total_xp(int xp)
	{
		// This returns the highest level whose cumulative threshold xp reaches. For example,
		// totals 0, 100 and 250 for levels 1 to 3 with xp 120 return 2. XP at or past the cap's
		// threshold returns LevelCap.
		for (int level = 1; level < LevelCap; ++level)
		{
			if (xp < m_total_xp_table[level + 1])
			{
				return level;
			}
		}

		return LevelCap;
	}

	public float get_progress_from_xp(int xp)
	{
		int level = get_level_from_total_xp(xp);
		if (level == LevelCap)
		{
			return 1.0f;
		}

		int level_xp_requirement = get_total_xp_requirement(level);
		int next_level_xp_requirement = get_total_xp_requirement(level + 1);

		// This is the fraction from this level's threshold to the next. For example, level 2 at
		// 100, level 3 at 250 and xp 175 give 75/150 = 0.5.
		return Mathf.Min((xp - level_xp_requirement) / (float)(next_level_xp_requirement - level_xp_requirement), 1.0f);
	}

	public int get_total_xp_requirement(int level)
	{
		int requirement = 0;
		// Levels missing from the table, such as 0 or anything above the cap, give 0.
		if (m_total_xp_table.TryGetValue(level, out requirement))
		{
			return requirement;
		}

		return 0;
	}

	public override void load()
	{
		base.load();

		m_level = Mathf.Min(get_level_from_total_xp(ResourceXp.Amount), LevelCap);

		if (SaveSystem.has_key(LEVEL_SAVE_KEY, SaveKeyType.Other) && SaveSystem.has_key(LEVEL_PROGRESS_SAVE_KEY, SaveKeyType.Other))
		{
			int saved_level = SaveSystem.get_int(LEVEL_SAVE_KEY, 0);
			float saved_progress = SaveSystem.get_float(LEVEL_PROGRESS_SAVE_KEY);

			float current_progress = get_progress_from_xp(ResourceXp.Amount);

			// Saved values win. If the level differs, or the progress differs by more than 0.01,
			// XP is rewritten to the saved level's threshold plus that fraction of its span. For
			// example, a saved level 2 at 0.4 with totals 100 and 250 gives 160.
			if (m_level != saved_level || Mathf.Abs(saved_progress - current_progress) > PATCHING_PROGRESS_MIN_DELTA)
			{
				int saved_level_xp = get_total_xp_requirement(saved_level);
				int next_saved_level_xp = get_total_xp_requirement(saved_level + 1);

				int wanted_xp = saved_level_xp + (int)((next_saved_level_xp - saved_level_xp) * saved_progress);
				m_level = saved_level;
				ResourceXp.patch_amount(wanted_xp);
			}
		}

		if (on_level_loaded_event != null)
		{
			on_level_loaded_event(Level);
		}
	}

	private void on_resource_changed_listener(PlayerResourceType type, int new_value, int delta, PlayerResourceSource source)
	{
		if (type == PlayerResourceType.XP)
		{
			// The loop walks every level from the one before the change to the one after. The
			// Level setter skips unchanged values, so each newly reached level grants its reward
			// and event once, in order. An XP loss leaves the loop empty.
			int orig_level = get_level_from_total_xp(new_value - delta);
			int new_level = get_level_from_total_xp(new_value);

			for (int i = orig_level; i <= new_level; ++i)
			{
				Level = i;
			}
		}
	}

	public void on_setup()
	{
		PlayerResource.on_resource_changed_event += on_resource_changed_listener;
	}

	public override void save()
	{
		base.save();

		SaveSystem.set_int(LEVEL_SAVE_KEY, m_level);
		SaveSystem.set_float(LEVEL_PROGRESS_SAVE_KEY, get_progress_from_xp(ResourceXp.Amount));
	}

	private void setup_xp_table()
	{
		foreach (LevelDefinitionManual manual in m_manual_definitions)
		{
			// The first manual entry for a level wins, and later duplicates are ignored.
			if (!m_xp_req_table.ContainsKey(manual.Level))
			{
				m_xp_req_table[manual.Level] = manual.XpRequirement;
			}
		}

		// The outer loop makes exactly one pass, because the trailing break always ends it.
		while (true)
		{
			foreach (LevelDefinitionMultiplier multiplier in m_multiplier_definitions)
			{
				for (int i = multiplier.LevelStart; i <= multiplier.LevelEnd && i <= LevelCap; ++i)
				{
					if (!m_xp_req_table.ContainsKey(i))
					{
						int prev_level_requirement = 0;
						// A level is only derived when the level before it is known, so levels
						// after a gap stay empty unless a manual entry restarts the chain.
						if (m_xp_req_table.TryGetValue(i - 1, out prev_level_requirement))
						{
							int current_level_requirement = MathHelper.round_to_multiple(prev_level_requirement * multiplier.XpMultiplier, m_round_multiple);

							if (current_level_requirement < prev_level_requirement)
							{
								// A requirement lower than the previous one ends the rest of this
								// range. The break leaves only the inner loop, so later ranges
								// still run.
								break;
							}

							m_xp_req_table[i] = current_level_requirement;
						}
					}
				}
			}

			break;
		}

		m_total_xp_table[STARTING_LEVEL] = 0;
		// Each level's total is the previous total plus the previous level's requirement, so every
		// level below the cap needs a requirement entry or the dictionary lookup throws.
		for (int i = STARTING_LEVEL + 1; i <= LevelCap; ++i)
		{
			m_total_xp_table[i] = m_total_xp_table[i - 1] + m_xp_req_table[i - 1];
		}
	}

	#region Level Definitions
	/// <summary>
	/// An inspector entry that sets one level's XP requirement directly.
	/// </summary>
	[System.Serializable]
	private class LevelDefinitionManual
	{
		[SerializeField]
		private int m_level;

		[SerializeField]
		private int m_xp_requirement;

		public int Level
		{
			get
			{
				return m_level;
			}
		}

		public int XpRequirement
		{
			get
			{
				return m_xp_requirement;
			}
		}
	}

	/// <summary>
	/// An inspector entry that derives each level in an inclusive range from the previous level's
	/// requirement times XpMultiplier, rounded to the player's round multiple.
	/// </summary>
	[System.Serializable]
	private class LevelDefinitionMultiplier
	{
		[SerializeField]
		private int m_level_start;

		[SerializeField]
		private int m_level_end;

		[SerializeField]
		private float m_xp_multiplier;

		public int LevelEnd
		{
			get
			{
				return m_level_end;
			}
		}

		public int LevelStart
		{
			get
			{
				return m_level_start;
			}
		}

		public float XpMultiplier
		{
			get
			{
				return m_xp_multiplier;
			}
		}
	}
	#endregion
}
