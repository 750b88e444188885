using UnityEngine;
using Xunit;

// The claw game's capsule and rate-us jobs (C13, C14), from the start as the program joins them.
public class ClawCapsuleJobTests : GameTest
{
	static PlayerResourceManager Res { get { return PlayerResourceManager.Instance; } }

	// A returning player: every tutorial done in the save the start loads.
	static void returning_player()
	{
		foreach (System.Type type in typeof(TutorialBase).Assembly.GetTypes())
			if (type.IsSubclassOf(typeof(TutorialBase))) SaveSystem.set_bool(TutorialManager.TUTORIAL_PREFIX_SAVE_KEY + type, true);
		SaveSystem.save_game_state("GrabToy");
	}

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

	// C13: a claw capsule adds a claw, a boost capsule starts its boost, a resource capsule pays its coins;
	// declining a mystery capsule's popup grants nothing and counts the decline.
	[Fact]
	public void capsules_in_the_bin_give_their_rewards_and_a_declined_mystery_reward_gives_nothing()
	{
		returning_player();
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
		Engine.run(30);
		Assert.True(PopupManager.Instance.is_active<PopupMysteryReward>());
		PopupManager.Instance.get<PopupMysteryReward>().on_decline_click();
		Engine.run(30);
		Assert.Equal(1, LootCapsuleMysteryReward.NumDeclineVideo);
		Assert.Equal(coins, Res.get_amount(PlayerResourceType.CurrencyLimited));
	}
}
