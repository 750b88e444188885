// Stand-in for the studio framework's GooglePlayGamesProxy: Play Games sign-in and sign-out (no saved games in the cloud here).
using System;
using GooglePlayGames;
using UnityEngine;

public class GooglePlayGamesProxy
{
	private const string AUTO_AUTHENTICATION_KEY = "CoreTech.GooglePlayGamesProxy.AutomaticAuthentication";

	private static GooglePlayGamesProxy s_instance;

	public static event Action<string> on_log_event;
	public static event Action on_sign_out_event;
	public static event Action<bool> on_social_authenticated_event;

	public static GooglePlayGamesProxy Instance { get { return s_instance ?? (s_instance = new GooglePlayGamesProxy()); } }

	/// Whether on_setup signs in by itself; a sign-out turns it off, a sign-in on.
	public bool AutomaticAuthentication
	{
		get { return PlayerPrefs.GetInt(AUTO_AUTHENTICATION_KEY, 1) != 0; }
		set { PlayerPrefs.SetInt(AUTO_AUTHENTICATION_KEY, value ? 1 : 0); }
	}

	public bool BroadcastLogEvents { get; set; }

	public bool IsAuthenticated { get { return PlayGamesPlatform.Instance.authenticated; } }

	/// No saved game is loaded or sent, so these stay at rest.
	public bool IsPendingInitialLoad { get { return false; } }
	public bool IsLoadingFile { get { return false; } }
	public bool IsTransactionPending { get { return false; } }
	public long DataLoadedLength { get { return 0; } }
	public long DataSentLength { get { return 0; } }

	public void on_setup()
	{
		PlayGamesPlatform.Activate();
		if (AutomaticAuthentication && !IsAuthenticated)
		{
			sign_in();
		}
	}

	public void sign_in()
	{
		PlayGamesPlatform.Activate().Authenticate(success =>
		{
			AutomaticAuthentication = success;
			log("Signed in: " + success);
			if (on_social_authenticated_event != null) on_social_authenticated_event(success);
		});
	}

	public void sign_out()
	{
		PlayGamesPlatform.Instance.SignOut();
		AutomaticAuthentication = false;
		log("Signed out");
		if (on_sign_out_event != null) on_sign_out_event();
	}

	public void show_select_saved_game_ui()
	{
		log("No saved games to select");
	}

	private void log(string message)
	{
		Debug.Log("GooglePlayGamesProxy: " + message);
		if (BroadcastLogEvents && on_log_event != null) on_log_event(message);
	}
}
