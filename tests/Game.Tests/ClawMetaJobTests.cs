using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The claw game's meta jobs, from the start as the program joins them.
static class Saves
{
	// A returning player's save: past the tutorials (a new player's game is not saved until the first chain is done).
	public static void returning_player()
	{
		foreach (Type t in typeof(TutorialBase).Assembly.GetTypes())
			if (t.IsSubclassOf(typeof(TutorialBase))) SaveSystem.set_bool(TutorialManager.TUTORIAL_PREFIX_SAVE_KEY + t, true);
		SaveSystem.save_game_state("GrabToy");
	}
}

public class ClawMetaJobTests : GameTest
{
	public override void Dispose()
	{
		DataPortal.stop();
		Environment.SetEnvironmentVariable(DataPortal.URL_SETTING, null);
		base.Dispose();
	}

	// Runs frames (letting background calls answer) until the condition holds.
	static bool run_until(Func<bool> done, int frames = 300)
	{
		for (int i = 0; i < frames && !done(); i++) { Engine.frame(); Thread.Sleep(5); }
		return done();
	}

	[Fact]
	public void game_events_reach_the_data_portal_signed_and_its_signed_answer_is_accepted()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Environment.SetEnvironmentVariable(DataPortal.URL_SETTING, "http://localhost:" + port + "/");
		DataPortal.start();
		lock (DataPortal.Packets) DataPortal.Packets.Clear();
		Singleton<Metrics>.Instance = new Metrics();

		start_claw_game();
		// The lobby's show is tracked; going to the background sends the buffered events.
		Engine.broadcast("OnApplicationPause", true);
		Assert.True(run_until(() => { lock (DataPortal.Packets) return DataPortal.Packets.Any(p => p.Contains("EnterMachineSelectionScreen")); }));

		// The portal's signed answer to a packet is checked and accepted.
		GCMetricsServerCall.StatusCode status = (GCMetricsServerCall.StatusCode)(-1);
		GCMetricsServerCall call = new GCMetricsServerCall(7);
		call.m_call_finished = c => status = ((GCMetricsServerCall)c).Status;
		Assert.True(call.send_data_to_server("{\"header\":{},\"events_block\":[]}", "advertiser"));
		Assert.True(run_until(() => (int)status >= 0));
		Assert.Equal(GCMetricsServerCall.StatusCode.Success, status);
	}
}

public class ClawShopJobTests : GameTest
{
	public override void Dispose()
	{
		GoogleIAB.Store = null;
		base.Dispose();
	}

	// The shop's widget of the product, on the tab that lists it; the top HUD's add-gems button opens the shop.
	static T widget<T>(string tab, ProductBase product) where T : WidgetProductBase
	{
		ScreenShop shop = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>();
		if (!shop.IsShowing) tap(UIManager.HUDTop, "WidgetPlayerResourceCurrencyPremium/ButtonAdd");
		tap(shop, tab);
		return shop.GetComponentsInChildren<T>().First(w => w.Data == product);
	}

