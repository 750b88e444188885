// Stand-in for the studio framework's CoreTech.TimerManager: named timers that run on network time and survive restarts.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace CoreTech
{
	public static class TimerManager
	{
		private const string SAVE_KEY = "CoreTech.TimerManager.Timers";

		private static Dictionary<string, DateTime> s_end_dates;

		/// Loads the saved timers ("name=end ticks" lines).
		public static void init()
		{
			s_end_dates = new Dictionary<string, DateTime>();
			foreach (string line in PlayerPrefs.GetString(SAVE_KEY, string.Empty).Split('\n'))
			{
				int split = line.LastIndexOf('=');
				long ticks;
				if (split > 0 && long.TryParse(line.Substring(split + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
				{
					s_end_dates[line.Substring(0, split)] = new DateTime(ticks, DateTimeKind.Utc);
				}
			}
		}

		/// Starts a timer that ends the given span after the current network time.
		public static void add_network_timer(string key, TimeSpan duration)
		{
			timers()[key] = NetworkTime.ProjectedDate + duration;
			save();
		}

		public static void clear_timer(string key)
		{
			if (timers().Remove(key)) save();
		}

		/// Time left (negative once ended); zero when no such timer runs.
		public static TimeSpan get_time_remaining(string key)
		{
			DateTime end;
			return timers().TryGetValue(key, out end) ? end - NetworkTime.ProjectedDate : TimeSpan.Zero;
		}

		private static Dictionary<string, DateTime> timers()
		{
			if (s_end_dates == null) init();
			return s_end_dates;
		}

		private static void save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, DateTime> pair in s_end_dates)
			{
				lines.Add(pair.Key + "=" + pair.Value.Ticks.ToString(CultureInfo.InvariantCulture));
			}
			PlayerPrefs.SetString(SAVE_KEY, string.Join("\n", lines));
		}
	}
}
