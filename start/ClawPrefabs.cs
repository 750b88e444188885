// The claw game's screen prefabs that hold more parts than a Resources placeholder gives, as their classes fetch them:
// the claws and prize line screens (a scroll view with its UIPanel and a grid of widgets), the prize wheel (slots,
// layouts, spin buttons, jackpot) and its popup's prize line, the shop's product grids, the prize info popup's rarity row,
// the reward icon's machine display; and the bottom HUD's prizes, wheel and claws buttons call its handlers.
using System;
using System.Reflection;
using UnityEngine;

public static class ClawPrefabs
{
	public static void register()
	{
		GameObject claws = scroll_screen("ScreenClaws", "WidgetClaw", 5);
		claw_screen(claws);
		// Each prize line widget shows its line's prizes; the screen's button grid holds a toggle for each line.
		GameObject lines = scroll_screen("ScreenPrizeLines", "WidgetPrizeLineLarge", 3, line =>
		{
			prizes(line);
			bonus_levels((Component)field(line, "WidgetPrizeLineLarge", "m_widget_bonus_level"));
		});
		Transform grid = ((Component)field(lines, "ScreenPrizeLines", "m_button_grid")).transform;
		for (int i = 0; i < 3; i++)
		{
			GameObject toggle = new GameObject("Toggle" + i);
			toggle.transform.SetParent(grid, false);
			toggle.AddComponent<UIToggle>();
		}
		prize_wheel();
		shop();
		// A reward icon shows an unlocked machine's sprite on its machine display.
		GameObject reward = Resources.make_prefab("WidgetRewardIcon", Resources.find_component_type("WidgetRewardIcon"));
		GameObject machine = (GameObject)field(reward, "WidgetRewardIcon", "m_display_machine");
		Placeholders.fill(machine.AddComponent(Resources.find_component_type("WidgetIcon2D")), 1);
		Resources.add("WidgetRewardIcon", reward);
		// A prize's info popup shows its rarity as a row of up to five stars, the row as wide as its stars.
		GameObject info = Resources.make_prefab("PopupPrizeInfo", Resources.find_component_type("PopupPrizeInfo"));
		rarity((Component)field(info, "PopupPrizeInfo", "m_rarity"));
		Resources.add("PopupPrizeInfo", info);
		// The bottom HUD's buttons call its handlers, as the prefab's inspector sets them.
		GameObject hud = Resources.Load<GameObject>("HUDBottom");
		MonoBehaviour bottom = (MonoBehaviour)hud.GetComponent(Resources.find_component_type("HUDBottom"));
		foreach (string[] b in new[] { new[] { "m_button_prizes", "on_prizes_click" }, new[] { "m_button_wheel", "on_prize_wheel_click" }, new[] { "m_button_claws", "on_claws_click" }, new[] { "m_button_currency_premium", "on_free_currency_premium_click" } })
			((UIButton)field(hud, "HUDBottom", b[0])).onClick.Add(new EventDelegate(bottom, b[1]));
		// Its low-coins alert on the shop button is hidden until the coins run low (the shop then opens on its coins).
		((GameObject)field(hud, "HUDBottom", "m_display_shop_currency_low")).SetActive(false);
	}

