/*
 * Maps a player level to its reward. A level that has a machine, capsule lock or mission slot
 * unlock gets that unlock, and other levels cycle through the looping rewards. on_setup must run
 * first, because it fills the unlock list that get_reward walks and sorts it by level.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelRewardManager : MonoBehaviourSingleton<LevelRewardManager>
{
	//============================================================================
	// Constants
	//============================================================================
	private const int INITIAL_OFFSET = -2;

	//===========================================================================
	// Private Variables
	//===========================================================================
	private List<RewardLevelUnlock> m_unlock_rewards = new List<RewardLevelUnlock>();

	//=============================================================================
	// Inspector Assigned Variables
	//=============================================================================
	[SerializeField] private RewardLevelResource[] m_looping_level_rewards = null;

	//==============================================================================
	// Functions
	//==============================================================================
	private void Awake()
	{
		Instance = this;
	}

	public RewardBase get_reward(int level)
	{
		// Do not return rewards for no level or level 1
		if (level <= 1)
		{
			return null;
		}

		// Example: with unlocks at levels 3, 3 and 5 and level 6 asked for, level 3 lowers the
		// offset to -3 only once despite having two entries, and level 5 lowers it to -4, giving
		// index (6 - 4) % length = 2. Level 2 with no lower unlocks gets index 0.
		int loop_offset = INITIAL_OFFSET;
		int last_unlock_level = 1;

		foreach (RewardLevelUnlock reward in m_unlock_rewards)
		{
			if (reward.UnlockLevel > 1)
			{
				if (reward.UnlockLevel == level)
				{
					return reward;
				}
				else if (reward.UnlockLevel >= level)
				{
					// Because the list is sorted, no later entry can match, so the scan stops
					// here.
					break;
				}

				// Each level taken by unlocks skips one looping reward, however many unlocks it holds.
				if (reward.UnlockLevel != last_unlock_level)
				{
					loop_offset--;
				}
				last_unlock_level = reward.UnlockLevel;
			}
		}

		// Each decrement comes from a distinct unlock level between 2 and level - 1, so the index
		// is never negative. The array needs at least one entry for the modulo.
		return m_looping_level_rewards[(level + loop_offset) % m_looping_level_rewards.Length];
	}

	public void on_setup()
	{
		foreach (Machine machine in MachineManager.Instance.Machines)
		{
			if (machine.MachineType != MachineType.Lobby)
			{
				m_unlock_rewards.Add(new RewardLevelUnlockMachine(machine));
			}
		}

		foreach (CapsuleLock capsule_lock in CapsuleManager.Instance.CapsuleLocks)
		{
			m_unlock_rewards.Add(new RewardLevelUnlockCapsule(capsule_lock));
		}

		foreach (MissionSlot mission_slot in MissionManager.Instance.Slots)
		{
			m_unlock_rewards.Add(new RewardLevelUnlockMissionSlot(mission_slot));
		}

		m_unlock_rewards.Sort(delegate(RewardLevelUnlock x, RewardLevelUnlock y) { return x.UnlockLevel.CompareTo(y.UnlockLevel); });
	}
}
