using UnityEngine;
using Xunit;

// The claw game's ads, from the start as the program joins them: the ad SDKs' stand-ins show and finish what they are asked to.
public class ClawAdJobTests : GameTest
{
	public override void Dispose()
	{
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		base.Dispose();
	}

	static int amount(PlayerResourceType type) { return PlayerResourceManager.Instance.get_amount(type); }

	// In a machine, the bottom HUD's free-gems button opens PopupWatchVideos, whose watch button asks for a video.
	static void watch_video()
	{
		UICamera.Tap(System.Linq.Enumerable.First(Object.FindObjectsOfType<WidgetMachine>(), w => w.Machine.MachineType == MachineType.Arcade).TransformPlay.gameObject);
		Engine.run(120);
		PopupManager.Instance.dismiss_all();
		Engine.run(30);
		watch_another_video();
	}

	static void watch_another_video()
	{
		tap(UIManager.HUDBottom, "m_button_currency_premium");
		Assert.True(PopupManager.Instance.is_active<PopupWatchVideos>());
		tap(PopupManager.Instance.get<PopupWatchVideos>(), "m_display_button", 0);
	}

	[Fact]
	public void the_free_gold_video_and_a_watched_video_grant_their_rewards()
	{
		Saves.returning_player();
		start_claw_game();
		int coins = amount(PlayerResourceType.CurrencyLimited), gems = amount(PlayerResourceType.CurrencyPremium);

		UICamera.Tap(Object.FindObjectOfType<HUDTop>().btn_free_gold);
		Engine.run(150);
		Assert.Equal(coins + 100, amount(PlayerResourceType.CurrencyLimited));
		Assert.Equal(gems + 30, amount(PlayerResourceType.CurrencyPremium));

		// The video plays through the ad system to the provider its profile names; the popup's points bar fills without error, and its sparkles stop.
		System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
		Application.LogCallback log = (message, trace, type) => { if (type == LogType.Exception) errors.Add(message); };
		Application.logMessageReceived += log;
		watch_video();
		Engine.run(300);
		Application.logMessageReceived -= log;
		Assert.Equal(gems + 30 + ABVariables.VIDEO_CURRENCY_PREMIUM_REWARD_AMOUNT.Value, amount(PlayerResourceType.CurrencyPremium));
		Assert.Empty(errors);
		Assert.False(((ParticleSystem)typeof(PopupWatchVideos).GetField("m_particle_system_slider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(PopupManager.Instance.get<PopupWatchVideos>())).isPlaying);

		// The popup, back with its progress, closes by the back key; a second video pays again.
		Input.press_key(KeyCode.Escape);
		Engine.run(30);
		Assert.False(PopupManager.Instance.is_active<PopupWatchVideos>());
		watch_another_video();
		Engine.run(300);
		Assert.Equal(gems + 30 + 2 * ABVariables.VIDEO_CURRENCY_PREMIUM_REWARD_AMOUNT.Value, amount(PlayerResourceType.CurrencyPremium));
	}

	[Fact]
	public void without_a_connection_no_video_is_ready_and_the_player_is_told()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		Saves.returning_player();
		start_claw_game();
		int gems = amount(PlayerResourceType.CurrencyPremium);

		bool told = false;
		PopupBase.on_popup_show_event += popup => told |= popup is PopupVideoNotReady;
		watch_video();
		Engine.run(120);
		Assert.True(told);
		Assert.Equal(gems, amount(PlayerResourceType.CurrencyPremium));
	}

	[Fact]
	public void an_interstitial_goes_through_the_profile_and_its_limiter_holds_back_the_next()
	{
		Saves.returning_player();
		start_claw_game();
		AdManager ads = AdManager.Instance;

		ads.request_interstitial(InterstitialPlacement.Debug);
		Engine.run(1);
		Assert.Equal("Displayed", ads.LastStatus);
		Engine.run(2);
		Assert.Equal("Dismissed", ads.LastStatus);

		// Past the ad system's busy time, but within the placement's one-a-minute limit.
		Engine.run(150);
		ads.request_interstitial(InterstitialPlacement.Debug);
		Assert.Equal("Failed", ads.LastStatus);
	}
}
