// The zombie-sniper mode's scenes.
using UnityEngine;

public static class ZombieScenes
{
	public static void register()
	{
	}
}