	// The shop opens on its main view, which shows none of the tabs' products; the coins tab lists the coin packs, and one
	// bought goes to the billing stand-in, which leaves it unpaid.
	[Fact]
	public void the_shop_opens_on_its_main_view_and_its_coins_tab_lists_the_coin_packs_left_unpaid()
	{
		Saves.returning_player();
		start_claw_game();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		press_back_while(() => popups.is_any_active());
		tap(UIManager.HUDBottom, "m_button_shop");
		ScreenShop shop = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>();
		Assert.True(shop.IsShowing);
		Assert.Empty(shop.GetComponentsInChildren<WidgetProductBase>());
		tap(shop, "ButtonCurrencyLimited");
		WidgetProductIAP[] packs = shop.GetComponentsInChildren<WidgetProductIAP>();
		Assert.Equal(6, packs.Select(w => w.Data).OfType<ProductIAPCurrencyLimited>().Count());
		int coins = PlayerResourceManager.Instance.get_amount(PlayerResourceType.CurrencyLimited);
		tap(packs[0], "m_button_purchase");
		Assert.Equal(coins, PlayerResourceManager.Instance.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.True(popups.is_active<PopupGenericMessage>());
	}

	[Fact]
	public void boosts_are_bought_with_gems_and_a_real_money_pack_is_granted_only_when_paid()
	{
		Saves.returning_player();
		start_claw_game();
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		ProductManager products = MonoBehaviourSingleton<ProductManager>.Instance;

		// In the shop's boosts, a boost for gems: the purchase is confirmed, the gems go and the boost runs; another without
		// the gems is refused.
		press_back_while(() => popups.is_any_active());
		int gems = resources.get_amount(PlayerResourceType.CurrencyPremium);
		foreach (BoostType type in new[] { BoostType.FastRope, BoostType.MagnetClaw })
		{
			ProductStandardBoost boost = products.get_product(type, PlayerResourceType.CurrencyPremium);
			// The confirmation is a timed popup: it is answered within its second.
			tap(widget<WidgetProductBoost>("ButtonBoosts", boost), "m_button_purchase", 5);
			Assert.True(popups.is_active<PopupConfirmation>());
			tap(popups.get<PopupConfirmation>(), "ButtonConfirm");
			Assert.Equal(type == BoostType.FastRope, MonoBehaviourSingleton<BoostManager>.Instance.get_boost(type).IsActive);
			Assert.Equal(type == BoostType.FastRope ? gems - boost.Price.ChangeAmount : 0, resources.get_amount(PlayerResourceType.CurrencyPremium));
			popups.dismiss_all();
			resources.remove_amount(PlayerResourceType.CurrencyPremium, resources.get_amount(PlayerResourceType.CurrencyPremium), PlayerResourceSource.Grab);
		}
		// The back key leaves the shop.
		Input.press_key(KeyCode.Escape);
		Engine.run(30);
		Assert.False(MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenShop>());

		// A gem pack for money: the billing stand-in cancels it; nothing is granted and the player is told.
		ProductIAPCurrencyPremium pack = products.get_product(ProductIAPCurrencyPremium.Variant.One);
		gems = resources.get_amount(PlayerResourceType.CurrencyPremium);
		WidgetProductIAP iap = widget<WidgetProductIAP>("ButtonCurrencyPremium", pack);
		Assert.Single(iap.GetComponentsInChildren<WidgetProductIAP>(true)); // its icon is a plain placeholder
		tap(iap, "m_button_purchase");
		Assert.Equal(gems, resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.True(popups.is_active<PopupGenericMessage>());
		Assert.NotEqual("", popups.get<PopupGenericMessage>().transform.Find("Message").GetComponent<UILabel>().text);

		// Only a test's store takes payment: then the pack's gems come through IAPHelper's success path.
		GoogleIAB.Store = sku => new GooglePurchase { productId = sku, orderId = "test-order", purchaseToken = "test-token" };
		popups.get<PopupGenericMessage>().dismiss();
		Engine.run(30);
		tap(iap, "m_button_purchase");
		Assert.Equal(gems + pack.Amount, resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.True(pack.Amount > 0);
	}
}

public class ClawSettingsJobTests : GameTest
{
	static void key(KeyCode code) { Input.press_key(code); Engine.run(30); }

	[Fact]
	public void settings_toggles_are_saved_its_links_open_and_the_back_key_opens_the_quit_popup_which_saves()
	{
		Saves.returning_player();
		start_claw_game();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		SoundManager sound = MonoBehaviourSingleton<SoundManager>.Instance;

		// The back key closes what the login shows (today's reward).
		for (int i = 0; i < 5 && popups.is_any_active(); i++) key(KeyCode.Escape);
		Assert.False(popups.is_any_active());

		// The lobby's settings button opens the settings; each toggle is tapped, and the privacy link opens its page.
		tap(MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>(), "ButtonSettings");
		PopupSettings settings = popups.get<PopupSettings>();
		Assert.True(popups.is_active<PopupSettings>());
		foreach (string toggle in new[] { "music", "sfx", "notifications", "double_click" }) tap(settings, toggle, 0);
		Assert.True(sound.MuteMusic && sound.MuteSFX && !Main.NotificationsOn && Main.DoubleClickGrab);
		tap(settings, "ButtonPrivacy", 0);
		Assert.Equal("https://www.dalratec.example/privacy", Application.OpenedUrls[Application.OpenedUrls.Count - 1]);

		// The back key closes the settings, then from the lobby opens PopupQuit, which saves; its cancel closes it.
		key(KeyCode.Escape);
		Assert.False(popups.is_active<PopupSettings>());
		key(KeyCode.Escape);
		Assert.True(popups.is_active<PopupQuit>());
		SaveSystem.load_game_state("GrabToy");
		Assert.True(SaveSystem.get_bool("SoundManager::MuteMusic"));
		Assert.True(SaveSystem.get_bool("SoundManager::MuteSFX"));
		Assert.False(SaveSystem.get_bool("Main::Notifications", true));
		Assert.True(SaveSystem.get_bool("Main::DoubleTapGrab"));
		tap(popups.get<PopupQuit>(), "ButtonCancel");
		Assert.False(popups.is_active<PopupQuit>());

		key(KeyCode.Escape);
		tap(popups.get<PopupQuit>(), "ButtonQuit", 0);
		Assert.True(Engine.QuitRequested);
	}
}

public class ClawLoginJobTests : GameTest
{
	[Fact]
	public void a_new_date_gives_the_next_login_reward_once()
	{
		// Yesterday the player checked in and took the first reward.
		DateTime today = GameHelperPC2.convert_to_check_in_date(DateTime.UtcNow);
		SaveSystem.set_date("LoginRewardManager::LastCheckInDate", today.AddDays(-1));
		SaveSystem.set_bool("LoginRewardManager::Slot[0]::IsComplete", true);
		Saves.returning_player();
		start_claw_game();
		LoginRewardManager login = MonoBehaviourSingleton<LoginRewardManager>.Instance;
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;

		Assert.True(login.LoginRewardSlots[1].IsComplete);
		Assert.False(login.LoginRewardSlots[2].IsComplete);
		Assert.Equal(today, login.LastCheckInDate);
		Assert.True(MonoBehaviourSingleton<PopupManager>.Instance.is_active<PopupLoginReward>());

		// The same date again gives nothing more.
		int coins = resources.get_amount(PlayerResourceType.CurrencyLimited);
		login.on_login_listener();
		Assert.False(login.LoginRewardSlots[2].IsComplete);
		Assert.Equal(coins, resources.get_amount(PlayerResourceType.CurrencyLimited));
	}
}

public class ClawFreeCoinsJobTests : GameTest
{
	[Fact]
	public void free_coins_are_collected_when_the_timer_allows_and_refused_before()
	{
		Saves.returning_player();
		start_claw_game();
		press_back_while(() => MonoBehaviourSingleton<PopupManager>.Instance.is_any_active());
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		PlayerResourceCurrencyLimited coins = PlayerResourceCurrencyLimited.Instance;
		WidgetCollect widget = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().WidgetCollect;

		// No timer runs yet: the bonus is ready.
		Assert.True(coins.CanCollect && coins.CollectAmount > 0);
		int before = resources.get_amount(PlayerResourceType.CurrencyLimited);
		tap(widget, "m_display_ready");
		Assert.Equal(before + coins.CollectAmount, resources.get_amount(PlayerResourceType.CurrencyLimited));

		// Now its timer runs its full hour, with no prize-line bonus to shorten it: the collect button is gone and a second
		// collect is refused.
		Assert.InRange(coins.TimeRemaining.TotalMinutes, 59.9, 60.0);
		before = resources.get_amount(PlayerResourceType.CurrencyLimited);
		tap(widget, "m_display_ready");
		Assert.False(coins.collect());
		Assert.Equal(before, resources.get_amount(PlayerResourceType.CurrencyLimited));
	}
}

public class ClawMissionJobTests : GameTest
{
	[Fact]
	public void mission_slots_fill_at_their_level_a_grab_or_a_sale_advances_an_objective_a_skip_costs_gems_and_the_popup_collects()
	{
		Saves.returning_player();
		start_claw_game();
		MissionManager missions = MonoBehaviourSingleton<MissionManager>.Instance;
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		Assert.True(missions.SystemLocked);
		Assert.All(missions.Slots, s => Assert.Null(s.Mission));

		// Reaching the unlock level fills the open slots: the linear generator's mission first, then a repeatable one (its
		// objective is drawn at random: this draw gives the any-prize one).
		UnityEngine.Random.InitState(3);
		while (MonoBehaviourSingleton<Player>.Instance.Level < missions.SystemUnlockLevel)
			resources.add_amount(PlayerResourceType.XP, 100, PlayerResourceSource.Grab);
		Engine.run(10);
		Mission sale = missions.Slots[0].Mission, mission = missions.Slots[1].Mission;
		Assert.Equal("SellPrizes", sale.UniqueGeneratorID);
		Assert.Equal("Repeatable", mission.UniqueGeneratorID);
		Assert.Null(missions.Slots[2].Mission);

		// In the first machine, a prize grabbed advances the repeatable mission's objective, and a prize sold the linear one's.
		UICamera.Tap(UnityEngine.Object.FindObjectsOfType<WidgetMachine>().First(w => w.Machine.MachineType == MachineType.Arcade).TransformPlay.gameObject);
		Engine.run(90);
		// There, a toast shifts in for each mission.
		Assert.Equal(2, UIManager.Toaster.GetComponentsInChildren<ToastMission>().Count(t => t.MissionSlot.Mission != null));
		LootPrize prize = MonoBehaviourSingleton<PrizeManager>.Instance.GetComponentsInChildren<LootPrize>()[0];
		float progress = mission.Objective.Progress;
		prize.on_acquisition(AcquisitionType.ClawGrab);
		Assert.True(mission.Objective.Progress > progress);
		prize.sell_prize(1);
		Assert.Equal(1f, sale.Objective.Progress);

		// In PopupMissions, opened from the HUD's missions indicator, a skip costs its gems and completes the objective; the
		// popup collects the reward and the slot is refilled.
		PopupManager.Instance.get<PopupLevelUp>().dismiss();
		Engine.run(30);
		UICamera.Tap(UIManager.HUDBottom.GetComponentInChildren<WidgetMissionsIndicator>().gameObject);
		Engine.run(60);
		Assert.True(PopupManager.Instance.is_active<PopupMissions>());
		WidgetMission widget = PopupManager.Instance.get<PopupMissions>().GetComponentsInChildren<WidgetMission>().First(w => w.MissionSlot == missions.Slots[1]);
		int gems = resources.get_amount(PlayerResourceType.CurrencyPremium);
		int coins = resources.get_amount(PlayerResourceType.CurrencyLimited);
		int cost = mission.Objective.SkipCost.ChangeAmount;
		Assert.True(cost > 0);
		// Without the gems, the skip is refused.
		resources.remove_amount(PlayerResourceType.CurrencyPremium, gems, PlayerResourceSource.MissionSkip);
		tap(widget, "m_display_skip", 10);
		Assert.True(mission.Objective.Progress < 1f);
		resources.add_amount(PlayerResourceType.CurrencyPremium, gems, PlayerResourceSource.Tutorial);
		tap(widget, "m_display_skip", 10);
		Assert.Equal(1f, mission.Objective.Progress);
		Assert.Equal(gems - cost, resources.get_amount(PlayerResourceType.CurrencyPremium));
		Engine.run(300);
		Assert.True(resources.get_amount(PlayerResourceType.CurrencyLimited) > coins);
		// The linear generator's one mission is done: both slots get repeatable missions, each with its own objective, and
		// the third slot's level fills it too.
		Assert.All(missions.Slots.Take(2), s => Assert.Equal("Repeatable", s.Mission.UniqueGeneratorID));
		Assert.NotEqual(missions.Slots[0].Mission.Objective.UniqueObjectiveGeneratorID, missions.Slots[1].Mission.Objective.UniqueObjectiveGeneratorID);
		Assert.DoesNotContain(missions.Slots, s => s.Mission == sale || s.Mission == mission);
		resources.add_amount(PlayerResourceType.XP, MonoBehaviourSingleton<Player>.Instance.get_total_xp_requirement(8) - resources.get_amount(PlayerResourceType.XP), PlayerResourceSource.Grab);
		Assert.NotNull(missions.Slots[2].Mission);
	}
}

public class ClawTutorialJobTests : GameTest
{
	static bool run_until(Func<bool> done, int frames = 900)
	{
		for (int i = 0; i < frames && !done(); i++) Engine.frame();
		return done();
	}

	static T shown<T>() where T : TutorialBase
	{
		Assert.True(run_until(() => MonoBehaviourSingleton<TutorialManager>.Instance.is_active<T>()), typeof(T).Name + " did not show");
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// A grab tutorial's tap, once the claw has centred over a prize, grabs it: the engine's trigger messages as the claw
	// meets it and the floor, then as the prize, carried over the bin, falls into it.
	static void grab<T>() where T : TutorialBase
	{
		T tutorial = shown<T>();
		Assert.True(run_until(() => Rope.Instance.State == RopeState.Idle));
		WorldObject prize = MonoBehaviourSingleton<TutorialManager>.Instance.CurrentFocusObject ?? WorldObjectFactory.Instance.SpawnedObjects.First(o => o.LootReference is LootPrize);
		tap(tutorial, "m_interaction", 2);
		ClawLogic claw = ClawManager.Current;
		prize.transform.position = claw.GripDetector.transform.position;
		claw.GripDetector.SendMessage("OnTriggerEnter", prize.GetComponent<Collider>());
		claw.transform.Find("HaltTrigger").SendMessage("OnTriggerEnter", MachineManager.CurrentLogic.transform.Find("Floor").GetComponent<Collider>());
		Assert.True(run_until(() => Rope.Instance.State == RopeState.WaitingAtBin));
		MachineManager.CurrentLogic.transform.Find("AcquisitionBin").SendMessage("OnTriggerEnter", prize.GetComponent<Collider>());
	}

	[Fact]
	public void a_new_players_first_tutorial_chain_is_played_through_by_taps_touches_and_triggers_up_to_saving()
	{
		PopupLevelUp.Pending = false; // a static flag an earlier run in this process may have left set
		start_claw_game();
		TutorialManager tutorials = MonoBehaviourSingleton<TutorialManager>.Instance;
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		Engine.run(30);
		Assert.False(Main.IsSavingEnabled);

		// The first login reward shows first; once it is closed, the free-coin tutorial points at the widget.
		Assert.True(popups.is_active<PopupLoginReward>());
		tap(popups.get<PopupLoginReward>(), "ButtonDismiss");

		// Collecting the coins closes it, and the play tutorial follows; its play button starts the first machine.
		tap(shown<TutorialScreenMachine01>(), "m_display_ready", 150);
		tap(shown<TutorialScreenMachine00>(), "m_interaction", 150);
		Assert.False(MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenMachines>());

		// In the machine the grab tutorial shows, alone: the free-spin one waits while the chain holds the HUD.
		Assert.Equal(new[] { typeof(TutorialHUDBottomGrab00) }, UnityEngine.Object.FindObjectsOfType<TutorialBase>().Select(t => t.GetType()));
		// Its tap grabs its prize, and the prize line's toast tells of it.
		grab<TutorialHUDBottomGrab00>();
		tap(shown<TutorialToastPrizeLine00>(), "m_interaction");

		// The joystick tutorials: a tap, then a touch that moves the claw until its targeter meets the prize it points at.
		tap(shown<TutorialJoystick00>(), "m_interaction");
		shown<TutorialJoystick01>();
		Input.add_touch(new Touch { phase = TouchPhase.Began, position = new Vector2(200, 200) });
		Engine.run(1);
		Input.add_touch(new Touch { phase = TouchPhase.Moved, position = new Vector2(250, 250) });
		Engine.run(10);
		tutorials.CurrentFocusObject.SendMessage("OnTriggerEnter", Rope.Instance.transform.Find("Targeter").GetComponent<Collider>());
		Input.add_touch(new Touch { phase = TouchPhase.Ended, position = new Vector2(250, 250) });
		Engine.run(30);

		// The second grab and its toast end the chain: the game is saved from then on.
		grab<TutorialHUDBottomGrab01>();
		tap(shown<TutorialToastPrizeLine01>(), "m_interaction");
		Assert.True(Main.IsSavingEnabled);
		Application.Quit();
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(SaveDir, "GrabToy.sav")));
	}
}

public class ClawSoundJobTests : GameTest
{
	[Fact]
	public void music_follows_the_screens_and_the_mute_settings_are_kept()
	{
		Saves.returning_player();
		start_claw_game();
		SoundManager sound = MonoBehaviourSingleton<SoundManager>.Instance;
		ScreenManager screens = MonoBehaviourSingleton<ScreenManager>.Instance;
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		press_back_while(() => popups.is_any_active());

		// The lobby pauses the music; leaving it plays the machine music.
		Assert.NotEqual(MusicState.Playing, sound.MusicState);
		screens.get<ScreenMachines>().dismiss();
		Engine.run(90);
		Assert.Equal(MusicState.Playing, sound.MusicState);

		// Muting from the settings is kept in the save.
		tap(UIManager.HUDTop, "ButtonSettings");
		tap(popups.get<PopupSettings>(), "music", 0);
		tap(popups.get<PopupSettings>(), "sfx", 0);
		Assert.True(sound.MuteMusic && sound.MuteSFX);
		sound.save();
		sound.MuteMusic = false;
		sound.MuteSFX = false;
		sound.load();
		Assert.True(sound.MuteMusic && sound.MuteSFX);
	}
}

public class ClawDebugJobTests : GameTest
{
	[Fact]
	public void the_debug_data_wipe_deletes_the_save_and_the_prefs_and_quits()
	{
		Saves.returning_player();
		start_claw_game();
		PlayerPrefs.SetInt("wipe-check", 1);
		Assert.True(SaveSystem.has_key(TutorialManager.TUTORIAL_PREFIX_SAVE_KEY + "TutorialToastPrizeLine01"));

		// What the debug menu's "Delete Data & Quit" does.
		new GameObject().AddComponent<DebugDataWipe>();
		for (int i = 0; i < 30 && !Engine.QuitRequested; i++) Engine.frame();
		Assert.True(Engine.QuitRequested);
		Assert.False(PlayerPrefs.HasKey("wipe-check"));
		SaveSystem.load_game_state("GrabToy");
		Assert.False(SaveSystem.has_key(TutorialManager.TUTORIAL_PREFIX_SAVE_KEY + "TutorialToastPrizeLine01"));
	}
}

public class ClawSaleJobTests : GameTest
{
	[Fact]
	public void the_gem_sale_starts_when_its_conditions_hold_and_its_popup_shows()
	{
		// A returning player who has made the grabs the sale waits for.
		SaveSystem.set_int("SaleCurrencyPremium::SaleActivationGrabCount", 0);
		Saves.returning_player();
		List<string> shown = new List<string>();
		PopupBase.on_popup_show_event += p => shown.Add(p.GetType().Name);
		start_claw_game();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		press_back_while(() => popups.is_any_active());

		Assert.True(IAPHelper.IsSaleActive);
		ProductIAPCurrencyPremium pack = MonoBehaviourSingleton<ProductManager>.Instance.get_product(ProductIAPCurrencyPremium.Variant.One);
		Assert.True(pack.IsOnSale);
		Assert.Equal("CurrencyPremiumSaleOne", pack.Offer.Name);
		Assert.Contains("PopupSaleCurrencyPremium", shown);
		// Its widgets offer the packs on sale, the first (no pack bought yet) first.
		WidgetProductIAP[] widgets = popups.get<PopupSaleCurrencyPremium>().GetComponentsInChildren<WidgetProductIAP>(true);
		Assert.Same(pack, widgets[0].Product);
		Assert.All(widgets, w => Assert.True(w.Product.IsOnSale));
	}
}