	// The prize wheel: eight slots on the wheel, and for each machine a layout of coin slots, one of its prizes (the
	// widget's name gives the prize's id) and a claw capsule around the gem jackpot.
	static void prize_wheel()
	{
		Type type = Resources.find_component_type("ScreenPrizeWheel");
		GameObject wheel = Resources.make_prefab("ScreenPrizeWheel", type);
		Component screen = wheel.GetComponent(type);
		Transform slots = (Transform)field(wheel, "ScreenPrizeWheel", "m_wheel_transform");
		for (int i = 0; i < 8; i++) Resources.make_prefab("Slot" + i, Resources.find_component_type("SlotPrizeWheel")).transform.SetParent(slots, false);
		Type layout = type.GetNestedType("Layout");
		Type theme = Resources.find_component_type("SlotPrizeWheel").GetNestedType("VisualTheme");
		PrizeWheelSlotType[] kinds = { PrizeWheelSlotType.CurrencyLimited00, PrizeWheelSlotType.CurrencyLimited01, PrizeWheelSlotType.CurrencyLimited02, PrizeWheelSlotType.CurrencyPremium, PrizeWheelSlotType.PrizeOne, PrizeWheelSlotType.Claw };
		System.Collections.IList layouts = (System.Collections.IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(layout));
		foreach (MachineType machine in Enum.GetValues(typeof(MachineType)))
		{
			if (machine == MachineType.Invalid) continue;
			Array themes = Array.CreateInstance(theme, kinds.Length);
			for (int i = 0; i < kinds.Length; i++)
			{
				object t = Activator.CreateInstance(theme, true);
				Scenes.set(t, "m_slot_type", kinds[i]);
				Scenes.set(t, "m_widget_id", Scenes.resource_id("Widgets/" + kinds[i] + "/" + (kinds[i] == PrizeWheelSlotType.PrizeOne ? machine + "LineA01Widget" : "WidgetIcon2D")));
				themes.SetValue(t, i);
			}
			object l = Activator.CreateInstance(layout);
			Scenes.set(l, "m_slot_themes", themes);
			Scenes.set(l, "m_slot_types", new[] { kinds[0], kinds[1], kinds[4], kinds[2], kinds[0], kinds[1], kinds[5], kinds[3] });
			layouts.Add(l);
		}
		Scenes.set(screen, "m_layouts", layouts);
		// The info panels' spin buttons (free and bought) spin the wheel; they are switched through their colliders.
		foreach (string info in new[] { "m_info_large", "m_info_small" })
		{
			Component panel = (Component)field(wheel, "ScreenPrizeWheel", info);
			tweens(panel);
			foreach (string button in new[] { "m_button_spin_free", "m_button_spin_purchase" })
			{
				UIButton b = (UIButton)panel.GetType().GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
				b.gameObject.AddComponent<BoxCollider>();
				b.onClick.Add(new EventDelegate((MonoBehaviour)screen, "on_spin_click"));
			}
		}
		Scenes.set(screen, "m_min_rotations", 1);
		Scenes.set(screen, "m_max_rotations", 2);
		Scenes.set(screen, "m_default_direction", 1);
		Scenes.set(screen, "m_default_speed", 720f);
		Scenes.set(screen, "m_min_delta", 1f);
		Scenes.set(screen, "m_angle_requirement", 90f);
		Scenes.set(screen, "m_friction_wind_down", 100f);
		// The jackpot fades in; its screen-wide dismiss trigger is switched through its collider.
		GameObject jackpot = ((Component)field(wheel, "ScreenPrizeWheel", "m_jackpot")).gameObject;
		((Component)field(jackpot, "WidgetJackpot", "m_trigger_dismiss")).gameObject.AddComponent<BoxCollider>();
		GameObject fade = new GameObject("Fade");
		fade.transform.SetParent(jackpot.transform, false);
		Scenes.set(jackpot.GetComponent(Resources.find_component_type("WidgetJackpot")), "m_tweens_show", new UITweener[] { fade.AddComponent<TweenAlpha>() });
		Resources.add("ScreenPrizeWheel", wheel);
		// The wheel's popup slams its prize in with a choreography per rarity and flips it over; a claw shows on its claw display.
		GameObject popup = Resources.make_prefab("PopupPrizeWheel", Resources.find_component_type("PopupPrizeWheel"));
		Component shown = popup.GetComponent(Resources.find_component_type("PopupPrizeWheel"));
		GameObject slam = new GameObject("Slam");
		slam.transform.SetParent(popup.transform, false);
		Scenes.set(shown, "m_tween_slam", slam.AddComponent<TweenScale>());
		Scenes.set(shown, "m_tween_flip", slam.AddComponent<TweenRotation>());
		for (int i = 1; i <= 5; i++) choreography("Rarity" + i, slam.transform);
		prize_line(((Component)field(popup, "PopupPrizeWheel", "m_widget_prize_line")).gameObject);
		GameObject display = new GameObject("WidgetClawDisplay");
		display.transform.SetParent(popup.transform, false);
		Placeholders.fill(display.AddComponent(Resources.find_component_type("WidgetClawDisplay")), 1);
		Resources.add("PopupPrizeWheel", popup);
	}

