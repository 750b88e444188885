/// <summary>
/// Where a spawn came from, such as normal play, claw bonuses, prize line procs, missions or
/// tutorial.
/// </summary>
public enum SpawnSource : int
{
    Normal = 0,
    ClawBonus,
    PrizeLineProc,
    MissionAction,
    MissionAssistance,
    Tutorial
}
