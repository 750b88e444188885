/*
 * The zombie kinds and their prefab names under Resources/Zombies/ (each prefab is named after
 * the AI component it carries), and the four tiers the endless sniper waves draw from, weakest
 * first.
 */
public static class Const
{
	public enum ZombieType { Normal, Run, Female, Crawl, Dog, Fly, Remote, Boss }

	public const string NORMAL = "FSMZombieAI";
	public const string RUN = "FSMRunAI";
	public const string FEMALE = "FSMFemaleZombieAI";
	public const string CRAWL = "FSMCrawlZombieAI";
	public const string DOG = "FSMDogAI";
	public const string FLY = "FSMFlyZombieAI";
	public const string REMOTE = "FSMRemoteZombieAI";
	public const string BOSS = "FSMBossAI";

	public static readonly string[] t1 = { NORMAL, FEMALE };
	public static readonly string[] t2 = { RUN, CRAWL };
	public static readonly string[] t3 = { DOG, FLY, REMOTE };
	public static readonly string[] t4 = { BOSS };

	/// <summary>
	/// The prefab name for a ZombieType name; an unknown name is taken as a prefab name itself.
	/// </summary>
	public static string GetZombieName(string type)
	{
		switch (type)
		{
			case "Normal": return NORMAL;
			case "Run": return RUN;
			case "Female": return FEMALE;
			case "Crawl": return CRAWL;
			case "Dog": return DOG;
			case "Fly": return FLY;
			case "Remote": return REMOTE;
			case "Boss": return BOSS;
		}
		return type;
	}

	/// <summary>
	/// Crawling zombies take no part in the endless sniper waves: each one in the list is replaced
	/// by a walking one.
	/// </summary>
	public static void ChangeCrawlZombies(string[] zombies)
	{
		for (int i = 0; i < zombies.Length; i++)
		{
			if (zombies[i] == CRAWL)
			{
				zombies[i] = NORMAL;
			}
		}
	}
}
