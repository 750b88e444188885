using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The claw game's offer and social jobs (the starter pack and the gift with purchase, Facebook and Play Games), from the start as the program joins them.
public class ClawStarterPackJobTests : GameTest
{
	[Fact]
	public void the_starter_pack_starts_at_login_once_boost_capsules_unlock_and_its_popup_shows()
	{
		// A returning player at the level that unlocks boost capsules, who has bought nothing.
		SaveSystem.set_int("Player::Level", 5);
		SaveSystem.set_float("Player::LevelProgress", 0f);
		Saves.returning_player();
		List<string> shown = new List<string>();
		PopupBase.on_popup_show_event += p => shown.Add(p.GetType().Name);
		start_claw_game();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		press_back_while(() => popups.is_any_active() && !popups.is_active<PopupStarterPack>());

		Assert.Contains("PopupStarterPack", shown);
		Assert.True(StarterPack.Instance.is_active());
		Assert.True(popups.is_active<PopupStarterPack>());
		Assert.Equal(ProductIAPCurrencyPremium.Variant.PackOne, ((ProductIAPCurrencyPremium)UnityEngine.Object.FindObjectOfType<PopupStarterPack>().GetComponentInChildren<WidgetProductIAP>().Product).ProductVariant);
	}
}

public class ClawGiftWithPurchaseJobTests : GameTest
{
	public override void Dispose()
	{
		GoogleIAB.Store = null;
		base.Dispose();
	}

