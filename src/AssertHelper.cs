/*
 * Static check hooks that take a context object; every method body is empty except
 * assert_unique_key, which only records keys.
 */
using System.Collections.Generic;

using UnityEngine;

public static class AssertHelper
{
	public static void assert_bonus(PrizeLineBonusType bonus_type, MachineType machine_type)
	{
	}

    public static void assert_dictionary<T, U>(T dictionary_key, Dictionary<T, U> dictionary, Object context)
	{
	}

	public static void assert_spawner(string save_key_base, string unique_id, Object context)
	{
	}

	public static void assert_spawner(string save_key_base, WorldObject world_object, Object context)
	{
	}

    public static void assert_unique_array<T>(T[] array, Object context)
	{
	}

    private static List<string> s_unique_keys = new List<string>();

    public static void assert_unique_key(string key, Object context)
	{
        // Appends with no duplicate check; nothing in this class clears the static list, so it
        // grows while the class stays loaded.
        s_unique_keys.Add(key);
	}

    public static void assert_world_object(WorldObject world_object, Object context)
	{
	}
}
