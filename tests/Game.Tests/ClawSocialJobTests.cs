using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The claw game's offer and social jobs (C18 starter pack and gift with purchase, C20), from the start as the program joins them.
public class ClawStarterPackJobTests : GameTest
{
	[Fact]
	public void C18_the_starter_pack_starts_at_login_once_boost_capsules_unlock_and_its_popup_shows()
	{
		// A returning player at the level that unlocks boost capsules, who has bought nothing.
		SaveSystem.set_int("Player::Level", 5);
		SaveSystem.set_float("Player::LevelProgress", 0f);
		Saves.returning_player();
		List<string> shown = new List<string>();
		PopupBase.on_popup_show_event += p => shown.Add(p.GetType().Name);
		start_claw_game();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		for (int i = 0; i < 5 && popups.is_any_active() && !popups.is_active<PopupStarterPack>(); i++) { Input.press_key(KeyCode.Escape); Engine.run(30); }

		Assert.Equal(new[] { "PopupLoginReward", "PopupStarterPack" }, shown);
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
	public void C18_the_starter_pack_comes_back_when_the_coins_run_out_and_a_paid_pack_grants_its_gift()
	{
		SaveSystem.set_int("Player::Level", 5);
		SaveSystem.set_float("Player::LevelProgress", 0f);
		Saves.returning_player();
		start_claw_game();
		PopupManager popups = MonoBehaviourSingleton<PopupManager>.Instance;
		PlayerResourceManager resources = MonoBehaviourSingleton<PlayerResourceManager>.Instance;
		for (int i = 0; i < 5 && popups.is_any_active(); i++) { Input.press_key(KeyCode.Escape); Engine.run(30); }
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
		popup.GetComponentInChildren<WidgetProductIAP>().on_purchase_click();
		Engine.run(30);
		Assert.Equal(gems + pack.Amount, resources.get_amount(PlayerResourceType.CurrencyPremium));
		Assert.Equal(gift.NumCurrencyLimited, resources.get_amount(PlayerResourceType.CurrencyLimited));
		Assert.True(gift.NumBoosts > 0 && gift.NumCurrencyLimited > 0);
		foreach (BoostType boost in new[] { BoostType.FastRope, BoostType.ResourceMultiplier, BoostType.MagnetClaw })
			Assert.True(MonoBehaviourSingleton<BoostManager>.Instance.get_boost(boost).IsActive);
		Assert.False(StarterPack.Instance.is_active());
	}
}
