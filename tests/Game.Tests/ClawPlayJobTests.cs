using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The claw game's play jobs, from the start as the program joins them. Physics is the engine's part: where the
// claw meets the floor, a prize or the bin, the test sends the trigger message the engine would.
public class ClawPlayJobTests : GameTest
{
	static PlayerResourceManager Resources { get { return PlayerResourceManager.Instance; } }

	// The process ends and starts again on the same save folder.
	void restart(Action before_start = null)
	{
		new_process();
		if (before_start != null) before_start();
		start_claw_game();
	}

	// A player past the tutorials (they guide a new player's taps and lock the HUD until done).
	static void start_past_tutorials()
	{
		foreach (Type t in typeof(TutorialBase).Assembly.GetTypes().Where(t => typeof(TutorialBase).IsAssignableFrom(t)))
			SaveSystem.set_bool(TutorialManager.TUTORIAL_PREFIX_SAVE_KEY + t, true);
		start_claw_game();
	}

	// A tap on the lobby's play button of the machine (the first, Arcade, unless named).
	static void enter_machine(MachineType type = MachineType.Arcade)
	{
		UICamera.Tap(UnityEngine.Object.FindObjectsOfType<WidgetMachine>().First(w => w.Machine.MachineType == type).TransformPlay.gameObject);
		Engine.run(90);
		for (int i = 0; i < 300 && Rope.Instance.State != RopeState.Idle; i++) Engine.frame();
	}

	static Collider part(Component owner, string name) { return owner.transform.Find(name).GetComponent<Collider>(); }

	// A tap on the grab button; the claw meets the floor (and the prize, when one is given) at the bottom.
	static void grab(WorldObject prize)
	{
		UICamera.Tap(UIManager.HUDBottom.TransformGrab.gameObject);
		Engine.run(2);
		ClawLogic claw = ClawManager.Current;
		if (prize != null)
		{
			prize.transform.position = claw.GripDetector.transform.position;
			claw.GripDetector.SendMessage("OnTriggerEnter", prize.GetComponent<Collider>());
		}
		claw.transform.Find("HaltTrigger").SendMessage("OnTriggerEnter", part(MachineManager.CurrentLogic, "Floor"));
	}

	static void run_until(Func<bool> done, int max_frames = 900)
	{
		for (int i = 0; i < max_frames && !done(); i++) Engine.frame();
		Assert.True(done());
	}

	// The prize falls into the bin's trigger.
	static void drop_in_bin(WorldObject prize)
	{
		MachineManager.CurrentLogic.transform.Find("AcquisitionBin").SendMessage("OnTriggerEnter", prize.GetComponent<Collider>());
		Engine.run(60);
	}

