/*
 * Keeps every LootCapsule found under this object, a per-machine subset of them, and the unlock
 * locks for each capsule type. Awake collects the capsules and applies the AB-tested claw unlock
 * level; on_setup then subscribes to machine changes and prunes invalid capsules, and each machine
 * change rebuilds the current list by MachineType. Lookups and random picks read that current
 * list, while load and save forward to every CapsuleLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Manages the current collection of LootCapsules based on the current machine type. 
/// </summary>
public class CapsuleManager : MonoBehaviourSingleton<CapsuleManager>
{
    //--------------------------------------------------------------------------
    // VARIABLES

    [SerializeField] private CapsuleLock[] m_capsule_locks = null;

    /// <summary>
    /// All capsules found under this object in Awake, minus those removed by on_setup.
    /// </summary>
    private List<LootCapsule> m_capsules = null;
    /// <summary>
    /// Stays null until the first machine change populates it, so the current-capsule getters need
    /// that event to have fired.
    /// </summary>
    private List<LootCapsule> m_current_capsules;

    //--------------------------------------------------------------------------
    // ACCESSORS

    public CapsuleLock[] CapsuleLocks { get { return m_capsule_locks; } }

    //--------------------------------------------------------------------------
    // INITIALIZATION

    private void Awake()
    {
        Instance = this;

        // Requires a lock with CapsuleType.Claw in the inspector array; Array.Find returns null
        // otherwise and the assignment throws.
        Array.Find(m_capsule_locks, f => f.CapsuleType == CapsuleType.Claw).UnlockLevel = ABVariables.CAPSULE_CLAW_UNLOCK_LEVEL.Value;

        m_capsules = new List<LootCapsule>(GetComponentsInChildren<LootCapsule>());
    }

    //--------------------------------------------------------------------------
    // CLASS METHODS

    public LootCapsule get_capsule(string id)
    {
        // Searches all capsules regardless of machine; returns null when no UniqueID matches.
        return m_capsules.FirstOrDefault(x => x.UniqueID == id);
    }
    public LootCapsule get_current_capsule(string id)
    {
        for (int i = 0, count = m_current_capsules.Count; i < count; ++i)
        {
            if (m_current_capsules[i].UniqueID == id)
            {
                return m_current_capsules[i];
            }
        }

        return null;
    }
    public List<LootCapsule> get_current_capsules()
    {
        // Returns the live list, which populate_current_capsules clears and refills in place on
        // each machine change.
        return m_current_capsules;
    }
    public List<LootCapsule> get_current_capsules<T>()
    {
        return m_current_capsules.FindAll(x => x is T);
    }
    public T get_random_capsule<T>() where T : LootBase
    {
        // Only unlocked capsules of type T on the current machine are candidates; the pick is cast
        // with as T.
        return UtilityHelper.get_random_object(m_current_capsules.FindAll(f => f is T && f.IsUnlocked)) as T;
    }
    public int get_unlock_level(CapsuleType type)
    {
        for (int i = 0, count = CapsuleLocks.Length; i < count; ++i)
        {
            if(CapsuleLocks[i].CapsuleType == type)
            {
                return CapsuleLocks[i].UnlockLevel;
            }
        }

        // No lock for the type means no level requirement.
        return 0;
    }
    public bool is_unlocked(CapsuleType type)
    {
        for (int i = 0, count = CapsuleLocks.Length; i < count; ++i)
        {
            if (CapsuleLocks[i].CapsuleType == type)
            {
                return CapsuleLocks[i].IsUnlocked;
            }
        }

        // A type without a lock is reported as locked, whereas get_unlock_level treats it as level
        // 0.
        return false;
    }
    public void load()
    {
        for (int i = 0, count = CapsuleLocks.Length; i < count; ++i)
        {
            CapsuleLocks[i].load();
        }
    }
    private void on_machine_changed_listener(MachineType previous, MachineType current)
    {
        populate_current_capsules(current);
    }
    public void on_setup()
    {
        // The current list is built only when a machine change event arrives after this
        // subscription.
        MachineManager.on_machine_changed_event += on_machine_changed_listener;

        m_capsules.RemoveAll(x => !x.IsValid);
    }
    private void populate_current_capsules(MachineType machine_type)
    {
        if (m_current_capsules == null)
        {
            m_current_capsules = new List<LootCapsule>();
        }

        // Reusing the same list keeps references returned earlier by get_current_capsules in step
        // with the current machine.
        m_current_capsules.Clear();

        for (int i = 0, count = m_capsules.Count; i < count; ++i)
        {
            if (m_capsules[i].MachineType == machine_type)
            {
                m_current_capsules.Add(m_capsules[i]);
            }
        }
    }
    public void save()
    {
        for (int i = 0, count = CapsuleLocks.Length; i < count; ++i)
        {
            CapsuleLocks[i].save();
        }
    }
}
