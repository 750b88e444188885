/*
 * Small contracts shared across gameplay: apply hooks for mission and mystery reward sources,
 * accessors tying an objective to a machine or prize line, a utility score, the settable state of
 * a zombie environment, story scoring, and an item slot callback.
 */
using UnityEngine;

public interface IMissionSource
{
    // Apply the mission source type.
    void apply_mission_source_type();
}

public interface IMysteryRewardSource
{
    // Apply the mystery reward source type.
    void apply_mystery_reward_source_type();
}

public interface IObjectiveSpecificMachine
{
    MachineType MachineType { get; }
}

public interface IObjectiveSpecificPrizeLine
{
    PrizeLineType PrizeLineType { get; }
}

public interface IUtilityObject
{
    float Utility { get; }
}

public interface IZombieEnvironment
{
    /// <summary>
    /// Both handles are settable Action delegates, so callers can assign or replace what runs on
    /// target and speed updates.
    /// </summary>
    System.Action updateZombieTargetHandle { get; set; }
    System.Action updatezombieMotionSpeedHandle { get; set; }
    Vector3 position { get; set; } // position of self
    float zombieMotionSpeed { get; set; }
    string enemyTag { get; set; }
    ZombieAttractTarget zombieAttractTarget { get; set; }
    float headLargenRate { get; set; }
    bool canGetBurnSound();
    bool canAtmSound();
}
public interface IStoryController
{
    void addHeadShot(int gold);
    float goldRate();
    GameObject currentStoryGameObject { get; }
    bool isOver { get; }
}

public interface IUIItemSlotCallback
{
    SFSM_Sniper_Zombie.StoryEnemyType enemyType { get; set; }
    bool isEndlessSniper { get; set; }
    void OnUserItem(WeaponConfiguration.ShopItem item);
}