	[Fact]
	public void a_quit_saves_once_the_first_tutorials_are_done_and_the_next_start_loads_it()
	{
		string file = Path.Combine(SaveDir, "GrabToy.sav");
		start_claw_game();
		Application.Quit();
		Assert.False(File.Exists(file));

		restart(() => SaveSystem.set_bool(TutorialManager.TUTORIAL_PREFIX_SAVE_KEY + typeof(TutorialToastPrizeLine01), true));
		Resources.add_amount(PlayerResourceType.CurrencyPremium, 7, PlayerResourceSource.Login);
		Resources.add_amount(PlayerResourceType.XP, 150, PlayerResourceSource.Login);
		ClawInventory.Instance.add(ClawHelper.Instance.generate_new_claw_save_data(), AcquisitionType.ClawGrab);
		Engine.run(30);
		int gems = Resources.get_amount(PlayerResourceType.CurrencyPremium), level = Player.Instance.Level, claws = ClawInventory.Instance.Claws.Count;
		string[] missions = MissionManager.Instance.Slots.Select(s => s.Mission == null ? "" : s.Mission.UniqueGeneratorID).ToArray();
		Assert.True(level > 1);
		Application.Quit();
		Assert.True(File.Exists(file));

		restart();
		Assert.Equal(gems, Resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.Equal(level, Player.Instance.Level);
		Assert.Equal(claws, ClawInventory.Instance.Claws.Count);
		Assert.Equal(missions, MissionManager.Instance.Slots.Select(s => s.Mission == null ? "" : s.Mission.UniqueGeneratorID).ToArray());
	}

	[Fact]
	public void the_play_button_enters_the_machine_with_rope_claw_joystick_and_its_prizes()
	{
		start_past_tutorials();
		enter_machine();
		Assert.True(Main.IsWorldSetup);
		Assert.Equal(MachineType.Arcade, MachineManager.CurrentMachineType);
		Assert.False(ScreenManager.Instance.is_active<ScreenMachines>());
		Assert.NotNull(ClawManager.Current);
		Assert.NotNull(JoystickManager.Current);
		Assert.Equal(RopeState.Idle, Rope.Instance.State);
		Assert.Equal(new[] { "ArcadeLineA01", "ArcadeLineA02", "ArcadeLineB01" }, WorldObjectFactory.Instance.SpawnedObjects.Select(o => o.LootReference.UniqueID).ToArray());

		// At its level, back in the lobby (the back key closes what the level-ups brought up first), a second machine's
		// first visit starts with its own prizes.
		Resources.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(18), PlayerResourceSource.Login);
		press_back_while(() => !ScreenManager.Instance.is_active<ScreenMachines>(), 10);
		Assert.True(ScreenManager.Instance.is_active<ScreenMachines>());
		enter_machine(MachineType.Boardwalk);
		Assert.Equal(MachineType.Boardwalk, MachineManager.CurrentMachineType);
		Assert.Equal(new[] { "BoardwalkLineA01", "BoardwalkLineA02", "BoardwalkLineB01" }, WorldObjectFactory.Instance.SpawnedObjects.Select(o => o.LootReference.UniqueID).ToArray());
	}

