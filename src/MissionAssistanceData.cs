// How a mission helps a player who is stuck: after GrabThreshold grabs without progress,
// the objective's loot is spawned, at most SpawnMax times.
public class MissionAssistanceData
{
	public int GrabThreshold { get; set; }
	public int SpawnMax { get; set; }
}
