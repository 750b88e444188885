using UnityEngine;
using Xunit;

// The claw game's prize, claw and level jobs (C10 to C14), from the start as the program joins them.
public class ClawScreenJobTests : GameTest
{
	static PlayerResourceManager Res { get { return PlayerResourceManager.Instance; } }

	// C14 and C13's unlock by level: XP raises the level, each level gives its reward (coins, a capsule type, a machine),
	// the level-up popup waits for the lobby to go, and rate-us is asked after it.
	[Fact]
	public void xp_raises_the_level_and_each_level_gives_its_reward()
	{
		start_claw_game();
		int coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		Res.add_amount(PlayerResourceType.XP, 100, PlayerResourceSource.Grab);
		Assert.Equal(2, Player.Instance.Level);
		Assert.True(Res.get_amount(PlayerResourceType.CurrencyLimited) > coins);
		Assert.True(PopupLevelUp.Pending);
		Assert.False(CapsuleManager.Instance.is_unlocked(CapsuleType.Boost));
		Assert.False(MachineManager.Instance.get_machine(MachineType.Boardwalk).Unlocked);

		Res.add_amount(PlayerResourceType.XP, Player.Instance.get_total_xp_requirement(18) - Res.get_amount(PlayerResourceType.XP), PlayerResourceSource.Grab);
		Assert.Equal(18, Player.Instance.Level);
		Assert.True(CapsuleManager.Instance.is_unlocked(CapsuleType.Boost));
		Assert.True(MachineManager.Instance.get_machine(MachineType.Boardwalk).Unlocked);

		// A new player's lobby tutorial comes first; the popup then shows the level and its reward.
		Assert.False(PopupLevelUp.show_if_pending());
		PopupManager.Instance.get<PopupLevelUp>().show();
		Engine.run(30);
		Assert.True(PopupManager.Instance.is_active<PopupLevelUp>());
		PopupManager.Instance.get<PopupLevelUp>().dismiss();
		Engine.run(30);
		Assert.True(PopupRateUs.Pending);
	}
}
