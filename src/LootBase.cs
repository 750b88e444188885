/*
 * Base for loot the player can win. Serialized fields describe the loot, and on_acquisition drives
 * acquisition: it builds the rewards, activates each one in list order, then raises the static
 * on_loot_acquired_event with that same list. Subclasses change the flow through two virtual
 * hooks. Overriding build_rewards changes what is given, and overriding on_acquisition adds side
 * effects before or after the base call. raise_acquired is protected, so an override can report an
 * acquisition without activating anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Anything the player can win: it names its prefab, its machine and the bin rewards it gives when acquired.
/// </summary>
public class LootBase : MonoBehaviour, IUtilityObject, ISortable
{
	/// <summary>
	/// Static, so one subscription hears acquisitions of every loot instance. Within this class it
	/// is invoked only from raise_acquired.
	/// </summary>
	public static event Action<LootEventData> on_loot_acquired_event;

	[SerializeField] protected string m_unique_id;
	[SerializeField] protected string m_display_name;
	[SerializeField] protected string m_icon_name;
	[SerializeField] protected float m_difficulty = 1f;
	[SerializeField] protected float m_utility = 1f;
	[SerializeField] protected MachineType m_machine_type = MachineType.Invalid;
	[SerializeField] protected ResourceID m_resource_id = new ResourceID();
	[SerializeField] protected LootTag[] m_tags = new LootTag[0];
	[SerializeField] protected List<RewardResourceBin> m_bin_rewards = new List<RewardResourceBin>();

	/// <summary>
	/// Falls back to the GameObject name when no id is set, so an empty m_unique_id still yields a
	/// usable key.
	/// </summary>
	public string UniqueID { get { return string.IsNullOrEmpty(m_unique_id) ? name : m_unique_id; } set { m_unique_id = value; } }
	public string DisplayName { get { return m_display_name; } set { m_display_name = value; } }
	public string ObjectName { get { return name; } }
	public string IconName { get { return m_icon_name; } set { m_icon_name = value; } }
	public float Difficulty { get { return m_difficulty; } set { m_difficulty = value; } }
	public float Utility { get { return m_utility; } set { m_utility = value; } }
	public MachineType MachineType { get { return m_machine_type; } set { m_machine_type = value; } }
	public ResourceID ResourceID { get { return m_resource_id; } set { m_resource_id = value; } }
	public LootTag[] Tags { get { return m_tags; } set { m_tags = value; } }
	/// <summary>
	/// Returns the live list rather than a copy, so whatever callers add here is what build_rewards
	/// gives.
	/// </summary>
	public List<RewardResourceBin> BinRewards { get { return m_bin_rewards; } }
	/// <summary>
	/// Base loot sorts with weight 0, and LootPrize overrides it with its rarity.
	/// </summary>
	public virtual int SortWeight { get { return 0; } }

	/// <summary>
	/// True when the loot carries any of the tags.
	/// </summary>
	public bool has_tag(params LootTag[] tags)
	{
		// A null array on either side counts as no match instead of throwing.
		if (tags == null || m_tags == null)
		{
			return false;
		}
		// Any-of match: with tags Cat and Dog on loot tagged only Dog, the first tag misses and
		// the second returns true. An empty params list returns false.
		foreach (LootTag tag in tags)
		{
			if (Array.IndexOf(m_tags, tag) >= 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Gives the loot's rewards and tells the listeners that it was acquired.
	/// </summary>
	public virtual void on_acquisition(AcquisitionType acquisition_type, Vector3? screen_position = null, Vector3? world_position = null, int grabs_elapsed = 0)
	{
		// The list is built once, and the same instance is activated and passed to listeners, so
		// they see exactly what was given.
		List<RewardBase> rewards = build_rewards(acquisition_type);
		foreach (RewardBase reward in rewards)
		{
			reward.activate();
		}
		// Raised only after every reward's activate call has returned.
		raise_acquired(acquisition_type, rewards, screen_position, world_position, grabs_elapsed);
	}

	/// <summary>
	/// The rewards one acquisition gives; the bin rewards by default.
	/// </summary>
	protected virtual List<RewardBase> build_rewards(AcquisitionType acquisition_type)
	{
		List<RewardBase> rewards = new List<RewardBase>();
		if (m_bin_rewards != null)
		{
			// Copies into a fresh list, so subclasses can append without changing m_bin_rewards.
			rewards.AddRange(m_bin_rewards.ToArray());
		}
		return rewards;
	}

	protected void raise_acquired(AcquisitionType acquisition_type, List<RewardBase> rewards, Vector3? screen_position, Vector3? world_position, int grabs_elapsed)
	{
		// Without subscribers, no event data is built.
		if (on_loot_acquired_event != null)
		{
			LootEventData data = new LootEventData();
			data.loot = this;
			data.rewards = rewards;
			data.acquisition_type = acquisition_type;
			data.screen_position = screen_position;
			data.world_position = world_position;
			data.grabs_elapsed = grabs_elapsed;
			on_loot_acquired_event(data);
		}
	}
}
