// Stand-in for the studio framework's NetworkTime: the login date, taken when the device first connects, projected forward.
using System;
using UnityEngine;

public static class NetworkTime
{
	private static DateTime s_login_date;
	private static float s_login_realtime;

	private static Action<DateTime> s_login_date_set;

	/// Raised when the login date is set; a listener added once it is known is told it on the next frame.
	public static event Action<DateTime> OnLoginDateSetEvent
	{
		add { s_login_date_set += value; if (s_login_date != default(DateTime)) SdkCallbacks.post(() => value(s_login_date)); }
		remove { s_login_date_set -= value; }
	}

	public static bool IsLoginDateSet { get { NetworkStateManager.ensure(); return s_login_date != default(DateTime); } }

	/// The login date (UTC) plus the time run since; the device's UTC clock while no login date is set.
	public static DateTime ProjectedDate
	{
		get
		{
			if (!IsLoginDateSet) return DateTime.UtcNow;
			return s_login_date.AddSeconds(Time.realtimeSinceStartup - s_login_realtime);
		}
	}

	internal static void reset()
	{
		s_login_date = default(DateTime);
	}

	/// With no time server, the login date is the device's UTC clock when the connection is found.
	internal static void on_connected()
	{
		if (s_login_date != default(DateTime)) return;
		s_login_date = DateTime.UtcNow;
		s_login_realtime = Time.realtimeSinceStartup;
		if (s_login_date_set != null) s_login_date_set(s_login_date);
	}
}
