// The claw game's buttons: each handler that a prefab's NGUI button calls gets its button in the prefab the start builds,
// wired as the prefab's inspector sets it (the button's onClick, or a trigger's onPress and onRelease), so that a tap on
// it runs the handler. A button the class names is its field's object; any other is a child named for what it does. The
// settings' links get their addresses. Run after the other prefab registrations: it wires the prefabs they built.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public static class ClawButtons
{
	public static void register()
	{
		// The top HUD: settings, back, and each resource widget's info; the coin and gem widgets' add buttons open the shop.
		MonoBehaviour top = ui("HUDTop");
		fields(top, "m_button_back", "on_back_click");
		children(top, "ButtonSettings", "on_settings_click");
		foreach (Component widget in top.GetComponentsInChildren(type("WidgetPlayerResource"), true))
		{
			string resource = Regex.Replace(field(widget, "m_resource_type").ToString(), "(?<=[a-z])([A-Z])", "_$1").ToLower();
			button(widget, top, "on_info_" + resource + "_click");
			if (resource == "currency_limited" || resource == "currency_premium") button(child(widget, "ButtonAdd"), top, "on_add_" + resource + "_click");
		}
		// The bottom HUD: shop, free coins, the locked claws' notice; its boost widgets and the sale widget open the shop.
		MonoBehaviour bottom = ui("HUDBottom");
		fields(bottom, "m_button_shop", "on_shop_click", "m_button_currency_limited", "on_free_currency_limited_click", "m_display_claws_locked", "on_claws_locked_click");
		foreach (MonoBehaviour boost in bottom.GetComponentsInChildren(type("WidgetBoost"), true)) button(boost, boost, "on_click");
		MonoBehaviour sales = ui("WidgetSales");
		button(sales, sales, "on_button_click");

		// The lobby's settings, and its free-coin widget: collect when ready, the notice when at the maximum.
		MonoBehaviour machines = ui("ScreenMachines");
		children(machines, "ButtonSettings", "on_settings_click");
		fields((MonoBehaviour)field(machines, "m_widget_collect"), "m_display_ready", "collect", "m_display_max", "on_max_click");

		// The settings: each toggle is the sprite its tween fades; the links open the studio's pages; the sign-in widgets.
		MonoBehaviour settings = ui("PopupSettings");
		fields(settings, "m_tween_music", "on_music_click", "m_tween_sfx", "on_sfx_click", "m_tween_notifications", "on_notifications_click", "m_tween_double_click", "on_double_click_grab_click");
		children(settings, "ButtonPrivacy", "on_privacy_click", "ButtonTermsOfService", "on_terms_of_service_click", "ButtonFeedback", "on_feedback_click");
		Scenes.set(settings, "m_privacy_url", "https://www.dalratec.example/privacy");
		Scenes.set(settings, "m_terms_of_service_url", "https://www.dalratec.example/terms");
		Scenes.set(settings, "m_feedback_email", "mailto:feedback@dalratec.example");
		MonoBehaviour facebook = (MonoBehaviour)settings.GetComponentInChildren(type("WidgetFacebook"), true);
		fields(facebook, "m_display_login", "on_login_click", "m_display_login_reward", "on_login_click", "m_display_logout", "on_logout_click", "m_display_invite", "on_invite_click");
		MonoBehaviour play_games = (MonoBehaviour)settings.GetComponentInChildren(type("WidgetGooglePlayGames"), true);
		button(play_games, play_games, "on_click");

		// The popups.
		children(ui("PopupQuit"), "ButtonQuit", "quit", "ButtonCancel", "on_quit_cancelled");
		children(ui("PopupRateUs"), "ButtonRate", "on_rate_us_click", "ButtonDecline", "dismiss");
		fields(ui("PopupWatchVideos"), "m_display_button", "on_watch_click");
		children(ui("PopupWatchVideos"), "ButtonDismiss", "on_dismiss_click");
		foreach (string popup in new[] { "PopupConfirmation", "PopupClawSell", "PopupBoostOffer", "PopupPlayerResourceInfo", "PopupPlayerResourceOffer", "PopupFacebookShare" })
			children(ui(popup), "ButtonConfirm", "on_confirm_click", "ButtonDecline", "on_decline_click");
		children(ui("PopupMysteryReward"), "ButtonRequest", "on_request_click", "ButtonDecline", "on_decline_click");
		fields(ui("PopupLevelUp"), "m_display_level", "on_display_level_click", "m_button_share", "on_share_click", "m_button_okay", "dismiss", "m_button_dismiss", "dismiss");
		children(ui("PopupLoginReward"), "ButtonShare", "on_share_click", "ButtonDismiss", "dismiss");
		fields(ui("PopupFacebookInvite"), "m_button_invite", "on_invite_click");
		fields(ui("PopupPrizeInfo"), "m_button_exchange", "on_exchange_click", "m_icon", "on_prize_click");
		MonoBehaviour prize_wheel = ui("PopupPrizeWheel");
		fields(prize_wheel, "m_button_okay", "on_okay_click", "m_button_spin", "on_spin_click", "m_button_dismiss", "dismiss");
		foreach (MonoBehaviour mission in ui("PopupMissions").GetComponentsInChildren(type("WidgetMission"), true))
			fields(mission, "m_display_skip", "on_skip_click", "m_button", "on_background_click");

		// The prize lines' prizes: the slot opens its info, the header plays its sound.
		foreach (MonoBehaviour prize in ui("ScreenPrizeLines").GetComponentsInChildren(type("WidgetPrize"), true))
		{
			button(prize, prize, "on_slot_click");
			fields(prize, "m_name_label", "on_header_click");
		}
		// The prize wheel's jackpot: its share button shares from the screen; its screen-wide trigger clears it away.
		MonoBehaviour wheel = ui("ScreenPrizeWheel");
		MonoBehaviour jackpot = (MonoBehaviour)field(wheel, "m_jackpot");
		button(field(jackpot, "m_button_share"), wheel, "on_share_click");
		((UIEventTrigger)field(jackpot, "m_trigger_dismiss")).onClick.Add(new EventDelegate(wheel, "refresh"));

		// The claws screen: a tap on a claw centres it, the arrows scroll while held; an attribute's info; the claw model
		// (here and in the wheel's popup) closes on a tap.
		MonoBehaviour claws = ui("ScreenClaws");
		foreach (Component claw in claws.GetComponentsInChildren(type("WidgetClaw"), true))
			trigger(claw.gameObject).onClick.Add(new EventDelegate(claws, "on_widget_claw_click"));
		foreach (string side in new[] { "left", "right" })
		{
			UIEventTrigger arrow = trigger(child(claws, side == "left" ? "ButtonLeft" : "ButtonRight"));
			arrow.onPress.Add(new EventDelegate(claws, "on_" + side + "_press"));
			arrow.onRelease.Add(new EventDelegate(claws, "on_" + side + "_release"));
		}
		foreach (MonoBehaviour attribute in claws.GetComponentsInChildren(type("WidgetClawAttribute"), true)) button(attribute, attribute, "on_info_click");
		foreach (MonoBehaviour display in claws.GetComponentsInChildren(type("WidgetClawDisplay"), true).Concat(prize_wheel.GetComponentsInChildren(type("WidgetClawDisplay"), true)))
			fields(display, "m_input_collider", "on_claw_model_click");

		// The shop's tabs; the purchase button of each product widget in the shop, the sale and the starter pack.
		children(ui("ScreenShop"), "ButtonBoosts", "on_boosts_click", "ButtonCurrencyLimited", "on_currency_limited_click", "ButtonCurrencyPremium", "on_currency_premium_click", "ButtonStarterPack", "on_starter_pack_click");
		foreach (string prefab in new[] { "ScreenShop", "PopupSaleCurrencyPremium", "PopupStarterPack" })
			foreach (MonoBehaviour product in ui(prefab).GetComponentsInChildren(type("WidgetProductBase"), true))
				fields(product, "m_button_purchase", "on_purchase_click");

		// A tap on a toast opens what it tells of (the boost offer's button is its own).
		foreach (MonoBehaviour toast in ui("Toaster").GetComponentsInChildren(type("ToastBase"), true))
			if (toast.GetType().Name != "ToastBoostOffer") button(toast, toast, "on_click");

		// A tutorial's interaction is the tap it asks for: the play tutorial's starts the first machine, the others' close
		// the tutorial (which does what it pointed at). The free-coin tutorial holds the lobby's collect widget instead, and
		// the second joystick one closes when the claw targets its object.
		foreach (Type tutorial in type("TutorialBase").Assembly.GetTypes().Where(t => t.IsSubclassOf(type("TutorialBase")) && !t.IsAbstract))
			if (tutorial.Name != "TutorialScreenMachine01" && tutorial.Name != "TutorialJoystick01")
			{
				MonoBehaviour t = ui(tutorial.Name);
				fields(t, "m_interaction", tutorial.Name == "TutorialScreenMachine00" ? "on_play_click" : "dismiss");
			}
		MonoBehaviour overlay = ui("TutorialOverlay");
		fields(overlay, "m_cutout", "on_cutout_click");

		// The debug menu's page buttons and skip.
		fields(ui("WidgetDebug"), "m_button_up", "on_up_click", "m_button_down", "on_down_click", "m_button_skip", "on_skip_click");
	}

	static Type type(string name) { return Type.GetType(name + ", Game"); }

	// The prefab's component of the class it is named after.
	static MonoBehaviour ui(string prefab) { return (MonoBehaviour)Resources.Load<GameObject>(prefab).GetComponent(type(prefab)); }

	static object field(object o, string name) { return SceneData.field(o.GetType(), name).GetValue(o); }

	// The object's UIButton (added where it has none) calls the target's handler on a tap.
	static void button(object on, MonoBehaviour target, string handler)
	{
		GameObject go = on as GameObject ?? ((Component)on).gameObject;
		UIButton b = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
		b.onClick.Add(new EventDelegate(target, handler));
	}

	static UIEventTrigger trigger(GameObject go) { return go.AddComponent<UIEventTrigger>(); }

	// Pairs of the class's field that holds the button and its handler.
	static void fields(MonoBehaviour ui, params string[] pairs)
	{
		for (int i = 0; i < pairs.Length; i += 2) button(field(ui, pairs[i]), ui, pairs[i + 1]);
	}

	// Pairs of a new child's name and its handler.
	static void children(MonoBehaviour ui, params string[] pairs)
	{
		for (int i = 0; i < pairs.Length; i += 2) button(child(ui, pairs[i]), ui, pairs[i + 1]);
	}

	// A new part of the prefab under the object (made as the prefab is: no messages until instantiated).
	static GameObject child(Component parent, string name)
	{
		GameObject go = Resources.make_prefab(name, null);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
