/*
 * Asks the player to rate the game at a few fixed player levels, and stops asking for good once
 * they click through to the store.
 */
using System;
using System.Collections.Generic;

public class PopupRateUs : PopupBase
{
	const string SUPPRESS_SAVE_KEY = "PopupRateUs::Suppress";
	public static event Action on_rate_us_clicked_event;
	public static bool Pending { get; set; }
	/// <summary>
	/// The prompt qualifies only when the player's level is exactly one of these values.
	/// </summary>
	static readonly List<int> PLAYER_LEVELS = new List<int>()
	{
		6,
		10,
		14,
		18,
	};

	public void on_rate_us_click()
	{
		dismiss();
		// The persisted suppress flag makes show_if_pending return false from then on.
		SaveSystem.set_bool(SUPPRESS_SAVE_KEY, true);

		if (on_rate_us_clicked_event != null)
			on_rate_us_clicked_event();

		MonoBehaviourSingleton<UIManager>.Instance.open_url(MonoBehaviourSingleton<SocialManager>.Instance.MarketURL);
	}

	public static bool show_if_pending()
	{
		// Pending is left set when any check fails, so a later call can still show the popup.
		if (!Pending || MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() ||
			MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active())
			return false;

		// Also requires that the player has run out of grabs at least once and that the device is
		// online.
		if (Statistics.TotalGrabsDepletedCount == 0 || SaveSystem.get_bool(SUPPRESS_SAVE_KEY) ||
			!NetworkStateManager.isConnected || !PLAYER_LEVELS.Contains(MonoBehaviourSingleton<Player>.Instance.Level))
			return false;

		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupRateUs>().show();
		Pending = false;
		return true;
	}
}
