using System.Linq;
using UnityEngine;
using Xunit;

// The claw game's prize, claw and level jobs, from the start as the program joins them.
public class ClawScreenJobTests : GameTest
{
	static PlayerResourceManager Res { get { return PlayerResourceManager.Instance; } }

	// XP raises the level, each level gives its reward (coins, a capsule type, a machine),
	// the level-up popup waits while a new player's lobby tutorial shows, and rate-us is asked after it.
	[Fact]
	public void xp_raises_the_level_and_each_level_gives_its_reward()
	{
		start_claw_game();
		Res.add_amount(PlayerResourceType.XP, 100, PlayerResourceSource.Grab);
		Assert.Equal(2, Player.Instance.Level);
		Assert.True(CapsuleManager.Instance.is_unlocked(CapsuleType.Resource));
		Assert.True(PopupLevelUp.Pending);
		int coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		Res.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(4) - Res.get_amount(PlayerResourceType.XP), PlayerResourceSource.Grab);
		Assert.True(Res.get_amount(PlayerResourceType.CurrencyLimited) > coins);
		Assert.False(CapsuleManager.Instance.is_unlocked(CapsuleType.Boost));
		Assert.False(MachineManager.Instance.get_machine(MachineType.Boardwalk).Unlocked);

		Res.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(18) - Res.get_amount(PlayerResourceType.XP), PlayerResourceSource.Grab);
		Assert.Equal(18, Player.Instance.Level);
		Assert.True(CapsuleManager.Instance.is_unlocked(CapsuleType.Boost));
		Assert.True(MachineManager.Instance.get_machine(MachineType.Boardwalk).Unlocked);

		// A new player's lobby tutorial comes first; the popup then shows the level, a tap on it its reward, which is closed.
		Assert.False(PopupLevelUp.show_if_pending());
		PopupLevelUp popup = PopupManager.Instance.get<PopupLevelUp>();
		popup.show();
		Engine.run(30);
		Assert.True(PopupManager.Instance.is_active<PopupLevelUp>());
		tap(popup, "m_display_level", 60);
		tap(popup, "m_button_dismiss");
		Assert.False(PopupManager.Instance.is_active<PopupLevelUp>());
		Assert.True(PopupRateUs.Pending);
	}

	// A tap on the lobby's play button of the machine.
	static void enter_machine(MachineType type)
	{
		UICamera.Tap(System.Linq.Enumerable.First(Object.FindObjectsOfType<WidgetMachine>(), w => w.Machine.MachineType == type).TransformPlay.gameObject);
		Engine.run(120);
		Assert.True(Main.IsWorldSetup);
	}

	static void tap(Transform button) { UICamera.Tap(button.gameObject); Engine.run(30); }

	// A gift claw; the claws screen from the HUD and an attribute's info; an upgrade without enough tickets is refused, one with them raises
	// the level; leaving the screen equips the selected claw; selling a claw through its popup pays tickets.
	[Fact]
	public void claws_are_gifted_upgraded_with_tickets_equipped_and_sold()
	{
		Saves.returning_player();
		start_claw_game();
		enter_machine(MachineType.Arcade);
		ClawInventory inventory = ClawInventory.Instance;
		ClawSaveData starter = ClawInventory.Current;
		UICamera.Tap(GameObject.Find("GiftController/GiftButton"));
		ClawSaveData gift = ClawInventory.Current;
		Assert.NotSame(starter, gift);
		Assert.Equal(2, inventory.Claws.Count);
		Assert.Equal(4, gift.Attributes.Count);

		tap(UIManager.HUDBottom.TransformClaws);
		ScreenClaws screen = ScreenManager.Instance.get<ScreenClaws>();
		Assert.True(ScreenManager.Instance.is_active<ScreenClaws>());
		Assert.Same(gift, screen.SelectedClawData);
		UICamera.Tap(screen.GetComponentsInChildren<WidgetClawAttribute>()[0].gameObject);
		Assert.True(PopupManager.Instance.is_active<PopupClawAttribute>());
		PopupManager.Instance.get<PopupClawAttribute>().dismiss();
		int level = gift.Level;
		Assert.Equal(0, Res.get_amount(PlayerResourceType.CurrencyPrimary));
		tap(screen.TransformButtonUpgrade.GetChild(0));
		Assert.Equal(level, gift.Level);
		Assert.True(PopupManager.Instance.is_active<PopupPlayerResourceInfo>());
		PopupManager.Instance.get<PopupPlayerResourceInfo>().dismiss();

		int cost = ClawHelper.Instance.get_upgrade_cost(gift).ChangeAmount;
		Res.add_amount(PlayerResourceType.CurrencyPrimary, cost, PlayerResourceSource.Tutorial);
		tap(screen.TransformButtonUpgrade.GetChild(0));
		Assert.Equal(level + 1, gift.Level);
		Assert.Equal(0, Res.get_amount(PlayerResourceType.CurrencyPrimary));

		tap(screen, "ButtonLeft");
		Assert.Same(starter, screen.SelectedClawData);
		screen.dismiss();
		Engine.run(150);
		Assert.Same(starter, ClawInventory.Current);
		Assert.Equal("Current[000]Starter Claw", ClawManager.Current.name);

		// The level notice left pending at the start shows once the screen goes; the player closes it.
		PopupManager.Instance.get<PopupLevelUp>().dismiss();
		tap(UIManager.HUDBottom.TransformClaws);
		tap(screen, "ButtonRight");
		Assert.Same(gift, screen.SelectedClawData);
		int value = ClawHelper.Instance.get_sell_value(gift).ChangeAmount;
		// The confirmation is a timed popup: it is answered within its second.
		UICamera.Tap(screen.transform.Find("m_display_sell/Button").gameObject);
		Engine.run(5);
		Assert.True(PopupManager.Instance.is_active<PopupClawSell>());
		tap(PopupManager.Instance.get<PopupClawSell>(), "ButtonConfirm", 60);
		Assert.Same(starter, Assert.Single(inventory.Claws));
		Assert.Equal(value, Res.get_amount(PlayerResourceType.CurrencyPrimary));
	}

	// The HUD's prizes button shows the machine's prize lines; a prize's info popup exchanges one prize for tickets;
	// prizes sent into the bin fill a line, and a completed line levels up and raises its bonus.
	[Fact]
	public void prizes_sell_for_tickets_and_a_completed_prize_line_levels_up()
	{
		Saves.returning_player();
		start_claw_game();
		enter_machine(MachineType.Arcade);
		GameObject bin = Object.FindObjectOfType<WorldObjectAcquisitionBin>().gameObject;
		var prizes = PrizeManager.Instance.get_prizes(MachineType.Arcade, PrizeLineType.LineA);
		LootPrize first = prizes[0];
		bin.SendMessage("OnTriggerEnter", WorldObjectFactory.Instance.spawn(first).GetComponent<Collider>());
		Engine.run(60);
		Assert.Equal(1, first.PrizeCount);

		PopupManager.Instance.get<PopupLevelUp>().dismiss();
		tap(UIManager.HUDBottom.TransformPrizes);
		ScreenPrizeLines screen = ScreenManager.Instance.get<ScreenPrizeLines>();
		Assert.True(ScreenManager.Instance.is_active<ScreenPrizeLines>());
		Assert.Equal(MachineType.Arcade, screen.MachineType);
		UICamera.Tap(System.Linq.Enumerable.First(screen.GetComponentsInChildren<WidgetPrize>(), w => w.Prize == first).gameObject);
		Engine.run(5);
		Assert.True(PopupManager.Instance.is_active<PopupPrizeInfo>());
		tap(PopupManager.Instance.get<PopupPrizeInfo>(), "m_button_exchange", 0);
		Assert.Equal(0, first.PrizeCount);
		Assert.Equal(first.SellValue.ChangeAmount, Res.get_amount(PlayerResourceType.CurrencyPrimary));
		PopupManager.Instance.get<PopupPrizeInfo>().dismiss();
		screen.dismiss();
		Engine.run(30);

		PrizeLine line = PrizeLineManager.Instance.get_prize_line(MachineType.Arcade, PrizeLineType.LineA);
		float bonus = BonusManager.Instance.get_prize_line_bonus_float_value(line.BonusType);
		foreach (LootPrize prize in prizes)
			for (int n = prize.CurrentBonusLevelThreshold; n > 0; n--)
			{
				Assert.Equal(0, line.Level);
				bin.SendMessage("OnTriggerEnter", WorldObjectFactory.Instance.spawn(prize).GetComponent<Collider>());
				Engine.run(2);
			}
		Assert.Equal(1, line.Level);
		Assert.All(prizes, p => Assert.Equal(0, p.PrizeCount));
		Assert.True(BonusManager.Instance.get_prize_line_bonus_float_value(line.BonusType) > bonus);

		// In the machine, the toast plays the completion while the HUD waits; then the world and the HUD carry on and the claw
		// grabs again.
		ToastPrizeLine toast = UIManager.Toaster.GetComponentInChildren<ToastPrizeLine>(true);
		Assert.True(toast.IsCompleteChoreographyActive);
		Assert.True(UIManager.HUDBottom.InputDisabled);
		// No queued prize turns up in the machine while the world is paused.
		Assert.True(Main.IsWorldPaused);
		int shown = WorldObjectFactory.Instance.SpawnedObjects.Count(o => o.gameObject.activeSelf);
		for (int i = 0; i < 300 && Main.IsWorldPaused; i++) { Assert.Equal(shown, WorldObjectFactory.Instance.SpawnedObjects.Count(o => o.gameObject.activeSelf)); Engine.frame(); }
		for (int i = 0; i < 900 && toast.gameObject.activeSelf; i++) Engine.frame();
		Assert.False(toast.gameObject.activeSelf);
		PopupManager.Instance.dismiss_all();
		Engine.run(30);
		Assert.False(Main.IsWorldPaused);
		int coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		tap(UIManager.HUDBottom.TransformGrab);
		Assert.Equal(coins - MachineManager.CurrentMachine.GrabAttemptCost.ChangeAmount, Res.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.NotEqual(RopeState.Idle, Rope.Instance.State);
	}

	// The HUD's wheel button shows the prize wheel; a spin takes the free spin, else the gems it costs, and pays the
	// slot it lands on; the gem slot is the jackpot, a prize or claw slot shows its popup; a long enough swipe spins too.
	[Fact]
	public void the_prize_wheel_spins_for_a_free_spin_or_gems_and_pays_its_slot()
	{
		Saves.returning_player();
		start_claw_game();
		enter_machine(MachineType.Arcade);
		PopupManager.Instance.get<PopupLevelUp>().dismiss();
		tap(UIManager.HUDBottom.TransformWheel);
		ScreenPrizeWheel wheel = ScreenManager.Instance.get<ScreenPrizeWheel>();
		Assert.True(ScreenManager.Instance.is_active<ScreenPrizeWheel>());
		int coins = Res.get_amount(PlayerResourceType.CurrencyLimited), gems = Res.get_amount(PlayerResourceType.CurrencyPremium);
		Assert.Equal(1, Res.get_amount(PlayerResourceType.PrizeWheelSpin));
		PrizeWheelLogic logic = PrizeWheelLogic.Instance;
		logic.ForcedSlotType = PrizeWheelSlotType.CurrencyLimited00;
		UICamera.Tap(wheel.GetComponentInChildren<WidgetPrizeWheelInfo>().TransformButtonSpin.gameObject);
		Engine.run(300);
		Assert.Equal(0, Res.get_amount(PlayerResourceType.PrizeWheelSpin));
		Assert.True(Res.get_amount(PlayerResourceType.CurrencyLimited) > coins || Res.get_amount(PlayerResourceType.CurrencyPremium) > gems);

		// No free spin left: the next spin costs gems; this one lands on the jackpot, which pays its pot and starts anew.
		Res.add_amount(PlayerResourceType.CurrencyPremium, logic.CostPerSpin, PlayerResourceSource.Tutorial);
		gems = Res.get_amount(PlayerResourceType.CurrencyPremium);
		int jackpot = logic.JackpotValue;
		logic.ForcedSlotType = PrizeWheelSlotType.CurrencyPremium;
		UICamera.Tap(wheel.GetComponentInChildren<WidgetPrizeWheelInfo>().TransformButtonSpin.gameObject);
		Engine.run(300);
		Assert.Equal(gems - logic.CostPerSpin + jackpot, Res.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.Equal(ABVariables.PRIZE_WHEEL_JACKPOT_BASE.Value, logic.JackpotValue);
		// A tap anywhere on the jackpot clears it away.
		WidgetJackpot shown = wheel.GetComponentInChildren<WidgetJackpot>();
		tap(shown, "m_trigger_dismiss", 60);
		Assert.False(shown.gameObject.activeSelf);

		// A prize slot grants the prize its widget names, shown in the wheel's popup; a claw slot's capsule grants a claw.
		LootPrize prize = PrizeManager.Instance.get_prize("ArcadeLineA01");
		int count = prize.PrizeCount, claws = ClawInventory.Instance.Claws.Count;
		foreach (PrizeWheelSlotType slot in new[] { PrizeWheelSlotType.PrizeOne, PrizeWheelSlotType.Claw })
		{
			Res.add_amount(PlayerResourceType.CurrencyPremium, logic.CostPerSpin, PlayerResourceSource.Tutorial);
			logic.ForcedSlotType = slot;
			UICamera.Tap(wheel.GetComponentInChildren<WidgetPrizeWheelInfo>().TransformButtonSpin.gameObject);
			Engine.run(300);
			PopupPrizeWheel popup = PopupManager.Instance.get<PopupPrizeWheel>();
			Assert.True(PopupManager.Instance.is_active<PopupPrizeWheel>());
			if (slot == PrizeWheelSlotType.PrizeOne)
			{
				// The prize flies to its line; then the popup can be closed.
				tap(popup, "m_button_okay", 120);
				tap(popup, "m_button_dismiss");
				Assert.False(PopupManager.Instance.is_active<PopupPrizeWheel>());
			}
			else tap(popup, "m_button_spin");
		}
		Assert.Equal(count + 1, prize.PrizeCount);
		Assert.Equal(claws + 1, ClawInventory.Instance.Claws.Count);

		// A swipe that turns the wheel a quarter round or more spins it, from where the touch began on its input collider.
		Res.add_amount(PlayerResourceType.CurrencyPremium, logic.CostPerSpin, PlayerResourceSource.Tutorial);
		logic.ForcedSlotType = PrizeWheelSlotType.CurrencyLimited00;
		coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		UICamera.hoveredObject = ((Collider)typeof(ScreenPrizeWheel).GetField("m_input_collider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(wheel)).gameObject;
		Vector3 centre = UICamera.mainCamera.WorldToScreenPoint(wheel.GetComponentInChildren<SlotPrizeWheel>().transform.parent.position);
		for (int i = 0; i <= 6; i++)
		{
			float angle = i * 30f * Mathf.Deg2Rad;
			Input.add_touch(new Touch { phase = i == 0 ? TouchPhase.Began : i == 6 ? TouchPhase.Ended : TouchPhase.Moved, position = new Vector2(centre.x, centre.y) + 100f * new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) });
			Engine.run(1);
		}
		Engine.run(300);
		Assert.True(Res.get_amount(PlayerResourceType.CurrencyLimited) > coins);
	}

	// A mystery capsule sent into the bin grants nothing at once; its popup offers the reward, which a request grants.
	[Fact]
	public void a_mystery_capsule_offers_its_reward_in_its_popup()
	{
		Saves.returning_player();
		start_claw_game();
		enter_machine(MachineType.Arcade);
		PopupManager.Instance.get<PopupLevelUp>().dismiss();
		Engine.run(30);
		LootCapsuleMysteryReward capsule = (LootCapsuleMysteryReward)CapsuleManager.Instance.get_capsule("ArcadeCapsuleMysteryReward");
		int coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		Object.FindObjectOfType<WorldObjectAcquisitionBin>().SendMessage("OnTriggerEnter", WorldObjectFactory.Instance.spawn(capsule).GetComponent<Collider>());
		Engine.run(150);
		Assert.Same(capsule, PopupMysteryReward.PendingLootEventData.loot);
		RewardResource reward = (RewardResource)Assert.Single(capsule.Rewards);
		Assert.Equal(coins, Res.get_amount(PlayerResourceType.CurrencyLimited));

		// The popup shows at the manager's next pending check; asking for the reward grants it.
		Assert.True(PopupMysteryReward.show_if_pending());
		Engine.run(90);
		Assert.True(PopupManager.Instance.is_active<PopupMysteryReward>());
		Assert.False(PopupManager.Instance.get<PopupMysteryReward>().InputDisabled); // the box has flown to its reward
		tap(PopupManager.Instance.get<PopupMysteryReward>(), "ButtonRequest");
		Assert.Equal(coins + reward.Amount, Res.get_amount(PlayerResourceType.CurrencyLimited));
	}
}
