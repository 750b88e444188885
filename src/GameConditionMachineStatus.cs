/*
 * Tests one chosen status of a machine: locked, unlocked, every prize line maxed, or some prize
 * line not maxed. A machine the manager cannot find makes every status false.
 */
using UnityEngine;

public class GameConditionMachineStatus : GameConditionBase
{
    private enum MachineStatus
    {
        Locked = 0,
        Unlocked,
        Complete,
        Incomplete,
    }

    [SerializeField] private MachineStatus  m_status        = MachineStatus.Locked;
    [SerializeField] private MachineType    m_machine_type  = MachineType.Invalid;

    public override bool evaluate()
    {
        Machine machine = MonoBehaviourSingleton<MachineManager>.Instance.get_machine(m_machine_type);
        if (machine != null)
        {
            switch (m_status)
            {
                // machine is locked and the user hasn't unlocked it
                case MachineStatus.Locked:
                    {
                        // Locked and Unlocked read the same flag and are exact opposites.
                        return !machine.Unlocked;
                    }

                // the machine is unlocked
                case MachineStatus.Unlocked:
                    {
                        return machine.Unlocked;
                    }

                // the user has maxed out all prize lines in the machine
                case MachineStatus.Complete:
                    {
                        // With no prize lines this loop is skipped and Complete answers true.
                        foreach(PrizeLine line in MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(m_machine_type))
                        {
                            if (!line.IsMaxed)
                            {
                                return false;
                            }
                        }

                        return true;
                    }

                // the user has at least one prize line that is not maxed out
                case MachineStatus.Incomplete:
                    {
                        // With no prize lines Incomplete answers false, so Complete and Incomplete
                        // are opposites for any machine that is found.
                        foreach (PrizeLine line in MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(m_machine_type))
                        {
                            if (!line.IsMaxed)
                            {
                                return true;
                            }
                        }

                        return false;
                    }
            }
        }

        // Reached only when the machine lookup returns null, since every named status returns
        // inside the switch.
        return false;
    }
}
