/*
 * Keeps saved values in three in-memory maps of ints, floats and strings, read from and written to
 * a save file through SaveStateExporter. Every accessor calls ensure_loaded first, so the first
 * access of any kind loads the default file once. Bools and enums live in the int map and dates in
 * the string map. Vectors and rotations are stored as one float per component, under keys built by
 * get_composite_key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class SaveSystem
{
	private const string DEFAULT_SAVE_FILE = "GrabToy";

	public static event Action on_load_game_state_started_event;
	public static event Action<bool> on_load_game_state_finished_event;

	private static Dictionary<string, int> s_ints = new Dictionary<string, int>();
	private static Dictionary<string, float> s_floats = new Dictionary<string, float>();
	private static Dictionary<string, string> s_strings = new Dictionary<string, string>();
	private static bool s_loaded = false;

	private static void ensure_loaded()
	{
		if (!s_loaded) {
			load_game_state(DEFAULT_SAVE_FILE);
		}
	}

	public static void load_game_state(string file)
	{
		// Set before the started event fires, so a listener that reads a value does not reenter
		// ensure_loaded and start a second load.
		s_loaded = true;

		if (on_load_game_state_started_event != null) {
			on_load_game_state_started_event();
		}

		// Cleared before reading, so a key absent from the file reads as its default rather than
		// keeping a stale value.
		s_ints.Clear();
		s_floats.Clear();
		s_strings.Clear();

		bool success = SaveStateExporter.load_game_state_from_file(file, s_ints, s_floats, s_strings);

		if (on_load_game_state_finished_event != null) {
			on_load_game_state_finished_event(success);
		}
	}

	public static void save_game_state(string file)
	{
		// Loads the default file first if nothing is loaded, so an early save writes its contents
		// rather than empty maps.
		ensure_loaded();
		SaveStateExporter.save_game_state_to_file(file, s_ints, s_floats, s_strings);
	}

	public static void delete_all(string file)
	{
		// Marked loaded so the next access does not refill the wiped maps from disk.
		s_loaded = true;
		s_ints.Clear();
		s_floats.Clear();
		s_strings.Clear();
		SaveStateExporter.delete_save_files(file);
	}

	/// <summary>
	/// Example: ("door", Position) gives "door::Position". Transform yields the same key as
	/// Position.
	/// </summary>
	private static string get_composite_key(string key, SaveKeyType type)
	{
		switch (type) {
			case SaveKeyType.Position:
				return key + "::Position";
			case SaveKeyType.Rotation:
				return key + "::Rotation";
			case SaveKeyType.Scale:
				return key + "::Scale";
			case SaveKeyType.Transform:
				return get_composite_key(key, SaveKeyType.Position);
			case SaveKeyType.Vector3:
				return key + ".x";
			default:
				return key;
		}
	}

	public static bool has_key(string key)
	{
		return has_key(key, SaveKeyType.Other);
	}

	public static bool has_key(string key, SaveKeyType type)
	{
		ensure_loaded();
		string composite = get_composite_key(key, type);

		// Components are stored separately, so presence is tested on the .x entry: has_key("door",
		// Position) looks for "door::Position.x". A Vector3 key already ends in .x.
		if (type == SaveKeyType.Position || type == SaveKeyType.Rotation || type == SaveKeyType.Scale || type == SaveKeyType.Transform) {
			composite += ".x";
		}

		return s_ints.ContainsKey(composite) || s_floats.ContainsKey(composite) || s_strings.ContainsKey(composite);
	}

	public static void delete_key(string key)
	{
		delete_key(key, SaveKeyType.Other);
	}

	public static void delete_key(string key, SaveKeyType type)
	{
		ensure_loaded();
		string composite = get_composite_key(key, type);

		// Removes the bare key and each component entry from all three maps. Entries that are
		// missing are ignored.
		foreach (string suffix in new string[] { "", ".x", ".y", ".z", ".w" }) {
			s_ints.Remove(composite + suffix);
			s_floats.Remove(composite + suffix);
			s_strings.Remove(composite + suffix);
		}
	}

	public static int get_int(string key, int default_value = 0)
	{
		ensure_loaded();
		int value;
		return s_ints.TryGetValue(key, out value) ? value : default_value;
	}

	public static void set_int(string key, int value)
	{
		ensure_loaded();
		s_ints[key] = value;
	}

	public static float get_float(string key, float default_value = 0f)
	{
		ensure_loaded();
		float value;
		return s_floats.TryGetValue(key, out value) ? value : default_value;
	}

	public static void set_float(string key, float value)
	{
		ensure_loaded();
		s_floats[key] = value;
	}

	public static bool get_bool(string key, bool default_value = false)
	{
		// Any nonzero stored int reads as true.
		return get_int(key, default_value ? 1 : 0) != 0;
	}

	public static void set_bool(string key, bool value)
	{
		set_int(key, value ? 1 : 0);
	}

	public static string get_string(string key, string default_value = "")
	{
		ensure_loaded();
		string value;
		return s_strings.TryGetValue(key, out value) ? value : default_value;
	}

	public static void set_string(string key, string value)
	{
		ensure_loaded();
		// Null is stored as an empty string, so a key that was set never reads back as null.
		s_strings[key] = value ?? string.Empty;
	}

	public static DateTime get_date(string key, DateTime default_value)
	{
		long ticks;
		string value = get_string(key, null);
		// A missing key, or text that does not parse as a long, gives default_value.
		return value != null && long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) ? new DateTime(ticks) : default_value;
	}

	public static void set_date(string key, DateTime value)
	{
		set_string(key, value.Ticks.ToString(CultureInfo.InvariantCulture));
	}

	public static T get_enum<T>(string key, T default_value = default(T)) where T : struct
	{
		// has_key searches all three maps, so a missing key keeps default_value even when that is
		// not the enum's zero.
		return has_key(key) ? (T)Enum.ToObject(typeof(T), get_int(key)) : default_value;
	}

	public static void set_enum<T>(string key, T value) where T : struct
	{
		set_int(key, Convert.ToInt32(value));
	}

	public static Vector3 get_vector3(string key)
	{
		return new Vector3(get_float(key + ".x"), get_float(key + ".y"), get_float(key + ".z"));
	}

	public static void set_vector3(string key, Vector3 value)
	{
		set_float(key + ".x", value.x);
		set_float(key + ".y", value.y);
		set_float(key + ".z", value.z);
	}

	public static Vector3 get_position(string key)
	{
		return get_vector3(get_composite_key(key, SaveKeyType.Position));
	}

	public static void set_position(string key, Vector3 value)
	{
		set_vector3(get_composite_key(key, SaveKeyType.Position), value);
	}

	public static Quaternion get_rotation(string key)
	{
		string composite = get_composite_key(key, SaveKeyType.Rotation);
		// w defaults to 1, so a rotation never saved reads as (0,0,0,1), the identity, rather than
		// an all-zero quaternion.
		return new Quaternion(get_float(composite + ".x"), get_float(composite + ".y"), get_float(composite + ".z"), get_float(composite + ".w", 1f));
	}

	public static void set_rotation(string key, Quaternion value)
	{
		string composite = get_composite_key(key, SaveKeyType.Rotation);
		set_float(composite + ".x", value.x);
		set_float(composite + ".y", value.y);
		set_float(composite + ".z", value.z);
		set_float(composite + ".w", value.w);
	}
}
