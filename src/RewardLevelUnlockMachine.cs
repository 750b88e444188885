/*
 * Level reward that announces a machine unlock through a static event carrying the machine type.
 */
using System;
using System.Runtime.CompilerServices;

public class RewardLevelUnlockMachine : RewardLevelUnlock
{
    private Machine m_machine;

    public RewardLevelUnlockMachine(Machine machine)
    {
        this.m_machine = machine;
    }

    public static event Action<MachineType> on_machine_unlocked_event;

    /// <summary>
    /// Only raises the event; any state change on the machine is left to subscribers.
    /// </summary>
    public override void activate()
    {
		if (RewardLevelUnlockMachine.on_machine_unlocked_event != null)
        {
            RewardLevelUnlockMachine.on_machine_unlocked_event(this.m_machine.MachineType);
        }
    }

    public Machine Machine
    {
        get
        {
            return this.m_machine;
        }
    }

    public override int UnlockLevel
    {
        get
        {
            return this.m_machine.UnlockLevel;
        }
    }
}
