/*
 * Owns a list of mission slots and refills the empty, unlocked ones after load and whenever a
 * trigger fires. Triggers are a network connection, a level-up, a slot unlock, or a mission's
 * rewards being consumed, which clears its slot. Generation tries the linear generators in
 * Priority order and skips any that is inactive or already has a mission in a slot. It falls back
 * to the repeatable generator only while connected. on_setup must run before load and save,
 * because both walk the generator lists it builds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Keeps the mission slots filled: a preset linear mission first, else a repeatable one.
public class MissionManager : MonoBehaviourSingletonVersioned<MissionManager>
{
	[SerializeField] private int m_system_unlock_level = 3;
	[SerializeField] private List<MissionSlot> m_slots = new List<MissionSlot> { new MissionSlot(3), new MissionSlot(3), new MissionSlot(8) };

	/// <summary>
	/// Ensures generators are loaded only on the first load call.
	/// </summary>
	private bool m_generators_loaded;

	protected override string SystemSaveKey
	{
		get { return "MissionManager"; }
	}

	public override int SystemVersion
	{
		get { return 1; }
	}

	public List<MissionSlot> Slots { get { return m_slots; } }
	public List<LinearMissionGenerator> LinearMissionGenerators { get; private set; }
	public RepeatableMissionGenerator RepeatableMissionGenerator { get; private set; }
	public int SystemUnlockLevel { get { return m_system_unlock_level; } }
	public bool SystemLocked { get { return MonoBehaviourSingleton<Player>.Instance.Level < m_system_unlock_level; } }

	private void Awake()
	{
		Instance = this;
	}

	private static string get_slot_save_key(int index)
	{
		return "MissionManager::Slot[" + index + "]::";
	}

	private void fill_slots()
	{
		// Below the system unlock level, no slot is filled, even unlocked ones.
		if (SystemLocked)
			return;

		foreach (MissionSlot slot in m_slots)
		{
			if (slot.IsUnlocked && slot.Mission == null)
			{
				slot.Mission = generate_mission();
				// A freshly generated mission starts unviewed. A null result leaves the slot empty
				// until the next refill trigger.
				slot.Viewed = false;
			}
		}
	}

	private Mission generate_mission()
	{
		foreach (LinearMissionGenerator generator in LinearMissionGenerators)
		{
			// Allows one mission per linear generator across all slots; if a generator returns
			// null, the next one in priority order is tried.
			if (generator.IsGeneratorActive && !m_slots.Any(x => x.Mission != null && x.Mission.UniqueGeneratorID == generator.UniqueGeneratorID))
			{
				Mission mission = generator.generate_mission();
				if (mission != null)
					return mission;
			}
		}

		if (RepeatableMissionGenerator == null || !NetworkStateManager.isConnected)
			return null;

		// The repeatable generator receives the missions currently held in slots.
		return RepeatableMissionGenerator.generate_mission(m_slots.Where(x => x.Mission != null).Select(x => x.Mission).ToList());
	}

	public override void load()
	{
		base.load();

		for (int i = 0; i < m_slots.Count; i++)
		{
			string save_key = get_slot_save_key(i);
			// Fills only empty slots, so a load after missions exist keeps the in-memory ones.
			if (m_slots[i].Mission == null && SaveSystem.get_bool(save_key + "HasMission", false))
			{
				m_slots[i].Mission = new Mission(save_key);
				m_slots[i].Viewed = SaveSystem.get_bool(save_key + "Viewed", false);
			}
		}

		if (!m_generators_loaded)
		{
			m_generators_loaded = true;
			LinearMissionGenerators.ForEach(x => x.on_load());
			if (RepeatableMissionGenerator != null)
				RepeatableMissionGenerator.on_load();
		}

		fill_slots();
	}

	private void on_connected_listener(bool connected)
	{
		if (connected)
			fill_slots();
	}

	private void on_level_increased_listener(int level)
	{
		fill_slots();
	}

	private void on_mission_rewards_consumed_listener(Mission mission)
	{
		// Frees the slot holding this mission and refills it; a mission not found in any slot is
		// ignored.
		MissionSlot slot = m_slots.Find(x => x.Mission == mission);
		if (slot != null)
		{
			slot.Mission = null;
			fill_slots();
		}
	}

	public void on_setup()
	{
		LinearMissionGenerators = GetComponentsInChildren<LinearMissionGenerator>(true).OrderBy(x => x.Priority).ToList();
		RepeatableMissionGenerator = GetComponentInChildren<RepeatableMissionGenerator>(true);

		LinearMissionGenerators.ForEach(x => x.on_setup());
		if (RepeatableMissionGenerator != null)
			RepeatableMissionGenerator.on_setup();

		// These subscriptions are the refill triggers besides load.
		Mission.on_mission_rewards_consumed_event += on_mission_rewards_consumed_listener;
		RewardLevelUnlockMissionSlot.on_mission_slot_unlocked_event += fill_slots;
		Player.on_level_increased_event += on_level_increased_listener;
		NetworkStateManager.OnConnectedEvent += on_connected_listener;
	}

	public override void save()
	{
		base.save();

		for (int i = 0; i < m_slots.Count; i++)
		{
			// Per-slot prefix, e.g. slot 0 gives "MissionManager::Slot[0]::". HasMission, Viewed
			// and the mission's own data are written under it, matching what load reads.
			string save_key = get_slot_save_key(i);
			SaveSystem.set_bool(save_key + "Viewed", m_slots[i].Viewed);
			SaveSystem.set_bool(save_key + "HasMission", m_slots[i].Mission != null);
			if (m_slots[i].Mission != null)
				m_slots[i].Mission.save(save_key);
		}

		LinearMissionGenerators.ForEach(x => x.save());
		if (RepeatableMissionGenerator != null)
			RepeatableMissionGenerator.save();
	}
}