	// The shop: its scroll view's panel holds the main grid only (its Awake hides the widgets under it, having no data yet);
	// a grid for each list of products holds a widget for each row of the price table (3 boosts, 6 coin offers, 6 gem packs;
	// no coin pack ships), named as WidgetProductIAP's Awake parses it: its kind ("Limited" for coins), then its row.
	static void shop()
	{
		Type type = Resources.find_component_type("ScreenShop");
		GameObject shop = Resources.make_prefab("ScreenShop", type);
		UIScrollView view = (UIScrollView)SceneData.field(type, "m_scroll_view").GetValue(shop.GetComponent(type));
		view.gameObject.AddComponent<UIPanel>();
		((UIGrid)field(shop, "ScreenShop", "m_grid_main")).transform.SetParent(view.transform, false);
		// The sub-displays' grids are hidden until their tab shows them; the coin packs' widgets are named as WidgetProductIAP
		// parses them (a coin pack's name holds "Limited", and ends in its row of the price table).
		foreach (string[] g in new[] { new[] { "m_grid_standard_boosts", "WidgetProductBoost", "3", "" },
			new[] { "m_grid_standard_currency_limited", "WidgetProductCurrencyLimited", "6", "" },
			new[] { "m_grid_iap_currency_limited", "WidgetProductIAP", "6", "CurrencyLimited" },
			new[] { "m_grid_iap_currency_premium", "WidgetProductIAP", "6", "" } })
		{
			UIGrid grid = (UIGrid)field(shop, "ScreenShop", g[0]);
			grid.cellWidth = 400;
			grid.gameObject.SetActive(false);
			for (int i = 0; i < int.Parse(g[2]); i++)
				Resources.make_prefab(g[1] + g[3] + i, Resources.find_component_type(g[1])).transform.SetParent(grid.transform, false);
		}
		Resources.add("ScreenShop", shop);
	}

	// A slot for each of a line's four prizes.
	static void prizes(GameObject line)
	{
		for (int i = 0; i < 4; i++)
		{
			GameObject prize = Resources.make_prefab("WidgetPrize" + i, Resources.find_component_type("WidgetPrize"));
			prize.transform.SetParent(line.transform, false);
			rarity((Component)field(prize, "WidgetPrize", "m_rarity"));
		}
	}

	// A bonus level widget's grid: a sprite with a label for each level.
	public static void bonus_levels(Component widget)
	{
		GameObject levels = new GameObject("Grid");
		levels.transform.SetParent(widget.transform, false);
		levels.AddComponent<UIGrid>();
		for (int i = 0; i < 6; i++)
		{
			GameObject level = new GameObject("Level" + i);
			level.transform.SetParent(levels.transform, false);
			level.AddComponent<UISprite>();
			GameObject label = new GameObject("Label");
			label.transform.SetParent(level.transform, false);
			label.AddComponent<UILabel>();
		}
	}

	// A prize line as the toaster and the wheel's popup show it: its prize slots, an inactive flyoff template per slot under
	// its completion choreography (reset destroys the active copies), its glow tweens and the maxed sprite's tween.
	public static void prize_line(GameObject line)
	{
		prizes(line);
		Transform templates = ((GameObject)field(line, "WidgetPrizeLine", "m_complete_choreography")).transform;
		for (int i = 0; i < 4; i++) choreography("Flyoff" + i, templates).SetActive(false);
		tweens(line.GetComponent(Resources.find_component_type("WidgetPrizeLine")));
		((Component)field(line, "WidgetPrizeLine", "m_max_level")).gameObject.AddComponent<TweenScale>();
	}

	// A choreography under the parent, its bezier path holding three points from the origin up to the destination.
	public static GameObject choreography(string name, Transform parent)
	{
		GameObject go = Resources.make_prefab(name, typeof(Choreography));
		go.transform.SetParent(parent, false);
		Scenes.set(go.GetComponentInChildren<BezierPath>(true), "m_points", new[] { Vector3.zero, new Vector3(0f, 0.5f, 0f), Vector3.up });
		return go;
	}

