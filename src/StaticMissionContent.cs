/*
 * The story missions, read from the "snip_zombie_mission" resource. Index 0 and 1 are the
 * tutorial missions; the lobby map shows the next ones the player has not completed.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class StaticMissionContent
{
	// Not serialized by the engine: a zombie's mission stays null outside the story missions.
	public class Mission
	{
		// "killAll", "protect", "timeLimit" or "boss": picks the map button.
		[XmlAttribute] public string type = "killAll";
		// The scene the mission plays in.
		[XmlAttribute] public string scen = string.Empty;
		// Multipliers on the zombies' hit points and attack.
		[XmlAttribute] public float hp_rate = 1f;
		[XmlAttribute] public float attack_Rate = 1f;
	}

	public Mission[] missions = new Mission[0];
}
