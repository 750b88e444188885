/*
 * Level reward that unlocks a capsule lock and announces the unlock through a static event.
 */
using System;
using System.Runtime.CompilerServices;

public class RewardLevelUnlockCapsule : RewardLevelUnlock
{
    private CapsuleLock m_capsule_lock;

    public RewardLevelUnlockCapsule(CapsuleLock capsule_lock)
    {
        this.m_capsule_lock = capsule_lock;
    }

    /// <summary>
    /// Static, so one subscription receives unlocks from every instance.
    /// </summary>
    public static event Action<RewardLevelUnlockCapsule> on_level_reward_unlock_capsule_event;

    public override void activate()
    {
        // The lock is marked unlocked before listeners run, so they see the new state.
        this.m_capsule_lock.IsUnlocked = true;
		if (RewardLevelUnlockCapsule.on_level_reward_unlock_capsule_event != null)
        {
            RewardLevelUnlockCapsule.on_level_reward_unlock_capsule_event(this);
        }
    }

    public CapsuleType CapsuleType
    {
        get
        {
            // Reports Invalid when no lock is held.
            return (!(this.m_capsule_lock != null)) ? CapsuleType.Invalid : this.m_capsule_lock.CapsuleType;
        }
    }

    public override int UnlockLevel
    {
        get
        {
            return this.m_capsule_lock.UnlockLevel;
        }
    }
}
