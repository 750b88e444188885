/*
 * Builds small worlds from the game's own managers, with their serialized fields set by name. The
 * tests check levels, prize lines, the prize wheel, claw upgrades, capsule unlocks, boosts, saving
 * and one claw grab. Each test builds inside Engine.build, calls on_setup before load, and counts
 * frames at thirty per second. Handlers added to the game's static events are removed in finally
 * blocks so later tests don't receive them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The claw game's world: the rules its jobs rest on, through the game's own managers built as a scene holds them.
public class WorldTests : GameTest
{
	// The managers' on_setup listeners stay on static events (the game never leaves its scene); drop those of this
	// test's objects so that the next test does not reach them.
	static T add<T>(string name, Component parent, params (string field, object value)[] fields) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		T component = go.AddComponent<T>();
		// Each (field, value) pair is written by name through Scenes.set, as the scene's
		// serialized data would set it.
		foreach (var (field, value) in fields) Scenes.set(component, field, value);
		return component;
	}

	// An instance of a private serialized class of the game's, with its fields set.
	static object nested(Type outer, string name, params (string field, object value)[] fields)
	{
		// The nested type is private, so it is looked up with NonPublic and created with nonPublic
		// set to true, which lets Activator use a non-public constructor.
		object instance = Activator.CreateInstance(outer.GetNestedType(name, BindingFlags.NonPublic), true);
		foreach (var (field, value) in fields) Scenes.set(instance, field, value);
		return instance;
	}

	static IList list_of(Type outer, string name, params object[] items)
	{
		// Built as a List of the nested type itself, since a List<object> would not match the
		// field's type.
		IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(outer.GetNestedType(name, BindingFlags.NonPublic)));
		foreach (object item in items) list.Add(item);
		return list;
	}

	// The player and its resources: level 1 needs 100 XP, each next level twice the last (totals 100, 300, 700...),
	// up to level 12; each level-up rewards 5 primary currency.
	static void build_player(int primary = 0)
	{
		PlayerResourceManager resources = add<PlayerResourceManager>("PlayerResourceManager", null);
		// The three resources the tests read. Each has its own save key, and only the primary
		// currency gets a starting amount.
		add<PlayerResourceXP>("XP", resources, ("m_type", PlayerResourceType.XP), ("m_save_key_id", "XP"));
		add<PlayerResource>("Primary", resources, ("m_type", PlayerResourceType.CurrencyPrimary), ("m_save_key_id", "Primary"), ("m_starting_amount", primary));
		add<PlayerResource>("Premium", resources, ("m_type", PlayerResourceType.CurrencyPremium), ("m_save_key_id", "Premium"));

		RewardLevelResource level_reward = new RewardLevelResource(null, PlayerResourceSource.LevelUpReward, new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, 0));
		Scenes.set(level_reward, "m_base_value", 5);
		add<LevelRewardManager>("LevelRewardManager", null, ("m_looping_level_rewards", new[] { level_reward }));

		Type player = typeof(Player);
		// The level definitions are private nested types, so nested and list_of build them and
		// their lists.
		add<Player>("Player", null, ("m_level_cap", 12), ("m_round_multiple", 10),
			("m_manual_definitions", list_of(player, "LevelDefinitionManual", nested(player, "LevelDefinitionManual", ("m_level", 1), ("m_xp_requirement", 100)))),
			("m_multiplier_definitions", list_of(player, "LevelDefinitionMultiplier", nested(player, "LevelDefinitionMultiplier", ("m_level_start", 2), ("m_level_end", 12), ("m_xp_multiplier", 2f)))));
		add<BonusManager>("BonusManager", null, ("m_facebook_friend_bonuses", new FacebookFriendBonus[0]));
	}

	// As Main sets the world up: on_setup, then load.
	static void setup_player()
	{
		PlayerResourceManager.Instance.on_setup();
		Player.Instance.on_setup();
		PlayerResourceManager.Instance.load();
		Player.Instance.load();
	}

	static void build_machines()
	{
		add<WorldObjectFactory>("WorldObjectFactory", null);
		MachineManager machines = add<MachineManager>("MachineManager", null);
		add<Machine>("Arcade", machines, ("m_machine_type", MachineType.Arcade));
	}

	static int amount(PlayerResourceType type) { return PlayerResourceManager.Instance.get_amount(type); }

	[Fact]
	public void xp_raises_the_level_through_each_threshold_up_to_the_cap()
	{
		Engine.build(() => build_player());
		setup_player();
		List<int> levels = new List<int>();
		Action<int> on_level = level => levels.Add(level);
		Player.on_level_increased_event += on_level;
		try
		{
			Assert.Equal(1, Player.Instance.Level);
			// 99 XP stays under the 100 needed, so the level stays at 1.
			PlayerResourceManager.Instance.add_amount(PlayerResourceType.XP, 99, PlayerResourceSource.Invalid);
			Assert.Equal(1, Player.Instance.Level);

			// 251 more makes 350. That passes 100 (level 2) and 300 (level 3) but stays under 700,
			// so the event fires for 2 and 3, and at 5 primary per level-up, 10 is paid in all.
			PlayerResourceManager.Instance.add_amount(PlayerResourceType.XP, 251, PlayerResourceSource.Invalid);
			Assert.Equal(3, Player.Instance.Level);
			Assert.Equal(new[] { 2, 3 }, levels);
			Assert.Equal(10, amount(PlayerResourceType.CurrencyPrimary));
			// Progress inside level 3 runs from 300 to 700: (350 - 300) / 400 = 0.125.
			Assert.Equal(0.125f, Player.Instance.get_progress_from_xp(350), 3);

			// A huge gain stops at the cap of 12, where progress reads as full.
			PlayerResourceManager.Instance.add_amount(PlayerResourceType.XP, 10000000, PlayerResourceSource.Invalid);
			Assert.Equal(12, Player.Instance.Level);
			Assert.True(Player.Instance.IsAtLevelCap);
			Assert.Equal(1f, Player.Instance.get_progress_from_xp(amount(PlayerResourceType.XP)));
		}
		finally { Player.on_level_increased_event -= on_level; }
	}

	[Fact]
	public void prize_line_levels_up_when_every_prize_reaches_its_threshold()
	{
		LootPrize bear = null, duck = null;
		PrizeLine line = null;
		Engine.build(() =>
		{
			build_machines();
			PrizeManager prizes = add<PrizeManager>("PrizeManager", null);
			// One threshold per line level: one of each prize for the first level, two for the
			// second, then one for each of the five after.
			int[] thresholds = { 1, 2, 1, 1, 1, 1, 1 };
			bear = add<LootPrize>("Bear", prizes, ("m_machine_type", MachineType.Arcade), ("m_prize_line_type", PrizeLineType.LineA), ("m_bonus_level_thresholds", thresholds));
			duck = add<LootPrize>("Duck", prizes, ("m_machine_type", MachineType.Arcade), ("m_prize_line_type", PrizeLineType.LineA), ("m_bonus_level_thresholds", thresholds));
			PrizeLineManager lines = add<PrizeLineManager>("PrizeLineManager", null);
			line = add<PrizeLine>("Animals", lines, ("m_machine_type", MachineType.Arcade), ("m_prize_line_type", PrizeLineType.LineA));
		});
		PrizeManager.Instance.on_setup();
		PrizeLineManager.Instance.on_setup();
		MachineManager.Instance.set_current_machine(MachineType.Arcade);
		List<AcquisitionType> completions = new List<AcquisitionType>();
		int all_complete = 0;
		Action<PrizeLine, AcquisitionType> on_complete = (l, type) => completions.Add(type);
		Action on_all = () => all_complete++;
		PrizeLine.on_prize_line_complete_event += on_complete;
		PrizeLineManager.on_all_current_prize_lines_complete_event += on_all;
		try
		{
			// Two bears alone don't level the line, because the duck has none.
			bear.on_acquisition(AcquisitionType.ClawGrab);
			bear.on_acquisition(AcquisitionType.ClawGrab);
			Assert.Equal(0, line.Level);

			// The duck's first acquisition meets the threshold of 1 for both prizes, so the line
			// reaches level 1 and reports the acquisition type that finished it. Each count then
			// drops by the threshold: bear 2 - 1 = 1, duck 1 - 1 = 0.
			duck.on_acquisition(AcquisitionType.Touch);
			Assert.Equal(1, line.Level);
			Assert.Equal(new[] { AcquisitionType.Touch }, completions);
			Assert.Equal(1, bear.PrizeCount);
			Assert.Equal(0, duck.PrizeCount);
			Assert.Equal(2, bear.CurrentBonusLevelThreshold);

			bear.PrizeCount = 10;
			duck.PrizeCount = 9;
			// This grab brings the duck to 10. The line then passes five more thresholds at once
			// (2, 1, 1, 1, 1), for six completions in all, leaving each prize with 10 - 6 = 4, and
			// the all-lines-complete event fires once.
			duck.on_acquisition(AcquisitionType.ClawGrab);
			Assert.Equal(PrizeLine.MAX_LEVEL, line.Level);
			Assert.True(PrizeLineManager.Instance.is_complete(MachineType.Arcade));
			Assert.Equal(6, completions.Count);
			Assert.Equal(1, all_complete);
			Assert.Equal(4, bear.PrizeCount);
			Assert.Equal(4, duck.PrizeCount);

			// A line at its last level records no further completion.
			duck.on_acquisition(AcquisitionType.ClawGrab);
			Assert.Equal(6, completions.Count);
		}
		finally
		{
			PrizeLine.on_prize_line_complete_event -= on_complete;
			PrizeLineManager.on_all_current_prize_lines_complete_event -= on_all;
		}
	}

	[Fact]
	public void prize_wheel_picks_its_slot_and_resets_the_jackpot_only_when_it_is_won()
	{
		LootPrize bear = null;
		SlotPrizeWheel prize_slot = null, jackpot_slot = null;
		Engine.build(() =>
		{
			build_player();
			add<PrizeWheelLogic>("PrizeWheelLogic", null);
			bear = add<LootPrize>("Bear", add<PrizeManager>("PrizeManager", null));
			prize_slot = add<SlotPrizeWheel>("Slot0", null, ("m_type", PrizeWheelSlotType.PrizeOne));
			jackpot_slot = add<SlotPrizeWheel>("Slot1", null, ("m_type", PrizeWheelSlotType.CurrencyPremium));
		});
		setup_player();
		new GameObject("BearWidget").transform.SetParent(prize_slot.WidgetAttach, false);
		SlotPrizeWheel[] slots = { prize_slot, jackpot_slot };
		PrizeWheelLogic wheel = PrizeWheelLogic.Instance;
		// The jackpot's starting value and growth step come from AB variables, and the checks
		// below are written in terms of them.
		int jackpot_base = ABVariables.PRIZE_WHEEL_JACKPOT_BASE.Value, increment = ABVariables.PRIZE_WHEEL_JACKPOT_INCREMENT.Value;

		// Picking the prize slot hands it the only LootPrize in this world, the bear. After two
		// such picks the jackpot stands at base + 2 × increment.
		Assert.Same(prize_slot, wheel.determine_slot(slots, 0));
		Assert.Same(bear, prize_slot.Loot);
		Assert.Same(prize_slot, wheel.determine_slot(slots, 0));
		Assert.Equal(jackpot_base + 2 * increment, wheel.JackpotValue);
		// With 2 as its second argument, the call picks no slot.
		Assert.Null(wheel.determine_slot(slots, 2));

		// The jackpot slot's quantity is expected to equal the jackpot value at this moment.
		wheel.determine_quantities(slots);
		Assert.Equal(jackpot_base + 2 * increment, jackpot_slot.Quantity);
		// Forcing the premium slot overrides the pick. The force is cleared after one use, and
		// winning resets the jackpot to its base.
		wheel.ForcedSlotType = PrizeWheelSlotType.CurrencyPremium;
		Assert.Same(jackpot_slot, wheel.determine_slot(slots, 0));
		Assert.Equal(PrizeWheelSlotType.Invalid, wheel.ForcedSlotType);
		Assert.Equal(jackpot_base, wheel.JackpotValue);

		// The slot keeps the quantity set before the reset, so acquiring its loot pays base + 2 ×
		// increment premium.
		jackpot_slot.Loot.on_acquisition(AcquisitionType.PrizeWheel);
		Assert.Equal(jackpot_base + 2 * increment, amount(PlayerResourceType.CurrencyPremium));
	}

	[Fact]
	public void claw_upgrade_costs_more_each_level_and_sells_for_its_appraisal()
	{
		ClawInventory inventory = null;
		Engine.build(() =>
		{
			build_player(90);
			// Two attribute points per claw level. The appraisal settings feed get_sell_value, and
			// the generation machine limit list is left empty.
			add<ClawHelper>("ClawHelper", null, ("m_attribute_points_per_level", 2), ("m_appraisal_value_min", 10), ("m_appraisal_level_modifier", 0.5f),
				("m_appraisal_level_limit_modifier", 0.25f), ("m_appraisal_ceiling_multiple", 5), ("m_generation_machine_limits", list_of(typeof(ClawHelper), "GenerationMachineLimit")));
			inventory = add<ClawInventory>("ClawInventory", null);
		});
		setup_player();
		ClawSaveData claw = new ClawSaveData(), spare = new ClawSaveData();
		// Point limits of 4 and 2 sum to 6, which at two points a level gives a level limit of 3.
		// The 2 points already in the first attribute make the claw level 1.
		claw.add_attribute(ClawBonusType.PlayerResourceRandom).PointLimit = 4;
		claw.Attributes[0].Points = 2;
		claw.add_attribute(ClawBonusType.BoostResourceMultiplier).PointLimit = 2;
		inventory.add(claw, AcquisitionType.ClawGrab);
		inventory.add(spare, AcquisitionType.ClawGrab);
		ClawHelper helper = ClawHelper.Instance;

		Assert.Equal(1, claw.Level);
		Assert.Equal(3, claw.LevelLimit);
		Assert.Equal(new[] { 20, 40, 60 }, new[] { helper.get_upgrade_cost(0).ChangeAmount, helper.get_upgrade_cost(1).ChangeAmount, helper.get_upgrade_cost(2).ChangeAmount });
		Assert.Equal(35, helper.get_sell_value(claw).ChangeAmount);

		// From level 1 the upgrade costs 40, leaving 90 - 40 = 50 primary and the claw at level 2.
		claw.upgrade();
		Assert.Equal(2, claw.Level);
		Assert.Equal(50, amount(PlayerResourceType.CurrencyPrimary));
		// The next upgrade costs 60 with only 50 at hand, so it is refused and nothing is spent.
		claw.upgrade();
		Assert.Equal(2, claw.Level);
		Assert.Equal(50, amount(PlayerResourceType.CurrencyPrimary));

		PlayerResourceManager.Instance.add_amount(PlayerResourceType.CurrencyPrimary, 10, PlayerResourceSource.Invalid);
		// With 60 the upgrade to level 3 goes through, spends all of it and brings the points to 3
		// × 2 = 6, filling both limits.
		claw.upgrade();
		Assert.Equal(3, claw.Level);
		Assert.Equal(6, claw.Attributes[0].Points + claw.Attributes[1].Points);
		Assert.Equal(0, amount(PlayerResourceType.CurrencyPrimary));

		// At level 3 the sell value has risen from 35 to 60, paid out in primary currency.
		Assert.Equal(60, helper.get_sell_value(claw).ChangeAmount);
		Assert.True(inventory.sell_claw(claw));
		Assert.Equal(60, amount(PlayerResourceType.CurrencyPrimary));
		// Once the sold claw is gone, the spare is the only one left, and selling it is refused.
		Assert.False(inventory.sell_claw(spare));
		Assert.Single(inventory.Claws);
	}

	[Fact]
	public void capsules_unlock_by_level_or_grabs_and_stay_unlocked()
	{
		LootCapsuleClaw claw_capsule = null;
		LootCapsuleBoost boost_capsule = null;
		Engine.build(() =>
		{
			build_player();
			build_machines();
			// Two locks: the claw lock's unlock level is read from an AB variable below, and the
			// boost lock opens after 5 grab attempts. No lock is listed for the resource capsule
			// type.
			CapsuleManager capsules = add<CapsuleManager>("CapsuleManager", null, ("m_capsule_locks", new[] { new CapsuleLock(), new CapsuleLock() }));
			Scenes.set(capsules.CapsuleLocks[0], "m_capsule_type", CapsuleType.Claw);
			Scenes.set(capsules.CapsuleLocks[1], "m_capsule_type", CapsuleType.Boost);
			Scenes.set(capsules.CapsuleLocks[1], "m_unlock_grabs", 5);
			claw_capsule = add<LootCapsuleClaw>("ClawCapsule", capsules, ("m_machine_type", MachineType.Arcade), ("m_resource_id", new ResourceID(1)));
			boost_capsule = add<LootCapsuleBoost>("BoostCapsule", capsules, ("m_machine_type", MachineType.Arcade), ("m_resource_id", new ResourceID(2)));
			// A third capsule with no resource id; get_current_capsules is expected to count only
			// the other two.
			add<LootCapsuleBoost>("Unnamed", capsules, ("m_machine_type", MachineType.Arcade));
		});
		setup_player();
		CapsuleManager manager = CapsuleManager.Instance;
		manager.on_setup();
		manager.load();
		MachineManager.Instance.set_current_machine(MachineType.Arcade);

		int claw_level = ABVariables.CAPSULE_CLAW_UNLOCK_LEVEL.Value;
		Assert.Equal(claw_level, manager.get_unlock_level(CapsuleType.Claw));
		Assert.Equal(2, manager.get_current_capsules().Count);
		Assert.False(claw_capsule.IsUnlocked);
		Assert.Null(manager.get_random_capsule<LootCapsuleClaw>());

		// Giving exactly the XP total for the unlock level raises the player to it and unlocks the
		// claw capsule.
		PlayerResourceManager.Instance.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(claw_level), PlayerResourceSource.Invalid);
		Assert.True(claw_capsule.IsUnlocked);
		Assert.Same(claw_capsule, manager.get_random_capsule<LootCapsuleClaw>());

		// The boost lock opens at 5 grab attempts, not at 4.
		Statistics.NumGrabAttempts = 4;
		Assert.False(boost_capsule.IsUnlocked);
		Statistics.NumGrabAttempts = 5;
		Assert.True(boost_capsule.IsUnlocked);
		Assert.False(manager.is_unlocked(CapsuleType.Resource));

		// The unlock is saved, so it outlasts the grab count dropping back to 0.
		manager.save();
		Statistics.NumGrabAttempts = 0;
		manager.load();
		Assert.True(boost_capsule.IsUnlocked);
	}

	[Fact]
	public void boost_counts_down_while_the_world_runs_and_multiplies_bin_rewards_while_active()
	{
		Engine.build(() =>
		{
			build_player();
			add<ClawManager>("ClawManager", null);
			BoostManager boosts = add<BoostManager>("BoostManager", null, ("m_offers", new List<BoostOffer>()), ("m_expires_until_step", 1), ("m_max_active_boosts", 3));
			// Multiplies by 2 while active and by 1 otherwise.
			add<Boost>("Doubler", boosts, ("m_type", BoostType.ResourceMultiplier), ("m_active_value", 2f), ("m_inactive_value", 1f));
		});
		setup_player();
		BoostManager.Instance.on_setup();
		int deactivated = 0;
		Action<Boost> on_deactivated = b => deactivated++;
		Boost.on_boost_deactivated_event += on_deactivated;
		try
		{
			Boost boost = BoostManager.Instance.try_activate_boost(BoostType.ResourceMultiplier, BoostActivationType.Capsule);
			float duration = ABVariables.BOOST_DURATION_RESOURCE_MULTIPLIER.Value;
			Assert.Equal(duration, boost.TimeRemaining);
			// Thirty frames take one second off the time left.
			Engine.run(30);
			Assert.Equal(duration - 1f, boost.TimeRemaining, 3);

			// While the manager is paused, thirty frames take nothing off.
			BoostManager.Instance.IsPaused = true;
			Engine.run(30);
			Assert.Equal(duration - 1f, boost.TimeRemaining, 3);
			BoostManager.Instance.IsPaused = false;

			// A bin reward of 10 primary is doubled to 20 while the boost is active.
			new RewardResourceBin(null, new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, 10)).activate();
			Assert.Equal(20, amount(PlayerResourceType.CurrencyPrimary));

			// Enough frames to run out the rest of the duration. The boost ends once, and the next
			// bin reward pays its plain 10, bringing the total to 30.
			Engine.run((int)(duration * 30) + 1);
			Assert.False(boost.IsActive);
			Assert.Equal(1, deactivated);
			new RewardResourceBin(null, new PlayerResourceChangeData(PlayerResourceType.CurrencyPrimary, 10)).activate();
			Assert.Equal(30, amount(PlayerResourceType.CurrencyPrimary));
		}
		finally { Boost.on_boost_deactivated_event -= on_deactivated; }
	}

	[Fact]
	public void a_versioned_manager_gets_its_state_back_through_the_save_file()
	{
		Engine.build(() => build_player());
		setup_player();
		// 350 XP is past the 300 total for level 3.
		PlayerResourceManager.Instance.add_amount(PlayerResourceType.CurrencyPremium, 42, PlayerResourceSource.Invalid);
		PlayerResourceManager.Instance.add_amount(PlayerResourceType.XP, 350, PlayerResourceSource.Invalid);
		PlayerResourceManager.Instance.save();
		Player.Instance.save();
		SaveSystem.save_game_state("GrabToy");

		// The rebuilt player starts with nothing the test set, so premium 42 and level 3 are
		// expected to come back from the file.
		Engine.reset();
		Engine.build(() => build_player());
		List<string> load_events = new List<string>();
		Action on_started = () => load_events.Add("started");
		Action<bool> on_finished = ok => load_events.Add("finished " + ok);
		SaveSystem.on_load_game_state_started_event += on_started;
		SaveSystem.on_load_game_state_finished_event += on_finished;
		try
		{
			SaveSystem.load_game_state("GrabToy");
			// load_game_state runs before setup_player's on_setup and load calls.
			setup_player();
			Assert.Equal(new[] { "started", "finished True" }, load_events);
			Assert.Equal(42, amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(3, Player.Instance.Level);

			// No file was saved as Other, so this load raises started again (index 2) and then
			// finished with false (index 3).
			SaveSystem.load_game_state("Other");
			Assert.Equal("finished False", load_events[3]);
		}
		finally
		{
			SaveSystem.on_load_game_state_started_event -= on_started;
			SaveSystem.on_load_game_state_finished_event -= on_finished;
		}
	}

	[Fact]
	public void grab_slips_open_on_the_lift_only_when_the_forced_failure_roll_fails_it()
	{
		// Level 3 fails 3.5% of grabs, times the prize's difficulty of 100: always. Level 1 never fails.
		Assert.True(slips_on_the_lift(3, false));
		Assert.False(slips_on_the_lift(1, false));
		Assert.False(slips_on_the_lift(3, true));
	}

	// One grab of a prize under the claw in a fresh world: lowers the rope onto the floor, closes, lifts to the top.
	// True when the claw opened on the way up.
	bool slips_on_the_lift(int level, bool skip_failure_check)
	{
		// Each call starts from an empty world, so the three grabs in the test don't see each
		// other's objects.
		drop_listeners();
		Engine.reset();
		// Layers 8 and 9 are named WorldObject and MachineBoundaryFloor. The prize goes on 8 and
		// the floor on 9, and the halt trigger targets the floor's layer by that name.
		LayerMask.set_layer_name(8, "WorldObject");
		LayerMask.set_layer_name(9, "MachineBoundaryFloor");
		Rope rope = null;
		ClawLogic claw = null;
		ClawGripDetector detector = null;
		Animation animation = null;
		RopeHaltTrigger halt = null;
		SphereCollider prize = null, floor = null;
		Engine.build(() =>
		{
			build_player();
			build_machines();
			add<SoundManager>("SoundManager", null);
			ClawManager claws = add<ClawManager>("ClawManager", null);
			BoostManager boosts = add<BoostManager>("BoostManager", null, ("m_offers", new List<BoostOffer>()), ("m_expires_until_step", 1), ("m_max_active_boosts", 3));
			add<Boost>("FastRope", boosts, ("m_type", BoostType.FastRope), ("m_inactive_value", 1f));
			add<Boost>("MagnetClaw", boosts, ("m_type", BoostType.MagnetClaw), ("m_inactive_value", 1f));
			rope = add<Rope>("Rope", null, ("m_vertical_speed", 2f), ("m_min_raise_percent", 0.01f), ("m_minimum_drop_distance", 2f));
			add<CharacterJoint>("Joint", rope);
			halt = add<RopeHaltTrigger>("HaltTrigger", rope, ("m_target_layer_name", "MachineBoundaryFloor"));

			// Close and slip speeds are 1, with m_max_close at 1 and m_slip_open_min at 0.5; the
			// checks at the end compare the close clip's time with these two values.
			claw = add<ClawLogic>("Claw", claws, ("m_close_speed", 1f), ("m_max_close", 1f), ("m_slip_speed", 1f), ("m_slip_open_min", 0.5f),
				("m_arm_colliders", new List<Collider>()), ("m_assist_colliders", new List<Collider>()));
			claw.gameObject.AddComponent<Rigidbody>();
			animation = claw.gameObject.AddComponent<Animation>();
			Scenes.set(claw, "m_animation", animation);
			// The claw hangs at (0, 3, 0), and the bear is placed at the same point so that the
			// grip detector overlaps it.
			claw.transform.position = new Vector3(0f, 3f, 0f);
			detector = add<ClawGripDetector>("GripDetector", claw);
			detector.gameObject.AddComponent<SphereCollider>().radius = 0.5f;
			Scenes.set(claw, "m_grip_detector", detector);
			Scenes.set(claws, "m_current_claw", claw);

			LootPrize bear = add<LootPrize>("Bear", add<PrizeManager>("PrizeManager", null), ("m_difficulty", 100f), ("m_bonus_level_thresholds", new[] { 2 }));
			WorldObject world_object = add<WorldObject>("BearObject", null);
			world_object.gameObject.layer = 8;
			world_object.transform.position = claw.transform.position;
			prize = world_object.gameObject.AddComponent<SphereCollider>();
			world_object.gameObject.AddComponent<Rigidbody>();
			world_object.gameObject.AddComponent<MeshRenderer>();
			world_object.LootReference = bear;
			floor = new GameObject("Floor").AddComponent<SphereCollider>();
			floor.gameObject.layer = 9;
		});
		setup_player();
		// The XP total for the given level puts the player at that level, which sets the failure
		// chance.
		PlayerResourceManager.Instance.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(level), PlayerResourceSource.Invalid);
		BoostManager.Instance.on_setup();
		rope.on_world_setup();
		claw.on_world_setup();
		// The machine's logic: rope limits from (0, 0, 0) to (4, 5, 4), the bin just outside the near left corner.
		MachineManager.Instance.set_current_machine(MachineType.Arcade);
		// set_current_machine is called once so that CurrentLogic can be read. It is called a
		// second time after the markers are set on the logic object.
		MachineLogic logic = MachineManager.CurrentLogic;
		foreach (var (field, position) in new[] { ("m_rope_limit_near_lower_left", Vector3.zero), ("m_rope_limit_far_upper_right", new Vector3(4f, 5f, 4f)), ("m_acquisition_bin_center", new Vector3(-1f, 0f, -1f)) })
		{
			// Each limit is a Transform placed at its position under the logic object and written
			// into the field of the same name.
			Transform marker = new GameObject(field).transform;
			marker.SetParent(logic.transform, false);
			marker.position = position;
			Scenes.set(logic, field, marker);
		}
		MachineManager.Instance.set_current_machine(MachineType.Arcade);
		Engine.run(2);

		// The grip detector is told the prize entered it, as a physics trigger would be.
		detector.SendMessage("OnTriggerEnter", prize);
		// Set after the prize is gripped and before the drop; the check at the end expects the
		// grab to clear it.
		claw.DisableNextForcedFailureCheck = skip_failure_check;
		Assert.True(rope.lower());
		// Fifteen frames of lowering, half a second, before the floor trigger halts the rope.
		Engine.run(15);
		halt.SendMessage("OnTriggerEnter", floor);
		AnimationState close = animation[claw.CloseClipName];
		float lowest_on_lift = float.MaxValue;
		// Runs up to 300 frames, ten seconds, until the rope starts wiggling, keeping the lowest
		// close-clip time seen while the claw waits for the raise.
		for (int frame = 0; frame < 300 && rope.State != RopeState.Wiggling; frame++)
		{
			Engine.run(1);
			if (claw.State == ClawState.WaitingForRaise) lowest_on_lift = Mathf.Min(lowest_on_lift, close.time);
		}
		Assert.Equal(RopeState.Wiggling, rope.State);
		Assert.False(claw.DisableNextForcedFailureCheck);
		// The claw never opens below m_slip_open_min of 0.5, and a time under m_max_close of 1
		// means it opened on the way up.
		Assert.True(lowest_on_lift >= 0.5f);
		return lowest_on_lift < 1f;
	}
}
