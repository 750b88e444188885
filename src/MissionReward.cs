/*
 * The result of a played mission or endless run, handed to the score scene through
 * LevelController.transmitObject.
 */
public class MissionReward
{
	public enum Rank { C, B, A, S }

	public bool isSuccess;
	public int time;
	public int kills;
	public int headshots;
	public int headshotCash;
	public int exp;
	public int lostHP;
	public int wave;
	public Resource resource;
	public Resource endlessResource;
}