	static void rarity(Component rarity)
	{
		Scenes.set(rarity, "m_cell_widths", new[] { 0, 40, 80, 120, 160, 200 });
		GameObject stars = new GameObject("Grid");
		stars.transform.SetParent(rarity.transform, false);
		stars.AddComponent<UIGrid>();
		for (int i = 0; i < 5; i++)
		{
			GameObject star = new GameObject("Star" + i);
			star.transform.SetParent(stars.transform, false);
			star.AddComponent<UISprite>();
		}
	}

	static object field(GameObject go, string type, string name)
	{
		Type t = Resources.find_component_type(type);
		return t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(go.GetComponent(t));
	}

	// The claws screen: the upgrade display's button, the 3D claw display and an attribute widget for each of a claw's
	// attributes (a visual theme for each bonus type).
	static void claw_screen(GameObject screen)
	{
		MonoBehaviour claws = (MonoBehaviour)screen.GetComponent(Resources.find_component_type("ScreenClaws"));
		foreach (string[] b in new[] { new[] { "m_display_upgrade", "on_upgrade_click" }, new[] { "m_display_sell", "on_sell_click" } })
		{
			GameObject button = new GameObject("Button");
			button.transform.SetParent(((GameObject)field(screen, "ScreenClaws", b[0])).transform, false);
			button.AddComponent<UIButton>().onClick.Add(new EventDelegate(claws, b[1]));
		}
		Resources.make_prefab("WidgetClawDisplay", Resources.find_component_type("WidgetClawDisplay")).transform.SetParent(screen.transform, false);
		Type attribute = Resources.find_component_type("WidgetClawAttribute");
		Type theme = attribute.GetNestedType("VisualTheme");
		Array themes = Array.CreateInstance(theme, Enum.GetValues(typeof(ClawBonusType)).Length);
		int n = 0;
		foreach (ClawBonusType type in Enum.GetValues(typeof(ClawBonusType)))
		{
			object t = Activator.CreateInstance(theme);
			Scenes.set(t, "m_claw_bonus_type", type);
			Scenes.set(t, "m_icon_name", "ClawAttribute" + type);
			Scenes.set(t, "m_color", Color.white);
			themes.SetValue(t, n++);
		}
		for (int i = 0; i < 4; i++)
		{
			GameObject w = Resources.make_prefab("WidgetClawAttribute" + i, attribute);
			w.transform.SetParent(screen.transform, false);
			Scenes.set(w.GetComponent(attribute), "m_themes", themes);
			tweens(w.GetComponent(attribute));
			new GameObject("Impact").transform.SetParent(w.transform, false);
			w.transform.Find("Impact").gameObject.AddComponent<ParticleSystem>();
		}
	}

	static GameObject scroll_screen(string screen, string widget, int count, Action<GameObject> parts = null)
	{
		GameObject prefab = Resources.make_prefab(screen, Resources.find_component_type(screen));
		Component component = prefab.GetComponent(Resources.find_component_type(screen));
		FieldInfo field = typeof(ScreenScrollView).GetField("m_scroll_view", BindingFlags.Instance | BindingFlags.NonPublic);
		UIScrollView view = (UIScrollView)field.GetValue(component);
		view.gameObject.AddComponent<UIPanel>();
		GameObject grid = new GameObject("Grid");
		grid.transform.SetParent(view.transform, false);
		grid.AddComponent<UIGrid>().cellWidth = 400;
		grid.AddComponent<UICenterOnChild>();
		for (int i = 0; i < count; i++)
		{
			GameObject w = Resources.make_prefab(widget + i, Resources.find_component_type(widget));
			w.transform.SetParent(grid.transform, false);
			tweens(w.GetComponent(Resources.find_component_type(widget)));
			if (parts != null) parts(w);
			w.transform.localPosition = new Vector3(400 * i, 0, 0);
		}
		Resources.add(screen, prefab);
		return prefab;
	}

	// A tween the class plays (UITweener is abstract, so the placeholder leaves it null): a TweenScale on a child.
	static void tweens(Component c)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.FieldType == typeof(UITweener) && f.GetValue(c) == null)
				{
					GameObject go = new GameObject(f.Name);
					go.transform.SetParent(c.transform, false);
					f.SetValue(c, go.AddComponent<TweenScale>());
				}
	}
}
