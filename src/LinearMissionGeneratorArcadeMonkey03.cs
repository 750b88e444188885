/*
 * Linear mission generator that also spawns the ArcadeMonkey03 prize once, while its mission is
 * assigned but unfinished. A saved Spawned flag persists across loads. on_load marks the prize as
 * handled, waits for this generator's mission to start, or begins listening for resource changes.
 * The first resource change that finds the prize spawns it, sets the flag and stops listening.
 */
using System;
using System.Linq;
using UnityEngine;

public class LinearMissionGeneratorArcadeMonkey03 : LinearMissionGenerator
{
    private const string SPAWNED_SAVE_KEY = "LinearMissionGeneratorMonkey03::Spawned" ;

    public static bool Spawned
    {
        get { return SaveSystem.get_bool(SPAWNED_SAVE_KEY, false); }
        private set { SaveSystem.set_bool(SPAWNED_SAVE_KEY, value); }
    }

    public override void on_load()
    {
        base.on_load();

        // First see if we already spawned.
        if (NumMissionsCompleted != 0 || Spawned)
        {
            // A completed mission also counts as spawned, so later loads skip listening.
            Spawned = true;
        }
        else
        {
            // Finds the slot holding a mission from this generator; the result is null when none
            // is assigned.
            MissionSlot slot = MonoBehaviourSingleton<MissionManager>.Instance.Slots.FirstOrDefault(x => x.Mission != null && x.Mission.UniqueGeneratorID == UniqueGeneratorID);
            // If a mission has not been assigned yet, then we must wait.
            if (slot == null || slot.Mission == null)
            {
                // Removing before adding keeps a single subscription even if on_load runs more
                // than once.
                Mission.on_new_mission_started_event -= on_new_mission_started_listener;
                Mission.on_new_mission_started_event += on_new_mission_started_listener;
            }
            // We need to listen for coin plays to spawn the Monkey 3.
            else if (slot.Mission.Objective.Progress < 1f)
            {
                // Listens only while objective progress is below 1; if the objective is already
                // finished, no listener is added.
                PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
                PlayerResource.on_resource_changed_event += on_resource_changed_listener;
            }
        }
    }

    private void on_new_mission_started_listener(Mission mission)
    {
        // Our mission has not started but been assigned.
        if (mission.UniqueGeneratorID == UniqueGeneratorID)
        {
            PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
            PlayerResource.on_resource_changed_event += on_resource_changed_listener;
            Mission.on_new_mission_started_event -= on_new_mission_started_listener;
        }
    }

    /// <summary>
    /// Reacts to any resource change, whatever its type or delta. If the prize lookup returns null,
    /// the listener stays subscribed and tries again on the next change.
    /// </summary>
    private void on_resource_changed_listener(PlayerResourceType type, int amount, int delta, PlayerResourceSource source)
    {
        LootPrize monkey_03 = MonoBehaviourSingleton<PrizeManager>.Instance.get_prize("ArcadeMonkey03");
        if (monkey_03 != null)
        {
            MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(monkey_03, SpawnSource.MissionAction, true);
            Spawned = true;     // Don't spawn the monkey more than once.
            PlayerResource.on_resource_changed_event -= on_resource_changed_listener;
        }
    }
}
