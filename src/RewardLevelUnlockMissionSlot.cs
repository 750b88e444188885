/*
 * Level reward that announces a mission slot unlock through a parameterless static event.
 */
using System;
using System.Runtime.CompilerServices;

public class RewardLevelUnlockMissionSlot : RewardLevelUnlock
{
    private MissionSlot m_slot;

    public RewardLevelUnlockMissionSlot(MissionSlot slot)
    {
        this.m_slot = slot;
    }

    public static event Action on_mission_slot_unlocked_event;

    /// <summary>
    /// Only raises the event; the slot itself is not modified here.
    /// </summary>
    public override void activate()
    {
		if (RewardLevelUnlockMissionSlot.on_mission_slot_unlocked_event != null)
        {
            RewardLevelUnlockMissionSlot.on_mission_slot_unlocked_event();
        }
    }

    public override int UnlockLevel
    {
        get
        {
            return this.m_slot.UnlockLevel;
        }
    }
}