	[Fact]
	public void a_drag_moves_the_rope_its_way_and_stops_at_the_machines_limits()
	{
		start_past_tutorials();
		enter_machine();
		Vector3 start = Rope.Instance.transform.position;
		// A finger dragged left and down: the rope goes the drag's way, a bit each frame, and no further than the limits.
		Input.add_touch(new Touch { phase = TouchPhase.Began, position = new Vector2(200, 200) });
		Engine.run(1);
		Input.add_touch(new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 100) });
		Engine.run(1);
		Vector3 step = Rope.Instance.transform.position;
		Assert.Equal(RopeState.Moving, Rope.Instance.State);
		Assert.True(step.x < start.x && step.z < start.z);
		for (int i = 0; i < 300; i++) { Input.add_touch(new Touch { phase = TouchPhase.Moved, position = new Vector2(100, 100) }); Engine.run(1); }
		Assert.Equal(MachineManager.CurrentLogic.RopeLimitNearLowerLeftPosition.x, Rope.Instance.transform.position.x);
		Assert.Equal(MachineManager.CurrentLogic.RopeLimitNearLowerLeftPosition.z, Rope.Instance.transform.position.z);
		// That corner is over the bin, where the claw can't grab; dragged back out, it can, the finger still down.
		Assert.True(Rope.Instance.IsAboveBin);
		for (int i = 0; i < 300 && Rope.Instance.IsAboveBin; i++) { Input.add_touch(new Touch { phase = TouchPhase.Moved, position = new Vector2(300, 300) }); Engine.run(1); }
		Engine.run(1);
		Assert.True(UIManager.HUDBottom.IsButtonGrabAvailable);
		Input.add_touch(new Touch { phase = TouchPhase.Ended, position = new Vector2(300, 300) });
		Engine.run(1);
		Assert.Equal(RopeState.Idle, Rope.Instance.State);
		// The rope's targeter meeting a prize targets it.
		WorldObject prize = WorldObjectFactory.Instance.SpawnedObjects[0];
		prize.SendMessage("OnTriggerEnter", Rope.Instance.GetComponentInChildren<CapsuleCollider>());
		Assert.True(prize.IsTargeted);
	}

	// The double-tap grab: a double tap over the machine grabs only while the setting is on.
	[Fact]
	public void a_double_tap_grabs_only_when_the_setting_is_on()
	{
		start_past_tutorials();
		enter_machine();
		GameObject area = UIManager.HUDBottom.transform.Find("DoubleTapArea").gameObject;
		UICamera.Tap(area);
		UICamera.Tap(area);
		Engine.run(5);
		Assert.Equal(RopeState.Idle, Rope.Instance.State);

		Main.DoubleClickGrab = true;
		int coins = Resources.get_amount(PlayerResourceType.CurrencyLimited);
		UICamera.Tap(area);
		Engine.run(60); // too slow for a double tap
		UICamera.Tap(area);
		Engine.run(5);
		Assert.Equal(RopeState.Idle, Rope.Instance.State);
		UICamera.Tap(area);
		Engine.run(5);
		Assert.Equal(RopeState.Lowering, Rope.Instance.State);
		Assert.Equal(coins - MachineManager.CurrentMachine.GrabAttemptCost.ChangeAmount, Resources.get_amount(PlayerResourceType.CurrencyLimited));
	}

	[Fact]
	public void the_grab_button_pays_the_grab_and_the_claw_goes_down_closes_rises_and_opens_over_the_bin()
	{
		start_past_tutorials();
		enter_machine();
		List<string> states = new List<string>();
		Rope.on_rope_state_change_event += s => states.Add("rope " + s);
		ClawLogic.on_claw_state_change_event += s => states.Add("claw " + s);

		// Without the grab's 5 coins the button does nothing.
		int coins = Resources.get_amount(PlayerResourceType.CurrencyLimited);
		Resources.remove_amount(PlayerResourceType.CurrencyLimited, coins - 4, PlayerResourceSource.Grab);
		UICamera.Tap(UIManager.HUDBottom.TransformGrab.gameObject);
		Engine.run(5);
		Assert.Equal(4, Resources.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.Empty(states);

		Resources.add_amount(PlayerResourceType.CurrencyLimited, 6, PlayerResourceSource.Login);
		WorldObject prize = WorldObjectFactory.Instance.SpawnedObjects[0];
		grab(prize);
		Assert.Equal(5, Resources.get_amount(PlayerResourceType.CurrencyLimited));
		run_until(() => states.Contains("claw Idle"));
		Engine.run(60);
		Assert.Equal(new[] { "rope Lowering", "claw Closing", "rope WaitingAtBottom", "rope Raising", "claw WaitingForRaise", "rope Wiggling" }, states.Take(6).ToArray());
		// At the top the claw holds the prize and the rope carries it over the bin, where the claw opens.
		Assert.True(states.IndexOf("rope ReturningToBin") < states.IndexOf("rope WaitingAtBin"));
		Assert.True(states.IndexOf("rope WaitingAtBin") < states.IndexOf("claw Idle"));
		Assert.True(Vector2.Distance(MachineManager.CurrentLogic.AcquisitionBinCenterXZ, Rope.Instance.XZ) < 0.1f);
		Assert.Equal(RopeState.Idle, Rope.Instance.State);
	}

	[Fact]
	public void a_prize_in_the_bin_is_acquired_with_its_rewards_and_a_new_wave_spawns()
	{
		start_past_tutorials();
		enter_machine();
		WorldObject prize = WorldObjectFactory.Instance.SpawnedObjects[0];
		LootPrize loot = (LootPrize)prize.LootReference;
		// 5 XP short of level 2.
		PopupLevelUp.Pending = false;
		Resources.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(2) - 5, PlayerResourceSource.Grab);
		int coins = Resources.get_amount(PlayerResourceType.CurrencyLimited), xp = Resources.get_amount(PlayerResourceType.XP), count = loot.PrizeCount, spawned = WorldObjectFactory.Instance.SpawnedObjects.Count;
		grab(prize);
		run_until(() => Rope.Instance.State == RopeState.WaitingAtBin);
		drop_in_bin(prize);

		// The prize's bin rewards: 10 XP (level 2, which unlocks the coin capsules) and the 5 coins back; one more of the prize;
		// a wave of 3 to 6 new objects.
		Assert.Equal(count + 1, loot.PrizeCount);
		Assert.Equal(xp + 10, Resources.get_amount(PlayerResourceType.XP));
		Assert.Equal(coins, Resources.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.DoesNotContain(prize, WorldObjectFactory.Instance.SpawnedObjects);
		Assert.InRange(WorldObjectFactory.Instance.SpawnedObjects.Count, spawned - 1 + 3, spawned - 1 + 6);

		// The prize flies to its line on the toast, its XP on to the HUD; then the level it reached shows its popup, and once
		// that is closed the HUD's label counts up to the XP and the toast leaves.
		run_until(() => PopupManager.Instance.is_active<PopupLevelUp>());
		PopupManager.Instance.get<PopupLevelUp>().dismiss();
		UILabel label = UIManager.HUDTop.get_widget(PlayerResourceType.XP).transform.Find("m_label").GetComponent<UILabel>();
		run_until(() => label.text == (xp + 10).ToString("N0"));
		run_until(() => !UIManager.Toaster.GetComponentInChildren<ToastPrizeLine>(true).gameObject.activeSelf);
	}

	// An empty grab: down, close (the grip), up and open again.
	static void grab_nothing()
	{
		grab(null);
		for (int i = 0; i < 900 && !(ClawManager.Current.State == ClawState.Idle && Rope.Instance.State == RopeState.Idle); i++) Engine.frame();
		run_until(() => ClawManager.Current.State == ClawState.Idle && Rope.Instance.State == RopeState.Idle);
	}

	[Fact]
	public void each_grip_procs_a_claw_bonus_of_the_claws_attributes_first_ones_never_procced()
	{
		start_past_tutorials();
		enter_machine();
		ClawInventory.Current.add_attribute(ClawBonusType.PlayerResourceRandom).PointLimit = 3;
		ClawInventory.Current.add_attribute(ClawBonusType.BoostFastRope).PointLimit = 3;
		List<ClawBonusType> procs = new List<ClawBonusType>();
		ClawBonusBase.on_claw_proc_event += b => procs.Add(b.ClawBonusType);
		int coins = Resources.get_amount(PlayerResourceType.CurrencyLimited), gems = Resources.get_amount(PlayerResourceType.CurrencyPrimary), xp = Resources.get_amount(PlayerResourceType.XP);

		grab_nothing();
		grab_nothing();
		// Each attribute's bonus once, in either order: coins, tickets or XP from the resource bonus, and the fast rope.
		Assert.Equal(new[] { ClawBonusType.PlayerResourceRandom, ClawBonusType.BoostFastRope }, procs.OrderBy(p => p).ToArray());
		Assert.True(Resources.get_amount(PlayerResourceType.CurrencyLimited) - (coins - 10) + Resources.get_amount(PlayerResourceType.CurrencyPrimary) - gems + Resources.get_amount(PlayerResourceType.XP) - xp > 0);
		Assert.True(BoostManager.Instance.get_boost(BoostType.FastRope).IsActive);
		Assert.Equal(1, Statistics.get_num_activated(ClawBonusType.PlayerResourceRandom));

		// A Random-bonus claw: its first proc is another bonus's effect; past it, each grip rolls every bonus's proc chance.
		ClawInventory.Current.add_attribute(ClawBonusType.Random).PointLimit = 3;
		grab_nothing();
		Assert.Equal(1, Statistics.get_num_activated(ClawBonusType.Random));
		grab_nothing();
		Assert.Equal(3, procs.Count);
	}

	[Fact]
	public void claw_bonus_powers_act_on_the_machine()
	{
		start_past_tutorials();
		enter_machine();
		foreach (ClawBonusType power in new[] { ClawBonusType.PowerAcquisitionRandom, ClawBonusType.PowerTornado, ClawBonusType.PowerExplosion, ClawBonusType.PowerSpawnUncommonLoot, ClawBonusType.PowerLightning })
			ClawInventory.Current.add_attribute(power).PointLimit = 3;
		List<PowerType> powers = new List<PowerType>();
		PowerBase.on_power_activated_event += (p, how) => { if (how == PowerActivationType.ClawBonus) powers.Add(p.PowerType); };
		List<AcquisitionType> acquired = new List<AcquisitionType>();
		LootBase.on_loot_acquired_event += d => acquired.Add(d.acquisition_type);
		int spawned = 0;
		WorldObjectFactory.on_object_spawned_event += o => spawned += o.SpawnSource == SpawnSource.ClawBonus ? 1 : 0;
		bool tornado = false;

		for (int i = 0; i < 5; i++)
		{
			grab_nothing();
			Engine.run(30);
			tornado |= UnityEngine.Object.FindObjectOfType<EffectTornado>() != null;
		}
		// One power a grip, each once; lucky grab acquires an object, surprise drop spawns more, the tornado sweeps the
		// machine for a while (explosion and lightning push what physics finds near them).
		Assert.Equal(new[] { PowerType.AcquisitionRandom, PowerType.Tornado, PowerType.ExplosiveGrabs, PowerType.SpawnUncommonLoot, PowerType.LightningStorm }, powers.OrderBy(p => p).ToArray());
		Engine.run(120);
		Assert.Contains(AcquisitionType.PowerRandomAcquisition, acquired);
		Assert.True(tornado);
		Assert.True(spawned > 0);
	}

	[Fact]
	public void a_boost_offer_toast_opens_the_offer_whose_accept_buys_the_boost_which_counts_down()
	{
		start_past_tutorials();
		Resources.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(3), PlayerResourceSource.Login);
		Engine.run(30);
		PopupManager.Instance.dismiss_all();
		enter_machine();
		BoostOffer offered = null;
		BoostManager.on_boost_offer_available_event += o => offered = o;
		// The first offer comes two minutes into play, for one of the boosts the level allows: at level 3 the resource
		// multiplier or the fast rope (the magnet claw's offer waits for level 5).
		run_until(() => offered != null, 30 * 200);
		Assert.Contains(offered.BoostType, new[] { BoostType.ResourceMultiplier, BoostType.FastRope });
		ToastBoostOffer toast = UIManager.Toaster.GetComponentInChildren<ToastBoostOffer>();
		Assert.True(toast.gameObject.activeInHierarchy);
		Engine.run(60);

		UICamera.Tap(toast.transform.Find("m_button").gameObject);
		Engine.run(10);
		PopupBoostOffer popup = PopupManager.Instance.get<PopupBoostOffer>();
		Assert.True(popup.IsShowing);
		int gems = Resources.get_amount(PlayerResourceType.CurrencyPremium);
		tap(popup, "ButtonConfirm", 10);
		Boost boost = BoostManager.Instance.get_boost(offered.BoostType);
		Assert.Equal(gems - offered.Product.Price.ChangeAmount, Resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.True(boost.IsActive);
		Assert.True(boost.Value > 1f);

		// It counts down while playing; when it is about to run out, its offer comes again.
		float left = boost.TimeRemaining;
		Engine.run(30);
		Assert.InRange(boost.TimeRemaining, left - 1.1f, left - 0.9f);
		BoostOffer first = offered;
		offered = null;
		run_until(() => offered != null, (int)(left * 30));
		Assert.Same(first, offered);
		Assert.InRange(boost.TimeRemaining, 0.1f, 10f);

		// Declined: the offer expires, the toast goes, nothing is paid, and the boost runs out.
		Engine.run(60);
		BoostOffer expired = null;
		BoostOffer.on_boost_offer_expired_event += o => expired = o;
		UICamera.Tap(toast.transform.Find("m_button").gameObject);
		Engine.run(10);
		gems = Resources.get_amount(PlayerResourceType.CurrencyPremium);
		tap(popup, "ButtonDecline", 60);
		Assert.Same(offered, expired);
		Assert.False(toast.gameObject.activeInHierarchy);
		Assert.Equal(gems, Resources.get_amount(PlayerResourceType.CurrencyPremium));
		run_until(() => !boost.IsActive, 30 * 12);
		Assert.Equal(1f, boost.Value);

		// With the boosts the level allows running, and a magnet claw from a capsule running out (its offer waits for level
		// 5), the next offer is for one of the boosts the level allows.
		BoostManager.Instance.try_activate_boost(BoostType.ResourceMultiplier, BoostActivationType.Shop, 600f);
		BoostManager.Instance.try_activate_boost(BoostType.FastRope, BoostActivationType.Shop, 600f);
		BoostManager.Instance.try_activate_boost(BoostType.MagnetClaw, BoostActivationType.Capsule, 15f);
		offered = null;
		run_until(() => offered != null, 30 * 130);
		Assert.Contains(offered.BoostType, new[] { BoostType.ResourceMultiplier, BoostType.FastRope });
	}

	[Fact]
	public void the_magnet_claw_boost_pulls_the_nearest_objects_along_with_the_claw()
	{
		start_past_tutorials();
		enter_machine();
		// The claw's magnet bonus procs on this grip: the boost pulls the nearest objects toward the claw as it rises.
		ClawInventory.Current.add_attribute(ClawBonusType.BoostMagnetClaw).PointLimit = 3;
		grab(null);
		run_until(() => Rope.Instance.State == RopeState.Raising);
		Assert.True(BoostManager.Instance.get_boost(BoostType.MagnetClaw).IsActive);
		List<WorldObject> pulled = ClawManager.Current.EffectMagnet.PulledObjects;
		Assert.NotEmpty(pulled);
		Assert.All(pulled, o => Assert.Equal(AcquisitionType.BoostMagnetClaw, o.AcquisitionType));
		run_until(() => ClawManager.Current.State == ClawState.Idle && Rope.Instance.State == RopeState.Idle);

		// With every boost running (the most at once), a grip's boost bonus adds its time to one of them.
		ClawInventory.Current.add_attribute(ClawBonusType.BoostFastRope).PointLimit = 3;
		foreach (Boost boost in BoostManager.Instance.Boosts) boost.activate(BoostActivationType.Shop, 60f);
		grab_nothing();
		Assert.Equal(1, Statistics.get_num_activated(ClawBonusType.BoostFastRope));
		Assert.All(BoostManager.Instance.Boosts, b => Assert.True(b.IsActive));
	}

	[Fact]
	public void the_resource_multiplier_boost_doubles_the_bins_coins_but_not_xp()
	{
		start_past_tutorials();
		enter_machine();
		// The claw's multiplier bonus procs on this grip and the boost runs while the prize goes to the bin.
		ClawInventory.Current.add_attribute(ClawBonusType.BoostResourceMultiplier).PointLimit = 3;
		WorldObject prize = WorldObjectFactory.Instance.SpawnedObjects[0];
		int coins = Resources.get_amount(PlayerResourceType.CurrencyLimited);
		grab(prize);
		run_until(() => Rope.Instance.State == RopeState.WaitingAtBin);
		Assert.True(BoostManager.Instance.get_boost(BoostType.ResourceMultiplier).IsActive);
		drop_in_bin(prize);
		Assert.Equal(coins - 5 + 2 * 5, Resources.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.Equal(10, Resources.get_amount(PlayerResourceType.XP));
	}
}
