/*
 * The online-reward countdown: started with a length in seconds, its end time is kept in
 * PlayerPrefs so it runs on across scenes and launches. It counts as ended when never started.
 */
using System;
using UnityEngine;

public static class CountdownTimer
{
	private const string EndTimeKey = "CountdownTimerEnd";

	public static void StartCountdown(int seconds)
	{
		PlayerPrefs.SetString(EndTimeKey, DateTime.Now.AddSeconds(seconds).Ticks.ToString());
	}

	public static bool IsEnd()
	{
		return RestSeconds() <= 0;
	}

	public static long RestSeconds()
	{
		long end;
		if (!long.TryParse(PlayerPrefs.GetString(EndTimeKey, "0"), out end))
		{
			return 0;
		}
		return Math.Max(0, (end - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond);
	}
}
