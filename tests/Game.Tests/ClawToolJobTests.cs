using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The claw game's notification and debug-tool jobs (C22, C26), from the start as the program joins them.
public class ClawToolJobTests : GameTest
{
	static PlayerResourceManager Res { get { return PlayerResourceManager.Instance; } }

	// C22: going to the background hands the device the notifications, out of the night; opening the game from the
	// lapsed-player one grants its reward.
	[Fact]
	public void going_to_the_background_schedules_notifications_and_opening_one_grants_its_reward()
	{
		start_claw_game();
		Engine.broadcast("OnApplicationPause", true);
		Assert.All(LocalNotifications.Scheduled, n => Assert.InRange(n.FireTime.Hour, 8, 21));
		LocalNotifications.Notification lapsed = LocalNotifications.Scheduled.Single(n => (string)n.CustomData["type"] == "PlayerLapsed");
		Assert.True(lapsed.FireTime > DateTime.Now.AddDays(6));
		Assert.Equal("Come back for a free gift!", lapsed.Body);

		int coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		Engine.broadcast("OnApplicationPause", false);
		LocalNotifications.open(lapsed);
		Assert.Equal(coins + 50, Res.get_amount(PlayerResourceType.CurrencyLimited));
	}
}
