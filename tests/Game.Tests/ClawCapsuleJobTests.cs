using UnityEngine;
using Xunit;

// The claw game's capsule and rate-us jobs, from the start as the program joins them.
public class ClawCapsuleJobTests : GameTest
{
	static PlayerResourceManager Res { get { return PlayerResourceManager.Instance; } }

	static void enter_arcade()
	{
		UICamera.Tap(System.Linq.Enumerable.First(Object.FindObjectsOfType<WidgetMachine>(), w => w.Machine.MachineType == MachineType.Arcade).TransformPlay.gameObject);
		Engine.run(120);
		Assert.True(Main.IsWorldSetup);
		PopupManager.Instance.get<PopupLevelUp>().dismiss();
		Engine.run(30);
	}

	// The OnTriggerEnter message the engine sends when the capsule drops into the bin.
	static void into_bin(string capsule)
	{
		Object.FindObjectOfType<WorldObjectAcquisitionBin>().SendMessage("OnTriggerEnter", WorldObjectFactory.Instance.spawn(CapsuleManager.Instance.get_capsule(capsule)).GetComponent<Collider>());
		Engine.run(150);
	}

	// A claw capsule adds a claw, a boost capsule starts its boost, a resource capsule pays its coins;
	// declining a mystery capsule's popup grants nothing and counts the decline.
	[Fact]
	public void capsules_in_the_bin_give_their_rewards_and_a_declined_mystery_reward_gives_nothing()
	{
		Saves.returning_player();
		start_claw_game();
		enter_arcade();
		int claws = ClawInventory.Instance.Claws.Count;
		into_bin("ArcadeCapsuleClaw");
		Assert.Equal(claws + 1, ClawInventory.Instance.Claws.Count);
		Assert.False(BoostManager.Instance.get_boost(BoostType.FastRope).IsActive);
		into_bin("ArcadeCapsuleBoostFastRope");
		Assert.True(BoostManager.Instance.get_boost(BoostType.FastRope).IsActive);
		int coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		into_bin("ArcadeCapsuleResource");
		Assert.InRange(Res.get_amount(PlayerResourceType.CurrencyLimited) - coins, 10, 30);

		PopupManager.Instance.dismiss_all();
		Engine.run(30);
		coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		into_bin("ArcadeCapsuleMysteryReward");
		PopupMysteryReward.show_if_pending();
		Engine.run(90);
		Assert.True(PopupManager.Instance.is_active<PopupMysteryReward>());
		tap(PopupManager.Instance.get<PopupMysteryReward>(), "ButtonDecline");
		Assert.Equal(1, LootCapsuleMysteryReward.NumDeclineVideo);
		Assert.Equal(coins, Res.get_amount(PlayerResourceType.CurrencyLimited));
	}

	// Level 10 unlocks the claws; its level-up popup's reward page flies the claw to its button and closes by
	// its button, and the claw capsule tutorial then spawns the first machine's claw capsule and focuses on it.
	[Fact]
	public void level_10_shows_its_claw_reward_and_its_tutorial_spawns_the_claw_capsule()
	{
		Saves.returning_player();
		SaveSystem.set_bool(TutorialManager.TUTORIAL_PREFIX_SAVE_KEY + typeof(TutorialCapsuleUnlock02), false);
		SaveSystem.save_game_state("GrabToy");
		start_claw_game();
		enter_arcade();
		Res.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(10) - Res.get_amount(PlayerResourceType.XP), PlayerResourceSource.Grab);
		PopupManager.Instance.show_pending_popups();
		Engine.run(60);
		PopupLevelUp popup = PopupManager.Instance.get<PopupLevelUp>();
		Assert.True(PopupManager.Instance.is_active<PopupLevelUp>());
		tap(popup, "m_display_level", 120);
		tap(popup, "m_button_dismiss");
		Assert.False(PopupManager.Instance.is_active<PopupLevelUp>());
		Engine.run(30);
		Assert.True(TutorialManager.Instance.is_active<TutorialCapsuleUnlock02>());
		Assert.Contains(WorldObjectFactory.Instance.SpawnedObjects, o => o.LootReference.UniqueID == "ArcadeCapsuleClaw");
	}

	// Levels up to the level and closes its popup and whatever else comes up with it (some popups follow the clock);
	// true when rate-us was asked on the way.
	static bool level_up_to(int level)
	{
		bool asked = false;
		System.Action<PopupBase> shown = popup => asked |= popup is PopupRateUs;
		PopupBase.on_popup_show_event += shown;
		Res.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(level) - Res.get_amount(PlayerResourceType.XP), PlayerResourceSource.Grab);
		PopupManager.Instance.show_pending_popups();
		for (int i = 0; i < 6; i++)
		{
			Engine.run(60);
			foreach (PopupBase popup in Object.FindObjectsOfType<PopupBase>())
				if (!(popup is PopupRateUs)) popup.dismiss();
		}
		PopupBase.on_popup_show_event -= shown;
		return asked;
	}

	// After a player has run out of grabs, rate-us follows the level-up popup only at its levels; a tap on it
	// keeps it from being asked again.
	[Fact]
	public void rate_us_follows_the_level_up_at_its_levels_until_tapped()
	{
		Saves.returning_player();
		start_claw_game();
		enter_arcade();
		Res.remove_amount(PlayerResourceType.CurrencyLimited, Res.get_amount(PlayerResourceType.CurrencyLimited) - 4, PlayerResourceSource.Grab);
		Assert.Equal(1, Statistics.TotalGrabsDepletedCount);
		Assert.False(level_up_to(5));
		Assert.True(level_up_to(6));
		int opened = Application.OpenedUrls.Count;
		tap(PopupManager.Instance.get<PopupRateUs>(), "ButtonRate");
		Assert.Equal(new[] { SocialManager.Instance.AppPageURL }, System.Linq.Enumerable.Skip(Application.OpenedUrls, opened)); // its store page
		Assert.False(level_up_to(10));
	}
}
