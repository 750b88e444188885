/*
 * Spawns the first current resource capsule with nonzero Utility, the current machine type and a
 * reward generator of the configured resource type. With no current machine or no match, nothing
 * is spawned.
 */
using System;
using UnityEngine;

[Serializable]
public class GameActionSpawnCapsuleResource : GameActionBase, IMissionSource
{
    [SerializeField] private PlayerResourceType         m_resource_type             = PlayerResourceType.Invalid;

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

            // The break stops after the first match, so at most one capsule spawns per activation.
            foreach (LootCapsuleResource cur_capsule in MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules<LootCapsuleResource>())
            {
                if (cur_capsule.Utility != 0 && cur_capsule.MachineType == MachineManager.CurrentMachineType && cur_capsule.RewardGenerator.Type == m_resource_type)
                {
                    // Only spawns flagged through IMissionSource are marked to save.
                    MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(cur_capsule, m_spawn_source, mark_to_save: m_spawn_source == SpawnSource.MissionAction);
                    break;
                }
            }
        }
    }
}
