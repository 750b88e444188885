// Stand-in for the studio framework's SessionManager: counts sessions and relays the application's pause, resume and quit.
using System;
using UnityEngine;

public class SessionManager : MonoBehaviour
{
	private const string NUM_SESSIONS_KEY = "CoreTech.SessionManager.NumSessions";
	/// A pause longer than this starts a new session on return.
	private const float NEW_SESSION_PAUSE_SECONDS = 30f * 60f;

	private static SessionManager s_instance;
	private static Action<bool> s_pause;
	private static Action<bool> s_resume;
	private static Action s_quit;

	private float m_pause_time;

	/// Raised when the application goes to the background; the argument (whether the return starts a new session) is not known yet and is false.
	public static event Action<bool> OnApplicationPauseEvent { add { ensure(); s_pause += value; } remove { s_pause -= value; } }

	/// Raised when the application comes back; the argument tells whether this starts a new session.
	public static event Action<bool> OnApplicationResumeEvent { add { ensure(); s_resume += value; } remove { s_resume -= value; } }

	public static event Action OnApplicationQuitEvent { add { ensure(); s_quit += value; } remove { s_quit -= value; } }

	public static int get_num_sessions_played()
	{
		ensure();
		return PlayerPrefs.GetInt(NUM_SESSIONS_KEY, 0);
	}

	private static void ensure()
	{
		SdkCallbacks.ensure(ref s_instance, "SessionManager");
	}

	private static void count_session()
	{
		PlayerPrefs.SetInt(NUM_SESSIONS_KEY, PlayerPrefs.GetInt(NUM_SESSIONS_KEY, 0) + 1);
	}

	private void Awake()
	{
		count_session();
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			m_pause_time = Time.realtimeSinceStartup;
			if (s_pause != null) s_pause(false);
			return;
		}
		bool new_session = Time.realtimeSinceStartup - m_pause_time >= NEW_SESSION_PAUSE_SECONDS;
		if (new_session) count_session();
		if (s_resume != null) s_resume(new_session);
	}

	private void OnApplicationQuit()
	{
		if (s_quit != null) s_quit();
	}
}
