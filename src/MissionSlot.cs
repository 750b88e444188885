/*
 * Unlocking compares the Player singleton's level with the stored level, so equal counts as open.
 * A slot is complete only when it holds a mission whose objective progress has reached 1.
 */
using System;
using UnityEngine;

// One place for a mission; it opens at its unlock level.
[Serializable]
public class MissionSlot
{
	[SerializeField] private int m_unlock_level;

	public MissionSlot()
	{
	}

	public MissionSlot(int unlock_level)
	{
		m_unlock_level = unlock_level;
	}

	public Mission Mission { get; set; }
	public bool Viewed { get; set; }
	public int UnlockLevel { get { return m_unlock_level; } }
	public bool IsUnlocked { get { return MonoBehaviourSingleton<Player>.Instance.Level >= m_unlock_level; } }
	public bool IsComplete { get { return Mission != null && Mission.Objective.Progress >= 1f; } }
}
