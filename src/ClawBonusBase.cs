/*
 * Base class for claw bonuses that may trigger when try_proc runs. The chance is read from a
 * per-level table indexed by the claw's points in this bonus type. On success the subclass effect
 * runs, a sound plays and on_claw_proc_event notifies listeners.
 */
using UnityEngine;
using System;
using System.Linq;

public abstract class ClawBonusBase : MonoBehaviour, IUtilityObject
{
	[SerializeField] private float m_utility;
	[SerializeField] public float[] m_proc_chance;

    // EVENTS

    public static event Action<ClawBonusBase> on_claw_proc_event;

    // PROPERTIES

    public int Level
    {
        get { return ClawInventory.Current.get_attribute(ClawBonusType).Points; }
    }

    private float ProcChanceValue
    {
        // Level is clamped into the table, so for example level 7 with 5 entries reads index 4,
        // the last entry.
        get { return m_proc_chance[Mathf.Clamp(Level, 0, m_proc_chance.Length - 1)]; }
    }

	public float Utility
	{
		get { return m_utility; }
	}

	public abstract ClawBonusType ClawBonusType { get; }

    // MONOBEHAVIOUR METHODS

    protected virtual void Awake()
    {
    }

    // PUBLIC METHODS

    public void try_proc(bool force_proc = false)
    {
        // force_proc skips both the attribute check and the chance roll.
        if(!force_proc)
        {
            ClawAttribute attribute = ClawInventory.Current.Attributes.FirstOrDefault(x => x.ClawBonusType == ClawBonusType);
            // No proc occurs when the claw has no attribute of this type or its point limit is 0.
            if(attribute == null || attribute.PointLimit == 0)
            {
                return;
            }

            if(!GameHelper.chance_check(ProcChanceValue))
            {
                return;
            }
        }

        activate_bonus_effect();
        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.ClawBonusProc);

        if(on_claw_proc_event != null)
        {
            on_claw_proc_event(this);
        }
    }

    public abstract void activate_bonus_effect(int? level = null);
}
