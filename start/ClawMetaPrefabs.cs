// The prefabs of the claw game's meta popups that hold more parts than a Resources placeholder gives.
using System;
using UnityEngine;

public static class ClawMetaPrefabs
{
	public static void register()
	{
		// PopupSettings: a tween per toggle, played forward when the setting is off.
		GameObject settings = Resources.make_prefab("PopupSettings", Resources.find_component_type("PopupSettings"));
		Component popup = settings.GetComponent("PopupSettings");
		foreach (string toggle in new[] { "double_click", "notifications", "music", "sfx" })
			Scenes.set(popup, "m_tween_" + toggle, part<TweenAlpha>(settings, toggle));
		// Its Play Games and Facebook sign-in widgets; the Facebook one's invite sign plays an Animation.
		foreach (string widget in new[] { "WidgetGooglePlayGames", "WidgetFacebook" })
			Resources.make_prefab(widget, Resources.find_component_type(widget)).transform.SetParent(settings.transform, false);
		((GameObject)field(settings.transform.Find("WidgetFacebook").GetComponent("WidgetFacebook"), "m_display_invite")).AddComponent<Animation>();
		Resources.add("PopupSettings", settings);

		// PopupStarterPack: its pack's widget is named as the shop's are, ending in the pack's row of the price table.
		GameObject starter = Resources.make_prefab("PopupStarterPack", Resources.find_component_type("PopupStarterPack"));
		((Component)field(starter.GetComponent("PopupStarterPack"), "m_widget_iap")).gameObject.name = "WidgetProductIAP0";
		Resources.add("PopupStarterPack", starter);

		// PopupFacebookInvite: a friend-bonus tier each, its progress slider under it.
		GameObject invite = Resources.make_prefab("PopupFacebookInvite", Resources.find_component_type("PopupFacebookInvite"));
		for (int i = 0; i < 4; i++)
		{
			GameObject tier = Resources.make_prefab("Tier" + i, null);
			tier.transform.SetParent(invite.transform, false);
			part<UISlider>(tier, "Slider" + i);
		}
		Resources.add("PopupFacebookInvite", invite);

		// PopupLoginReward: a reward icon per login slot, each with its completion mark.
		GameObject login = Resources.make_prefab("PopupLoginReward", Resources.find_component_type("PopupLoginReward"));
		for (int i = 0; i < 5; i++)
		{
			GameObject icon = Resources.make_prefab("WidgetRewardIcon" + i, Resources.find_component_type("WidgetRewardIcon"));
			icon.transform.SetParent(login.transform, false);
			Resources.make_prefab("WidgetComplete", Resources.find_component_type("WidgetComplete")).transform.SetParent(icon.transform, false);
		}
		Resources.add("PopupLoginReward", login);

		// PopupWatchVideos: a display for each multiplier (none yet, then the first); a watched video fills the points bar,
		// which pays the gems one video earns.
		GameObject videos = Resources.make_prefab("PopupWatchVideos", Resources.find_component_type("PopupWatchVideos"));
		Component watch = videos.GetComponent("PopupWatchVideos");
		Scenes.set(watch, "m_displays_multiplier", new[] { part<UIWidget>(videos, "Multiplier0").gameObject, part<UIWidget>(videos, "Multiplier1").gameObject });
		Scenes.set(watch, "m_base_points", 1);
		Scenes.set(watch, "m_points_per_currency_premium", 1);
		Scenes.set(watch, "m_speed_slider", 0.1f);
		Scenes.set(watch, "m_time_out", 10f);
		Scenes.set(watch, "m_impact_tween", part<TweenScale>(videos, "Impact"));
		Resources.add("PopupWatchVideos", videos);

		// PopupLevelUp: its level display flips over, then its reward slams in; an unlocked claw flies along its path.
		GameObject level_up = Resources.make_prefab("PopupLevelUp", Resources.find_component_type("PopupLevelUp"));
		Scenes.set(level_up.GetComponent("PopupLevelUp"), "m_tween_flip", part<TweenRotation>(level_up, "Flip"));
		Scenes.set(level_up.GetComponent("PopupLevelUp"), "m_tween_slam", part<TweenScale>(level_up, "Slam"));
		choreography(level_up.GetComponent("PopupLevelUp"), "m_choreography_claw", "Claw");
		Resources.add("PopupLevelUp", level_up);

		// PopupMissions: a widget for each mission slot, which it shifts in and out, its progress bar filling at one a second.
		GameObject missions = Resources.make_prefab("PopupMissions", Resources.find_component_type("PopupMissions"));
		for (int i = 0; i < 3; i++)
		{
			GameObject widget = Resources.make_prefab("WidgetMission" + i, Resources.find_component_type("WidgetMission"));
			widget.transform.SetParent(missions.transform, false);
			Scenes.set(widget.GetComponent("WidgetMission"), "m_fill_speed", 1f);
			Scenes.set(widget.GetComponent("WidgetMission"), "m_widget_shifting", widget.AddComponent(Resources.find_component_type("WidgetShifting")));
		}
		Resources.add("PopupMissions", missions);

		// The ad system's settings asset: the ad SDK the build carries, which each store's ad profile names.
		ScriptableObject ads = ScriptableObject.CreateInstance(Type.GetType("AdSystemConfig, Game"));
		((System.Collections.IList)field(ads, "m_ad_sdks")).Add(ScriptableObject.CreateInstance(Type.GetType("MoPubAdapter, Game")));
		Resources.add("AdSystemConfig", ads);

		// WidgetDebug (a debug build's menu): its info label's background, the page buttons' sprites, a debug button, and
		// the menu list that calls its handler on a choice.
		GameObject debug = Resources.make_prefab("WidgetDebug", Resources.find_component_type("WidgetDebug"));
		MonoBehaviour debug_widget = (MonoBehaviour)debug.GetComponent("WidgetDebug");
		part<UISprite>(((Component)field(debug_widget, "m_label_info")).gameObject, "Background");
		foreach (string button in new[] { "m_button_up", "m_button_down" }) ((GameObject)field(debug_widget, button)).AddComponent<UISprite>();
		part<UIButton>(debug, "ButtonDebug").onClick.Add(new EventDelegate(debug_widget, "on_debug_click"));
		((UIPopupList)field(debug_widget, "m_popup_list")).onChange.Add(new EventDelegate(debug_widget, "on_menu_item_selected"));
		Resources.add("WidgetDebug", debug);

		// The lobby (as the play scenes build it): its free-coin widget's ready and no-connection displays play their Animation.
		GameObject lobby = Resources.Load<GameObject>("ScreenMachines");
		object collect = field(lobby.GetComponent("ScreenMachines"), "m_widget_collect");
		foreach (string display in new[] { "m_display_ready", "m_display_no_connection" })
			((GameObject)field(collect, display)).AddComponent<Animation>();

		// The toaster's mission toasts (as the play scenes build them): the tweens they play on progress; each toast shifts
		// itself in and out, and its progress bar fills at one a second.
		foreach (Component toast in Resources.Load<GameObject>("Toaster").GetComponentsInChildren(Resources.find_component_type("ToastMission"), true))
		{
			foreach (string tween in new[] { "m_tween_progress", "m_tween_badge" })
				if (field(toast, tween) == null) Scenes.set(toast, tween, part<TweenScale>(toast.gameObject, tween));
			Scenes.set(toast, "m_widget_shifting_toast", toast.gameObject.AddComponent(Resources.find_component_type("WidgetShifting")));
			Scenes.set(toast, "m_fill_speed", 1f);
		}

		// PopupGenericMessage and the popups built on it: a label for the message under the title.
		Type generic = Type.GetType("PopupGenericMessage, Game");
		foreach (Type type in generic.Assembly.GetTypes())
			if (generic.IsAssignableFrom(type) && !type.IsAbstract)
			{
				GameObject message = Resources.Load<GameObject>(type.Name);
				Scenes.set(message.GetComponent(type), "m_message_label", new[] { part<UILabel>(message, "Message") });
			}

		// PopupMysteryReward: the capsule's box flies from the bin to the reward along its path, where its particles play.
		GameObject mystery = Resources.Load<GameObject>("PopupMysteryReward");
		choreography(mystery.GetComponent("PopupMysteryReward"), "m_choreography_box", "Box");
		Scenes.set(mystery.GetComponent("PopupMysteryReward"), "m_particle_systems_box", new[] { part<ParticleSystem>(mystery, "Particles") });

		// PopupSaleCurrencyPremium: a widget for each gem pack it offers, named as the shop's are.
		GameObject sale = Resources.Load<GameObject>("PopupSaleCurrencyPremium");
		for (int i = 0; i < 3; i++)
			Resources.make_prefab("WidgetProductIAP" + i, Type.GetType("WidgetProductIAP, Game")).transform.SetParent(sale.transform, false);

		// The tutorials' own values: the capsule each capsule-unlock tutorial spawns (the coin capsule, a boost's, the
		// first machine's claw capsule), the prize slot the wheel tutorial's spin lands on (its popup follows), and the
		// prize-line tutorial's bonus level row.
		Scenes.set(tutorial("TutorialCapsuleUnlock00"), "m_resource_type", PlayerResourceType.CurrencyLimited);
		Scenes.set(tutorial("TutorialCapsuleUnlock01"), "m_boost", BoostType.ResourceMultiplier);
		Scenes.set(tutorial("TutorialCapsuleUnlock02"), "m_capsule_id", "ArcadeCapsuleClaw");
		Scenes.set(tutorial("TutorialScreenPrizeWheel00"), "m_forced_slot_type", PrizeWheelSlotType.PrizeOne);
		ClawPrefabs.bonus_levels((Component)field(tutorial("TutorialScreenPrizeLines00"), "m_widget_bonus_level"));
	}

	// The popup's choreography field gets a choreography with its path, in place of the blank one a placeholder gave it.
	static void choreography(Component popup, string field_name, string name)
	{
		Component blank = (Component)field(popup, field_name);
		Scenes.set(popup, field_name, ClawPrefabs.choreography(name, popup.transform));
		UnityEngine.Object.DestroyImmediate(blank.gameObject);
	}

	static Component tutorial(string name)
	{
		return Resources.Load<GameObject>(name).GetComponent(name);
	}

	static object field(object o, string name)
	{
		return SceneData.field(o.GetType(), name).GetValue(o);
	}

	// A child of the prefab carrying a T, made as the prefab is (an asset: no messages until instantiated).
	static T part<T>(GameObject prefab, string name) where T : Component
	{
		GameObject go = Resources.make_prefab(name, null);
		go.transform.SetParent(prefab.transform, false);
		return go.AddComponent<T>();
	}
}
