/*
 * Holds one capsule type's unlock rule, a player level and/or grab-attempt threshold set in the
 * inspector, and persists whether it has unlocked. IsUnlocked checks the live thresholds until a
 * true result is stored; load seeds the stored flag from the save system, falling back to the live
 * check, and save writes the current result back.
 */
using System;
using UnityEngine;

[Serializable]
public class CapsuleLock
{
    [SerializeField] private CapsuleType m_capsule_type;
    [SerializeField] private int m_unlock_grabs = 0;
    [SerializeField] private int m_unlock_level = 0;

    private bool m_unlocked = false;

    //--------------------------------------------------------------------------
    // ACCESSORS

    public CapsuleType CapsuleType { get { return m_capsule_type; } }
    public bool IsUnlocked
    {
        get
        {
            // Once a true value is stored, by load or the setter, it short-circuits the
            // thresholds, so an unlock holds on later checks.
            if (m_unlocked)
                return true;

            // With both thresholds at zero the capsule counts as unlocked. When both are set, the
            // grab check overwrites the level result, so grabs alone decide; for example level 5
            // and grabs 20, with the player at level 2 and 25 attempts, gives true.
            bool unlocked = true;
            if (UnlockLevel > 0)
                unlocked = MonoBehaviourSingleton<Player>.Instance.Level >= UnlockLevel;

            if (UnlockGrabs > 0)
                unlocked = Statistics.NumGrabAttempts >= UnlockGrabs;

            return unlocked;
        }
        set { m_unlocked = value; }
    }
    public int UnlockGrabs
    {
        get
        {
            // MysteryReward takes its threshold from the AB variable rather than the serialized
            // field.
            if (CapsuleType == CapsuleType.MysteryReward)
                return ABVariables.CAPSULE_MYSTERY_REWARD_UNLOCK_GRABS.Value;
            else
                return m_unlock_grabs;
        }
    }
    public int UnlockLevel
    {
        get { return m_unlock_level; }
        set { m_unlock_level = value; }
    }

    //--------------------------------------------------------------------------
    // CLASS METHODS

    private string get_is_unlocked_save_key()
    {
        // Keyed by the enum's integer value, e.g. a value of 3 gives FeatureUnlocked::Capsule[3].
        return "FeatureUnlocked::Capsule[" + ((int)CapsuleType).ToString() + "]";
    }

    public void load()
    {
        m_unlocked = SaveSystem.get_bool(get_is_unlocked_save_key(), IsUnlocked);
    }
    public void save()
    {
        SaveSystem.set_bool(get_is_unlocked_save_key(), IsUnlocked);
    }
}
