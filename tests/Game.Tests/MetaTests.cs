/*
 * Tests for the game's meta rules, each built from the smallest set of managers it needs. Objects
 * are created inside Engine.build, their private fields are filled through Scenes.set, and only
 * after the build are setup or load called. The base constructor runs first and drops earlier
 * listeners, so this class's constructor subscribes to the resource events with an empty slate and
 * records each event as a line in m_events. The server-call tests point the DataPortal URL
 * setting, an environment variable, at loopback listeners, and Dispose puts the setting back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The rules the claw game's meta rests on: resources, missions, rewards, shop, billing, ads, notifications, server calls.
public class MetaTests : GameTest
{
	/// <summary>
	/// Each resource event, as "changed", "overflow" or "remove failed" followed by its values, in
	/// the order it was raised; tests compare this list exactly or look for one entry.
	/// </summary>
	readonly List<string> m_events = new List<string>();
	/// <summary>
	/// The process-wide URL setting as it was before the test; the server tests overwrite it, so
	/// Dispose restores it from here.
	/// </summary>
	readonly string m_portal_url = Environment.GetEnvironmentVariable(DataPortal.URL_SETTING);

	/// <summary>
	/// These handlers are added after the base constructor's drop_listeners, so earlier tests'
	/// handlers are gone; base.Dispose drops these in turn.
	/// </summary>
	public MetaTests()
	{
		PlayerResource.on_resource_changed_event += (t, amount, delta, source) => m_events.Add("changed " + t + " " + amount + " " + delta + " " + source);
		PlayerResource.on_resource_overflow_event += (t, amount, delta, source) => m_events.Add("overflow " + t + " " + amount);
		PlayerResourceManager.on_resource_remove_failed_event += (t, amount) => m_events.Add("remove failed " + t + " " + amount);
	}

	public override void Dispose()
	{
		// The setting is restored before the engine reset and listener drop in base.Dispose.
		Environment.SetEnvironmentVariable(DataPortal.URL_SETTING, m_portal_url);
		base.Dispose();
	}

	// The resource manager with one resource per type, loaded from the empty save at its starting amount.
	static PlayerResourceManager build_resources(params (PlayerResourceType type, int start)[] resources)
	{
		// Assigned inside the build callback and returned after it, so the caller gets the same
		// component the build made.
		PlayerResourceManager manager = null;
		Engine.build(() =>
		{
			manager = new GameObject("PlayerResourceManager").AddComponent<PlayerResourceManager>();
			foreach (var r in resources)
			{
				GameObject go = new GameObject(r.type.ToString());
				go.transform.SetParent(manager.transform, false);
				PlayerResource resource = go.AddComponent<PlayerResource>();
				Scenes.set(resource, "m_type", r.type);
				Scenes.set(resource, "m_save_key_id", r.type.ToString());
				Scenes.set(resource, "m_starting_amount", r.start);
			}
		});
		// Setup and load come after the build, once every child resource exists; with the empty
		// save, the first test reads back each starting amount.
		manager.on_setup();
		manager.load();
		return manager;
	}

	/// <summary>
	/// A new GameObject of that name, parented under the given component's object, with a T added;
	/// the pieces the tests wire under a manager.
	/// </summary>
	static T child<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	[Fact]
	public void resources_never_go_below_zero_and_each_change_is_announced()
	{
		// Trace: 100 - 30 = 70 succeeds and is announced with delta -30.
		PlayerResourceManager resources = build_resources((PlayerResourceType.CurrencyPrimary, 100), (PlayerResourceType.CurrencyPremium, 0));
		Assert.Equal(100, resources.get_amount(PlayerResourceType.CurrencyPrimary));

		Assert.True(resources.remove_amount(PlayerResourceType.CurrencyPrimary, 30, PlayerResourceSource.Grab));
		// 71 is more than the 70 held, so the removal is refused, the amount stays put and "remove
		// failed" is announced.
		Assert.False(resources.remove_amount(PlayerResourceType.CurrencyPrimary, 71, PlayerResourceSource.Grab));
		Assert.False(resources.remove_amount(PlayerResourceType.CurrencyPrimary, -5, PlayerResourceSource.Grab));
		// A negative removal returns false and a negative add changes nothing; the expected list
		// shows neither raises an event, and the amount is still 70.
		resources.add_amount(PlayerResourceType.CurrencyPrimary, -5, PlayerResourceSource.Grab);
		Assert.Equal(70, resources.get_amount(PlayerResourceType.CurrencyPrimary));

		// change_amount on the resource itself clamps at 0, yet the event carries the requested
		// delta of -500 rather than -70.
		resources.get_resource(PlayerResourceType.CurrencyPrimary).change_amount(-500, PlayerResourceSource.SellClaw);
		Assert.Equal(0, resources.get_amount(PlayerResourceType.CurrencyPrimary));

		// Near the int limit: MaxValue - 1 is held and not yet maxed.
		resources.add_amount(PlayerResourceType.CurrencyPremium, int.MaxValue - 1, PlayerResourceSource.IAP);
		Assert.False(resources.is_amount_maxed(PlayerResourceType.CurrencyPremium));
		// Adding 2 would pass int.MaxValue; the amount stops at the limit and only an overflow
		// event follows, with no "changed" entry.
		resources.add_amount(PlayerResourceType.CurrencyPremium, 2, PlayerResourceSource.IAP);
		Assert.True(resources.is_amount_maxed(PlayerResourceType.CurrencyPremium));

		// The exact, ordered event log; an extra, missing or reordered event fails the test.
		Assert.Equal(new[]
		{
			"changed CurrencyPrimary 70 -30 Grab",
			"remove failed CurrencyPrimary 71",
			"changed CurrencyPrimary 0 -500 SellClaw",
			"changed CurrencyPremium " + (int.MaxValue - 1) + " " + (int.MaxValue - 1) + " IAP",
			"overflow CurrencyPremium " + int.MaxValue,
		}, m_events);
	}

	[Fact]
	public void objective_progress_completes_its_mission_once_and_the_reward_is_granted_when_consumed()
	{
		// The objective asks for 10 primary collected and prices its skip at 4 premium; the reward
		// is 5 premium.
		PlayerResourceManager resources = build_resources((PlayerResourceType.CurrencyPrimary, 0), (PlayerResourceType.CurrencyPremium, 0));
		var completions = new List<bool>();
		var consumed = new List<Mission>();
		Mission.on_mission_complete_event += (m, skipped) => completions.Add(skipped);
		Mission.on_mission_rewards_consumed_event += m => consumed.Add(m);
		// A factory, so the skip case further down gets a fresh mission with no progress.
		Func<Mission> new_mission = () => new Mission(
			new ObjectiveResource("tickets", new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 4), new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, 10)),
			new RewardResource("gems", PlayerResourceSource.Mission, new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 5)),
			"Repeatable", new MissionAssistance(new MissionAssistanceData()));

		Mission mission = new_mission();
		resources.add_amount(PlayerResourceType.CurrencyPrimary, 5, PlayerResourceSource.Grab);
		resources.remove_amount(PlayerResourceType.CurrencyPrimary, 5, PlayerResourceSource.Grab);
		resources.add_amount(PlayerResourceType.CurrencyPrimary, 50, PlayerResourceSource.PlayerActivatedRegen);
		// 0.5 = 5 / 10: the Grab add counts, the removal does not undo it, and the 50 from
		// PlayerActivatedRegen does not count.
		Assert.Equal(0.5f, mission.Objective.Progress);
		// Half done, the skip costs half: 4 * 0.5 = 2.
		Assert.Equal(2, mission.Objective.SkipCost.ChangeAmount);
		mission.Objective.skip(false); // no gems to pay for the skip
		Assert.Empty(completions);

		// 5 + 6 = 11 reaches the 10 on the first add; the second add raises no second completion,
		// hence a single false.
		resources.add_amount(PlayerResourceType.CurrencyPrimary, 6, PlayerResourceSource.Grab);
		resources.add_amount(PlayerResourceType.CurrencyPrimary, 6, PlayerResourceSource.Grab);
		Assert.Equal(new[] { false }, completions);
		Assert.Equal(0, resources.get_amount(PlayerResourceType.CurrencyPremium));
		// Completion grants nothing; the 5 gems come only when the rewards are consumed, which
		// also raises the consumed event.
		mission.consume_rewards();
		Assert.Equal(5, resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.Equal(new[] { mission }, consumed);

		// A paid skip completes a new mission at once, for the full cost while nothing is done.
		Mission skipped_mission = new_mission();
		// Nothing done, the skip costs the full 4: 5 - 4 = 1 left, and the completion is flagged
		// as skipped (true).
		skipped_mission.Objective.skip(false);
		Assert.Equal(1f, skipped_mission.Objective.Progress);
		Assert.Equal(new[] { false, true }, completions);
		Assert.Equal(1, resources.get_amount(PlayerResourceType.CurrencyPremium));
	}

	[Fact]
	public void a_saved_mission_loads_back_with_its_objectives_class()
	{
		// Saved under the "Slot0::" prefix; the constructor taking a prefix reads it back, and the
		// asserts show the objective returns as its own subclass with the same generator id.
		new Mission(new ObjectiveAnyPrizeLineBonusLevel("AnyPrizeLineBonusLevel", new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 5), 1),
			new RewardResource("gems", PlayerResourceSource.Mission, new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 5)),
			"Repeatable", new MissionAssistance(new MissionAssistanceData())).save("Slot0::");
		Mission loaded = new Mission("Slot0::");
		Assert.IsType<ObjectiveAnyPrizeLineBonusLevel>(loaded.Objective);
		Assert.Equal("AnyPrizeLineBonusLevel", loaded.Objective.UniqueObjectiveGeneratorID);
	}

	[Fact]
	public void repeatable_generator_rests_a_chosen_objective_generator_for_its_cooldown()
	{
		// Two objective generators of 10 each, tickets resting 2 generations after use and gems 1,
		// plus one reward generator.
		RepeatableMissionGenerator generator = null;
		ObjectiveGeneratorResourceLinear tickets = new ObjectiveGeneratorResourceLinear(), gems = new ObjectiveGeneratorResourceLinear();
		Engine.build(() =>
		{
			generator = new GameObject("Repeatable").AddComponent<RepeatableMissionGenerator>();
			foreach (var (objective, id, type, cooldown) in new[] { (tickets, "tickets", PlayerResourceType.CurrencyPrimary, 2), (gems, "gems", PlayerResourceType.CurrencyPremium, 1) })
			{
				Scenes.set(objective, "m_unique_id", id);
				Scenes.set(objective, "m_type", type);
				Scenes.set(objective, "m_min_amount", 10);
				Scenes.set(objective, "m_max_amount", 10);
				Scenes.set(objective, "m_utility", 1f);
				Scenes.set(objective, "m_cooldown", cooldown);
				Scenes.set(generator.gameObject.AddComponent<ObjectiveGeneratorResourceLinearComponent>(), "m_generator", objective);
			}
			RewardGeneratorResourceLinear reward = new RewardGeneratorResourceLinear();
			Scenes.set(reward, "m_unique_id", "reward");
			Scenes.set(reward, "m_type", PlayerResourceType.CurrencyPremium);
			Scenes.set(reward, "m_utility", 1f);
			Scenes.set(generator.gameObject.AddComponent<RewardGeneratorResourceLinearComponent>(), "m_generator", reward);
		});
		generator.on_setup();
		// Gems starts out resting, so the first call can only choose tickets.
		gems.CooldownCounter = 1;

		// Tickets is chosen and its counter set to 2, while gems counts down from 1 to 0.
		Mission first = generator.generate_mission(new List<Mission>());
		Assert.Equal("tickets", first.Objective.UniqueObjectiveGeneratorID);
		Assert.Equal("Repeatable", first.UniqueGeneratorID);
		Assert.Equal((2, 0), (tickets.CooldownCounter, gems.CooldownCounter));

		// Tickets is resting (2 -> 1), so gems is chosen and set to 1.
		Mission second = generator.generate_mission(new List<Mission>());
		Assert.Equal("gems", second.Objective.UniqueObjectiveGeneratorID);
		Assert.Equal((1, 1), (tickets.CooldownCounter, gems.CooldownCounter));

		// Both resting: no mission, and both counters count down to 0.
		Assert.Null(generator.generate_mission(new List<Mission>()));
		Assert.Equal((0, 0), (tickets.CooldownCounter, gems.CooldownCounter));

		// Both are rested now, but an objective of the same kind already in a slot keeps them out.
		Assert.Null(generator.generate_mission(new List<Mission> { first }));
		Assert.NotNull(generator.generate_mission(new List<Mission>()));
	}

	[Fact]
	public void level_reward_is_the_unlock_of_that_level_else_the_next_looping_reward()
	{
		// Levels in play: mission slot at 4, lobby at 5, arcade at 7, claw capsule at 10; three
		// looping rewards.
		LevelRewardManager manager = null;
		Machine arcade = null;
		var looping = new[] { new RewardLevelResource(), new RewardLevelResource(), new RewardLevelResource() };
		Engine.build(() =>
		{
			MachineManager machines = new GameObject("MachineManager").AddComponent<MachineManager>();
			Machine lobby = child<Machine>(machines, "Lobby");
			lobby.MachineType = MachineType.Lobby;
			lobby.UnlockLevel = 5;
			arcade = child<Machine>(machines, "Arcade");
			arcade.MachineType = MachineType.Arcade;
			arcade.UnlockLevel = 7;
			CapsuleLock claw = new CapsuleLock();
			Scenes.set(claw, "m_capsule_type", CapsuleType.Claw); // unlocks at the A/B level, 10
			Scenes.set(new GameObject("CapsuleManager").AddComponent<CapsuleManager>(), "m_capsule_locks", new[] { claw });
			Scenes.set(new GameObject("MissionManager").AddComponent<MissionManager>(), "m_slots", new List<MissionSlot> { new MissionSlot(4) });
			manager = new GameObject("LevelRewardManager").AddComponent<LevelRewardManager>();
			Scenes.set(manager, "m_looping_level_rewards", looping);
		});
		manager.on_setup();

		// Level 1 unlocks nothing and yields no reward at all.
		Assert.Null(manager.get_reward(1));
		Assert.IsType<RewardLevelUnlockMissionSlot>(manager.get_reward(4));
		Assert.Same(arcade, Assert.IsType<RewardLevelUnlockMachine>(manager.get_reward(7)).Machine);
		Assert.Equal(CapsuleType.Claw, Assert.IsType<RewardLevelUnlockCapsule>(manager.get_reward(10)).CapsuleType);
		// Level 5 counts as plain even though the lobby's unlock level is 5, and plain levels take
		// the looping rewards in order, wrapping after the third: 2 -> 0, 3 -> 1, 5 -> 2, 6 -> 0.
		int[] plain_levels = { 2, 3, 5, 6, 8, 9, 11 };
		Assert.Equal(new[] { 0, 1, 2, 0, 1, 2, 0 }, plain_levels.Select(level => Array.IndexOf(looping, manager.get_reward(level))));
	}

	[Fact]
	public void shop_product_is_paid_in_gems_or_tickets_and_refused_when_short()
	{
		// 30 tickets and 30 gems to spend, no coins.
		PlayerResourceManager resources = build_resources((PlayerResourceType.CurrencyPrimary, 30), (PlayerResourceType.CurrencyPremium, 30), (PlayerResourceType.CurrencyLimited, 0));
		ProductStandardCurrencyLimited for_gems = null, for_tickets = null;
		Engine.build(() =>
		{
			Scenes.set(new GameObject("BonusManager").AddComponent<BonusManager>(), "m_facebook_friend_bonuses", new FacebookFriendBonus[0]);
			ProductManager shop = new GameObject("ProductManager").AddComponent<ProductManager>();
			foreach (var (variant, price) in new[] { (ProductStandardCurrencyLimited.Variant.One, PlayerResourceType.CurrencyPremium), (ProductStandardCurrencyLimited.Variant.Two, PlayerResourceType.CurrencyPrimary) })
			{
				ProductStandardCurrencyLimited product = child<ProductStandardCurrencyLimited>(shop, "Coins" + variant);
				Scenes.set(product, "m_variant", variant);
				Scenes.set(product, "m_price", new PlayerResourceChangeData(price, 0)); // amounts come from the A/B values: 25 and 40
				Scenes.set(product, "m_collection_base_amount", 100);
				Scenes.set(product, "m_round_multiple", 10);
				if (variant == ProductStandardCurrencyLimited.Variant.One) for_gems = product; else for_tickets = product;
			}
		});
		var purchased = new List<ProductBase>();
		ProductBase.on_purchased_event += p => purchased.Add(p);

		// 25 gems paid: 30 - 25 = 5, and 100 coins granted.
		for_gems.finalize_purchase();
		Assert.Equal(5, resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.Equal(100, resources.get_amount(PlayerResourceType.CurrencyLimited));

		// 40 tickets asked with only 30 held: refused, nothing granted, no purchase counted.
		for_tickets.finalize_purchase();
		Assert.Equal(30, resources.get_amount(PlayerResourceType.CurrencyPrimary));
		Assert.Equal(100, resources.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.Equal(0, for_tickets.NumPurchases);

		// Now exactly 40: all spent and 350 coins granted, 100 + 350 = 450; only the two
		// successful buys raise the purchased event.
		resources.add_amount(PlayerResourceType.CurrencyPrimary, 10, PlayerResourceSource.SellPrize);
		for_tickets.finalize_purchase();
		Assert.Equal(0, resources.get_amount(PlayerResourceType.CurrencyPrimary));
		Assert.Equal(450, resources.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.Equal(new ProductBase[] { for_gems, for_tickets }, purchased);
		Assert.Equal((1, 1), (for_gems.NumPurchases, for_tickets.NumPurchases));
		Assert.Contains("remove failed CurrencyPrimary 40", m_events);
	}

	[Fact]
	public void billing_purchase_the_store_refuses_grants_nothing()
	{
		// No GoogleIAB.Store is set here (the gift test resets it to null in its Dispose), so the
		// purchase goes to a store that refuses it.
		PlayerResourceManager resources = build_resources((PlayerResourceType.CurrencyPremium, 0));
		ProductIAPCurrencyPremium product = null;
		Engine.build(() =>
		{
			GameObject store = new GameObject("IAPManager");
			IAPOffer offer = store.AddComponent<IAPOffer>();
			IAPOfferActionCurrencyPremium gems = ScriptableObject.CreateInstance<IAPOfferActionCurrencyPremium>();
			Scenes.set(gems, "m_amount", 100);
			Scenes.set(offer, "m_enabled", true);
			Scenes.set(offer, "m_name", "CurrencyPremiumVariantOne");
			Scenes.set(offer, "m_offer_id", "currency_premium_1");
			Scenes.set(offer, "m_offer_actions", new List<IAPOfferAction> { gems });
			store.AddComponent<IAPManager>();
			product = child<ProductIAPCurrencyPremium>(new GameObject("ProductManager").AddComponent<ProductManager>(), "Gems");
			Scenes.set(product, "m_variant", ProductIAPCurrencyPremium.Variant.One);
		});
		// The offer's one action gives 100 premium, so the product's amount is 100.
		Assert.Equal(100, product.Amount); // the first look at the offers starts the store
		Engine.run(3);
		Assert.True(IAPManager.Instance.ReadyForPurchases);

		var outcomes = new List<string>();
		IAPHelper.on_purchase_failed_event += reason => outcomes.Add("failed");
		IAPHelper.on_purchase_successful_event += offer => outcomes.Add("succeeded");

		// The purchase is in progress at once; the refusal arrives over the following frames.
		product.finalize_purchase();
		Assert.True(IAPManager.Instance.PurchaseInProgress);
		Engine.run(3);

		Assert.Contains("failed", outcomes); // a store platform built by an earlier test still hears the plugin and may tell it twice
		Assert.DoesNotContain("succeeded", outcomes);
		Assert.False(IAPManager.Instance.PurchaseInProgress);
		Assert.Equal(0, resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.False(IAPManager.Instance.MadePurchaseEver);
		Assert.False(IAPManager.Instance.MadePurchaseThisSession);
	}

	[Fact]
	public void ad_limiters_hold_back_a_placement_by_time_count_and_connection()
	{
		// Interstitials share a global half-second timeout; incentivized ads share a global once a
		// minute. Level adds once a second, Quit ignores the global limiter, and Video needs a
		// known connection.
		AdSystemProfile profile = AdSystemProfileParserJSON.parse(@"{""Default"":[
			{""GlobalLimiter.Interstitial"":[{""Timeout"":{""Seconds"":0.5}}]},
			{""GlobalLimiter.Incentivized"":[{""MaxPerPeriod"":{""Times"":1,""Seconds"":60}}]},
			{""Mediation"":{""ServiceType"":""Interstitial"",""PlacementAlias"":""Level"",""Limiter"":[{""MaxPerPeriod"":{""Times"":1,""Seconds"":1}}]}},
			{""Mediation"":{""ServiceType"":""Interstitial"",""PlacementAlias"":""Quit"",""Limiter"":[{""IgnoreGlobal"":{}}]}},
			{""Mediation"":{""ServiceType"":""Incentivized"",""PlacementAlias"":""Video"",""Limiter"":[{""HasInternet"":{}}]}}]}");
		Func<AdMediation> level = () => profile.get_mediation("Level", AdMediation.ServiceType.Interstitial);

		// Quit is available at once because IgnoreGlobal skips the timeout that holds Level back.
		Assert.Null(level()); // the global timeout runs from the start
		Assert.NotNull(profile.get_mediation("Quit", AdMediation.ServiceType.Interstitial));
		Assert.Null(profile.get_mediation("Video", AdMediation.ServiceType.Incentivized)); // no connection known yet

		// After 20 frames the timeout has passed and a connection is known, so Video is offered.
		Engine.run(20);
		AdMediation video = profile.get_mediation("Video", AdMediation.ServiceType.Incentivized);
		Assert.NotNull(video);
		video.m_limiter.shown(profile.m_limiter_incentivized);
		Assert.Null(profile.get_mediation("Video", AdMediation.ServiceType.Incentivized)); // the global one-a-minute limit
		AdMediation shown = level();
		Assert.NotNull(shown);
		shown.m_limiter.shown(profile.m_limiter_interstitial);

		// Per the asserts, 20 frames clear the half-second timeout but not Level's one-second
		// period, which takes another 20.
		Engine.run(20); // past the global timeout, but still in the one-a-second period
		Assert.Null(level());
		Engine.run(20);
		Assert.Same(shown, level());
	}

	[Fact]
	public void notifications_are_capped_per_day_spaced_and_kept_out_of_the_night()
	{
		GameNotificationManager manager = null;
		DateTime tomorrow = DateTime.Today.AddDays(1);
		// Four notifications at 10:00 tomorrow, one at 21:00 tomorrow, one at 23:30 two days after
		// tomorrow.
		var times = new[] { tomorrow.AddHours(10), tomorrow.AddHours(10), tomorrow.AddHours(10), tomorrow.AddHours(10), tomorrow.AddHours(21), tomorrow.AddDays(2).AddHours(23.5) };
		GameNotificationPlayerLapsed[] notifications = new GameNotificationPlayerLapsed[times.Length];
		Engine.build(() =>
		{
			manager = new GameObject("GameNotificationManager").AddComponent<GameNotificationManager>();
			Scenes.set(manager, "m_blackout_period_start_hour", 22);
			Scenes.set(manager, "m_blackout_period_end_hour", 8);
			for (int i = 0; i < times.Length; i++)
			{
				notifications[i] = child<GameNotificationPlayerLapsed>(manager, "Notification" + i);
				Scenes.set(notifications[i], "m_notification_type", (NotificationType)i);
				// Each is given as days from now, so the manager has to map it back to a clock
				// time before it spaces and moves it.
				Scenes.set(notifications[i], "m_days", (times[i] - DateTime.Now).TotalDays);
			}
		});

		manager.update_notification_fire_times();

		// At most 4 a day, 2 hours apart, none between 22:00 and 08:00: the fifth of tomorrow goes to the next morning.
		DateTime[] expected = { tomorrow.AddHours(10), tomorrow.AddHours(12), tomorrow.AddHours(14), tomorrow.AddHours(16), tomorrow.AddDays(1).AddHours(8), tomorrow.AddDays(3).AddHours(8) };
		// Sorted, because the manager may hand the times out in a different order from the
		// notifications.
		DateTime[] fire_times = notifications.Select(x => x.FireTime).OrderBy(x => x).ToArray();
		// A window from 1 second before to 5 seconds after, since the time read at build and the
		// time the manager computes from differ slightly.
		for (int i = 0; i < expected.Length; i++)
			Assert.InRange(fire_times[i], expected[i].AddSeconds(-1), expected[i].AddSeconds(5));
	}

	static string free_loopback_url()
	{
		// Binding port 0 makes the system pick a free port; the listener is stopped at once so a
		// server can take the port next.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return "http://127.0.0.1:" + port + "/";
	}

	// Sends one metrics packet to the address the setting names and runs frames until the call has its answer.
	static GCMetricsServerCall send_packet(long packet_id)
	{
		// The callback is the only signal that the answer has come; the status is read after it
		// fires.
		GCMetricsServerCall call = new GCMetricsServerCall(packet_id);
		bool finished = false;
		call.m_call_finished = x => finished = true;
		Assert.True(call.send_data_to_server("{\"Event\":\"Grab\"}", "advertiser"));
		// At most 500 rounds of one frame and 10 ms of sleep, so the background answer has real
		// time to arrive.
		for (int i = 0; i < 500 && !finished; i++) { Engine.run(1); Thread.Sleep(10); }
		Assert.True(finished);
		return call;
	}

	// The same call, answered by a server that hands back what the given function makes of the request.
	static GCMetricsServerCall send_packet_answered_by(long packet_id, Func<string, string, (int status, string body)> answer)
	{
		// The call reads its address from the setting, so pointing the setting at this listener
		// routes the one packet here.
		string url = free_loopback_url();
		Environment.SetEnvironmentVariable(DataPortal.URL_SETTING, url);
		using (HttpListener listener = new HttpListener())
		{
			listener.Prefixes.Add(url);
			listener.Start();
			// Serves exactly one request, with the status and body the given function returns; the
			// listener is disposed once send_packet returns.
			Task.Run(async () =>
			{
				HttpListenerContext context = await listener.GetContextAsync();
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				var (status, reply) = answer(context.Request.Url.Query, body);
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.StatusCode = status;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			});
			return send_packet(packet_id);
		}
	}

	[Fact]
	public void server_call_is_signed_and_only_a_signed_answer_for_its_packet_is_taken()
	{
		Scenes.register(); // the start's assets, AppIDs among them
		Environment.SetEnvironmentVariable(DataPortal.URL_SETTING, null);
		// With no address set, the call refuses to send and returns false.
		Assert.False(new GCMetricsServerCall(1).send_data_to_server("{}", "advertiser"));

		// The real portal served on loopback gives the baseline: a matching, signed answer for
		// packet 7 is Success.
		Environment.SetEnvironmentVariable(DataPortal.URL_SETTING, free_loopback_url());
		DataPortal.start();
		try
		{
			Assert.Equal(GCMetricsServerCall.StatusCode.Success, send_packet(7).Status);
		}
		finally
		{
			DataPortal.stop();
		}

		// The portal's signed answer with one more value slipped into its data.
		var forged = send_packet_answered_by(7, (query, body) => (200, DataPortal.answer(query, body).Replace("{\"data\":{", "{\"data\":{\"bonus\":1,")));
		// The portal's own answer with an extra value added to its data is refused as
		// FailDontRetry.
		Assert.Equal(GCMetricsServerCall.StatusCode.FailDontRetry, forged.Status);

		// A 500 status fails as FailDontRetry even when the body is the portal's answer.
		var failed_status = send_packet_answered_by(7, (query, body) => (500, DataPortal.answer(query, body)));
		Assert.Equal(GCMetricsServerCall.StatusCode.FailDontRetry, failed_status.Status);

		// An error object with code 46 in a 200 answer is FailRetry, with ServerError as its
		// server code.
		var busy = send_packet_answered_by(7, (query, body) => (200, "{\"err\":{\"code\":46,\"msg\":\"busy\"}}"));
		Assert.Equal(GCMetricsServerCall.StatusCode.FailRetry, busy.Status);
		Assert.Equal(GCMetricsServerCall.ServerErrorCodes.ServerError, busy.ServerCode);
	}
}