	[Fact]
	public void the_starter_pack_comes_back_when_the_coins_run_out_and_a_paid_pack_grants_its_gift()
	{
		SaveSystem.set_int("Player::Level", 5);
		SaveSystem.set_float("Player::LevelProgress", 0f);
		Saves.returning_player();
		start_claw_game();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		press_back_while(() => popups.is_any_active());
		Assert.False(popups.is_any_active());

		// Spending the last coin brings the starter pack back, with its gift on show.
		resources.remove_amount(PlayerResourceType.CurrencyLimited, resources.get_amount(PlayerResourceType.CurrencyLimited), PlayerResourceSource.Grab);
		Engine.run(30);
		Assert.True(popups.is_active<PopupStarterPack>());
		PopupStarterPack popup = popups.get<PopupStarterPack>();
		ProductIAP pack = popup.GetComponentInChildren<WidgetProductIAP>().Product;
		GiftWithPurchase gift = pack.Gifts[0];
		Assert.Equal(gift.NumBoosts + " Boosts", ((UILabel)typeof(PopupStarterPack).GetField("m_label_boosts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(popup)).text);

		// Paid (only a test's store takes payment): the gems, the gift's coins and boosts come, and the pack ends.
		GoogleIAB.Store = sku => new GooglePurchase { productId = sku, orderId = "test-order", purchaseToken = "test-token" };
		int gems = resources.get_amount(PlayerResourceType.CurrencyPremium);
		tap(popup.GetComponentInChildren<WidgetProductIAP>(), "m_button_purchase");
		Assert.Equal(gems + pack.Amount, resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.Equal(gift.NumCurrencyLimited, resources.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.True(gift.NumBoosts > 0 && gift.NumCurrencyLimited > 0);
		foreach (BoostType boost in new[] { BoostType.FastRope, BoostType.ResourceMultiplier, BoostType.MagnetClaw })
			Assert.True(MonoBehaviourSingleton<BoostManager>.Instance.get_boost(boost).IsActive);
		Assert.False(StarterPack.Instance.is_active());
	}
}

public class ClawSocialJobTests : GameTest
{
	public override void Dispose()
	{
		Facebook.Unity.FB.Friends.Clear();
		base.Dispose();
	}

	static object field(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (f != null) return f.GetValue(o);
		}
		return null;
	}

	static PopupSettings open_settings()
	{
		Saves.returning_player();
		start_claw_game();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		press_back_while(() => popups.is_any_active());
		tap(MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>(), "ButtonSettings");
		return popups.get<PopupSettings>();
	}

	// The steps Play Games holds for an achievement.
	static int steps(string achievement)
	{
		int n;
		((Dictionary<string, int>)field(GooglePlayGames.PlayGamesPlatform.Instance, "m_steps")).TryGetValue(achievement, out n);
		return n;
	}

	static void level_up()
	{
		Player player = MonoBehaviourSingleton<Player>.Instance;
		int level = player.Level;
		while (player.Level == level) MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.XP, 100, PlayerResourceSource.Grab);
		Engine.run(5);
	}

	[Fact]
	public void play_games_signs_out_and_in_from_the_settings_and_achievements_are_reported_while_signed_in()
	{
		PopupSettings settings = open_settings();
		WidgetGooglePlayGames widget = settings.GetComponentInChildren<WidgetGooglePlayGames>();
		UILabel label = (UILabel)field(widget, "m_label");
		Assert.True(GooglePlayGamesProxy.Instance.IsAuthenticated);
		Assert.Equal("Sign out", label.text);

		// Signed out, a level reached is not reported.
		tap(widget, widget.name, 5);
		Assert.False(Social.localUser.authenticated);
		Assert.Equal("Sign in", label.text);
		int before = steps("ACHIEVEMENT_ID_PLAYER_LEVEL_50");
		level_up();
		Assert.Equal(before, steps("ACHIEVEMENT_ID_PLAYER_LEVEL_50"));

		// Signed in again, the next level counts a step towards the level achievement.
		tap(widget, widget.name, 5);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal("Sign out", label.text);
		level_up();
		Assert.Equal(before + 1, steps("ACHIEVEMENT_ID_PLAYER_LEVEL_50"));
	}

	[Fact]
	public void facebook_login_rewards_once_and_invites_and_shares_go_through_the_facebook_account()
	{
		PopupSettings settings = open_settings();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		SocialManager social = MonoBehaviourSingleton<SocialManager>.Instance;
		WidgetFacebook widget = settings.GetComponentInChildren<WidgetFacebook>();
		Assert.True(((GameObject)field(widget, "m_display_login_reward")).activeSelf);

		// The first login gives the reward; once its coins have flown, the popups close and the invite popup shows.
		int coins = resources.get_amount(PlayerResourceType.CurrencyLimited);
		tap(widget, "m_display_login_reward", 60);
		Assert.True(GCFacebookManager.Instance.IsLoggedIn);
		Assert.Equal(coins + social.FacebookLoginReward.ChangeAmount, resources.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.True(popups.is_active<PopupFacebookInvite>());

		// Two friends invited use two of today's invites.
		Facebook.Unity.FB.Friends.AddRange(new[] { "friend-1", "friend-2" });
		int invites = social.InvitesRemaining;
		tap(popups.get<PopupFacebookInvite>(), "m_button_invite", 5);
		Assert.Equal(invites - 2, social.InvitesRemaining);
		popups.get<PopupFacebookInvite>().dismiss();
		Engine.run(30);

		// Logged out and in again: no second reward.
		tap(MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>(), "ButtonSettings");
		tap(widget, "m_display_logout", 5);
		Assert.False(GCFacebookManager.Instance.IsLoggedIn);
		coins = resources.get_amount(PlayerResourceType.CurrencyLimited);
		tap(widget, "m_display_login", 60);
		Assert.True(GCFacebookManager.Instance.IsLoggedIn);
		Assert.Equal(coins, resources.get_amount(PlayerResourceType.CurrencyLimited));
		press_back_while(() => popups.is_any_active());

		// A maxed claw shared: the post goes out and the world, paused for it, runs again.
		List<FeedPostType> posts = new List<FeedPostType>();
		SocialManager.on_post_to_feed_event += t => posts.Add(t);
		popups.get<PopupFacebookShare>().show(new PopupFacebookShare.Options { claw_data = MonoBehaviourSingleton<ClawInventory>.Instance.Claws[0] });
		Engine.run(30);
		tap(popups.get<PopupFacebookShare>(), "ButtonConfirm");
		Assert.Equal(new[] { FeedPostType.ClawMax }, posts);
		Assert.False(Main.IsWorldPaused);
	}
}
