/*
 * Spawns the loot with the configured id only when a machine is current and the loot belongs to
 * the current machine type; an id that finds no loot spawns nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class GameActionSpawnLoot : GameActionBase, IMissionSource
{
    [SerializeField] private string                     m_loot_id;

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
            LootBase loot = GameHelperPC2.get_loot(m_loot_id);
            if (loot != null && MachineManager.CurrentMachineType == loot.MachineType)
            {
                // As in the capsule actions, only mission-action spawns are marked to save.
                MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(loot, m_spawn_source, mark_to_save: m_spawn_source == SpawnSource.MissionAction);
            }
        }
    }
}
