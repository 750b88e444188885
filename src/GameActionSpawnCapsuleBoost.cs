/*
 * Spawns one boost capsule for the current machine: the first current capsule with nonzero
 * Utility, the current machine type and the configured boost type. Nothing happens when there is
 * no current machine or no match.
 */
using System;
using UnityEngine;

[Serializable]
public class GameActionSpawnCapsuleBoost : GameActionBase, IMissionSource
{
    [SerializeField] private BoostType          m_boost_type = BoostType.Invalid;
    
    /// <summary>
    /// Set to MissionAction only through the IMissionSource call; activate passes it on to the
    /// spawn.
    /// </summary>
    private SpawnSource m_spawn_source = SpawnSource.Normal;

    void IMissionSource.apply_mission_source_type()
    {
        // maintain the MissionAction spawn SpawnSource if this spawn was a mission action reward
        m_spawn_source = SpawnSource.MissionAction;
    }

    public override void activate()
    {
        if (MachineManager.CurrentMachine != null)
        {

            foreach (LootCapsuleBoost cur_capsule in MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules<LootCapsuleBoost>())
            {
                if(cur_capsule.Utility != 0 && cur_capsule.MachineType == MachineManager.CurrentMachineType && cur_capsule.AcquisitionBoostType == m_boost_type)
                {
                    // mark_to_save is true only for mission-action spawns, and the break limits
                    // each activation to one capsule.
                    MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(cur_capsule, m_spawn_source, mark_to_save: m_spawn_source == SpawnSource.MissionAction);
                    break;
                }    
            }
        }
    }
}
