/*
 * Tracks one prize line for a machine. Its level runs from 0 to MAX_LEVEL and is persisted through
 * SaveSystem under a key built from the machine's save key base and the line type. After on_setup
 * subscribes to loot acquisition, each prize of this line acquired on the current machine runs
 * update_bonus_level. When every prize in the line has reached its threshold, the prizes are
 * traded in, the level goes up, a completion event is raised, and the check repeats for further
 * level-ups. get_prize_counts reports progress toward the next level.
 */
using UnityEngine;
using System;

//==============================================================================
// PrizeLine
//==============================================================================
public class PrizeLine : MonoBehaviour, IScrollViewData, ISortable
{
    /// <summary>
    /// Levels are clamped to 0..6.
    /// </summary>
    public const int MAX_LEVEL = 6;

    /// <summary>
    /// Raised once per level gained, with the acquisition type that triggered it.
    /// </summary>
    public static event Action<PrizeLine, AcquisitionType> on_prize_line_complete_event;

    [SerializeField] private MachineType       m_machine_type;
    [SerializeField] private PrizeLineType     m_prize_line_type;
    [SerializeField] private PrizeLineBonusType m_bonus_type;
    [SerializeField] private string            m_icon_name;
    [SerializeField] private string            m_display_name;
    [SerializeField] private string            m_display_name_singular;

    /// <summary>
    /// Not serialized; it is set by load and by the level-up logic.
    /// </summary>
    private int m_level;

    //--------------------------------------------------------------------------
    // BonusType
    //--------------------------------------------------------------------------
    public PrizeLineBonusType BonusType
    {
        get { return this.m_bonus_type; }
    }

    //--------------------------------------------------------------------------
    // DisplayName
    //--------------------------------------------------------------------------
    public string DisplayName
    {
        get { return this.m_display_name; }
    }

    //--------------------------------------------------------------------------
    // DisplayNameSingular
    //--------------------------------------------------------------------------
    public string DisplayNameSingular
    {
        get { return this.m_display_name_singular; }
    }

    //--------------------------------------------------------------------------
    // IconName
    //--------------------------------------------------------------------------
    public string IconName
    {
        get { return this.m_icon_name; }
    }

    //--------------------------------------------------------------------------
    // IsMaxed
    //--------------------------------------------------------------------------
    public bool IsMaxed
    {
        get { return (Level >= MAX_LEVEL); }
    }

    //--------------------------------------------------------------------------
    // Level
    //--------------------------------------------------------------------------
    public int Level
    {
        get { return m_level; }
        private set
        {
            if (m_level != value)
            {
                // The value is clamped after the equality check, so setting 9 stores 6 and setting
                // -1 stores 0.
                m_level = Mathf.Clamp(value, 0, MAX_LEVEL);
            }
        }
    }

    //--------------------------------------------------------------------------
    // LevelSaveKey
    //--------------------------------------------------------------------------
    private string LevelSaveKey
    {
        // Example: line type value 2 gives base + "PrizeLine[2]::Level". Because the key uses the
        // enum's number, renumbering PrizeLineType would read different saved levels.
        get { return Machine.get_save_key_base(MachineType) + "PrizeLine[" + (int)PrizeLineType + "]::Level"; }
    }

    //--------------------------------------------------------------------------
    // MachineType
    //--------------------------------------------------------------------------
    public MachineType MachineType
    {
        get { return m_machine_type; }
    }

    //--------------------------------------------------------------------------
    // ObjectName
    //--------------------------------------------------------------------------
    public string ObjectName
    {
        get { return name; }
    }

    //--------------------------------------------------------------------------
    // PrizeLineType
    //--------------------------------------------------------------------------
    public PrizeLineType PrizeLineType
    {
        get { return m_prize_line_type; }
    }

    //--------------------------------------------------------------------------
    // SortWeight
    //--------------------------------------------------------------------------
    public int SortWeight
    {
        // Lines sort in the order of their PrizeLineType values.
        get { return (int)m_prize_line_type; }
    }

    //--------------------------------------------------------------------------
    // DebugSetLevel
    //--------------------------------------------------------------------------
    public void debug_set_level(int value)
    {
        // Skips the setter's change check but applies the same clamp.
        m_level = Mathf.Clamp(value, 0, MAX_LEVEL);
    }

    //--------------------------------------------------------------------------
    // GetPrizeCounts
    //--------------------------------------------------------------------------
    public void get_prize_counts(out int current, out int required)
    {
        current  = 0;
        required = 0;
        foreach (LootPrize prize in MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(m_machine_type, m_prize_line_type))
        {
            // Once the line is maxed, required stays 0.
            required += IsMaxed ? 0 : prize.CurrentBonusLevelThreshold;
            // Each prize counts at most its threshold. With thresholds 3 and 5 and counts 4 and 1,
            // current is 3 + 1 = 4 and required is 8.
            current  += Mathf.Min(prize.PrizeCount, prize.CurrentBonusLevelThreshold);
        }
    }

    //--------------------------------------------------------------------------
    // Load
    //--------------------------------------------------------------------------
    public void load()
    {
        // Goes through the Level setter, so an out-of-range saved value is clamped.
        Level = SaveSystem.get_int(LevelSaveKey);
    }

    //--------------------------------------------------------------------------
    // OnLootAcquiredListener
    //--------------------------------------------------------------------------
    private void on_loot_acquired_listener(LootEventData loot_event_data)
    {
        // Ignores acquisitions made while a different machine is current, or while no machine is
        // current.
        if (MachineManager.CurrentMachineType != MachineType || MachineManager.CurrentMachineType == MachineType.None)
        {
            return;
        }

        LootPrize prize = loot_event_data.loot as LootPrize;
        // Only prizes belonging to this line's PrizeLineType can advance it.
        if (prize == null || PrizeLineType != prize.PrizeLineType)
        {
            return;
        }

        // Here the current machine equals MachineType, so the line's own prizes are checked.
        update_bonus_level(MachineManager.CurrentMachineType, loot_event_data.acquisition_type);
    }

    //--------------------------------------------------------------------------
    // OnSetup
    //--------------------------------------------------------------------------
    public void on_setup()
    {
        LootBase.on_loot_acquired_event += on_loot_acquired_listener;
    }

    //--------------------------------------------------------------------------
    // Save
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    public void save()
    {
        SaveSystem.set_int(LevelSaveKey, Level);
    }

    //--------------------------------------------------------------------------
    // UpdateBonusLevel
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private void update_bonus_level(MachineType      machine,
                                    AcquisitionType acquisition_type)
    {
        // The recursion ends here at MAX_LEVEL, or at the first prize below its threshold, so one
        // acquisition gives at most MAX_LEVEL level-ups.
        if (IsMaxed)
        {
            return;
        }

        // Verify that all prizes in the chain are at capacity
        var prizes = MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes(machine, PrizeLineType);
        foreach (LootPrize prize in prizes)
        {
            // A single prize below its threshold blocks the level-up for the whole line.
            if (prize.PrizeCount < prize.CurrentBonusLevelThreshold)
            {
                return;
            }
        }

        // Reset all prizes in the chain to zero
        foreach (LootPrize prize in prizes)
        {
            // Each prize receives the level from before the increment.
            prize.trade_in_bonus_set(Level);
        }

        // Increment the level
        Level += 1;
        if (on_prize_line_complete_event != null)
        {
            // The event is raised after Level is updated, so listeners see the new level.
            on_prize_line_complete_event.Invoke(this, acquisition_type);
        }

        // Check for additional level ups
        update_bonus_level(machine, acquisition_type);
    }
}
