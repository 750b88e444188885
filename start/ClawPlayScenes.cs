// The claw game's play prefabs that hold more parts than a placeholder gives: the claw (its rigidbody, grip detector
// sphere, close animation, halt trigger, arm colliders and attach points), the machines' logic (rope limits, bin trigger,
// floor, spawn area, excitement animations), the loot's world objects, the products' icons, the lobby's machine widgets,
// the HUDs' and toaster's parts, the flyoffs' paths and the tornado; and the project's layer names.
using System.Collections.Generic;
using UnityEngine;

public static class ClawPlayScenes
{
	public static void register()
	{
		// The project's layers, from 8 on, as LayerDefinitions names them.
		string[] layers = { "Claw", "ClawCollision", "GripDetector", "HaltRope", "Interface", "Joystick", "Machine", "MachineBoundaryFloor", "MachineBoundaryWall", "PrizeWheelCollision", "Targeter", "TouchInput", "Tutorial", "WorldObject" };
		for (int i = 0; i < layers.Length; i++) LayerMask.set_layer_name(8 + i, layers[i]);
		Resources.add("Claws/Claw00/ClawLogic", claw("ClawLogic"));
		Resources.add("HUDBottom", hud_bottom());
		Resources.add("Toaster", toaster());
		Resources.add("HUDTop", hud_top());
		// The tornado: its capsule trigger pulls the objects it meets.
		GameObject tornado = Resources.make_prefab("EffectTornado", null);
		tornado.AddComponent<CapsuleCollider>().isTrigger = true;
		Scenes.set(tornado.AddComponent(Resources.find_component_type("EffectTornado")), "m_force_curve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f)));
		Resources.add("EffectTornado", tornado);
		Resources.add("ScreenMachines", screen_machines());
		// The flyoffs' bezier paths hold their three points (the default count), from the origin up to the destination.
		System.Type choreography = Resources.find_component_type("Choreography");
		foreach (System.Type type in choreography.Assembly.GetTypes())
			if (choreography.IsAssignableFrom(type) && !type.IsAbstract && type.Name.StartsWith("Flyoff"))
				Resources.add(type.Name, flyoff(type));
		// Every loot's world object: a rigid body with its collider and mesh, on the layer the claw's grip detector takes.
		TextAsset managers = Resources.Load<TextAsset>("Scenes/ClawManagers");
		foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(managers.text, "\"m_resource_id\": \"([^\"]*/WorldObject)\""))
			Resources.add(m.Groups[1].Value, world_object());
		// A product's icon, shown on its shop widget, is a plain placeholder.
		foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(managers.text, "\"m_widget_id\": \"(Products/[^\"]*)\""))
			Resources.add(m.Groups[1].Value, Resources.make_prefab(m.Groups[1].Value.Substring(m.Groups[1].Value.LastIndexOf('/') + 1), null));
		foreach (string machine in new[] { "Arcade", "Boardwalk", "DeepSea", "LostRuins", "FantasyLand", "StarryNile" })
			Resources.add("Machines/" + machine + "/MachineLogicExcitement", machine_logic());
	}

	static GameObject part(GameObject parent, string name, string component = null)
	{
		GameObject go = Resources.make_prefab(name, null);
		go.transform.SetParent(parent.transform, false);
		if (component != null) go.AddComponent(Resources.find_component_type(component));
		return go;
	}

	// The HUD's alert tweens: a scale tween on the button and an alpha tween on its badge; the claws-locked display's label.
	static GameObject hud_bottom()
	{
		GameObject go = Resources.make_prefab("HUDBottom", Resources.find_component_type("HUDBottom"));
		Component hud = go.GetComponent("HUDBottom");
		foreach (string alert in new[] { "claw", "wheel" })
		{
			GameObject badge = part(go, "Badge", "UISprite");
			Scenes.set(hud, "m_tweens_alert_" + alert, new UITweener[] { part(go, "Button", "TweenScale").GetComponent<TweenScale>(), badge.AddComponent<TweenAlpha>() });
		}
		GameObject locked = part(go, "ClawsLocked");
		part(locked, "Label", "UILabel");
		Scenes.set(hud, "m_display_claws_locked", locked);
		// A widget for each boost that can run at once (three), which the HUD finds among its children.
		for (int i = 0; i < 3; i++)
			Resources.make_prefab("WidgetBoost" + i.ToString("00"), Resources.find_component_type("WidgetBoost")).transform.SetParent(go.transform, false);
		((UIButton)SceneData.field(hud.GetType(), "m_button_grab").GetValue(hud)).onClick.Add(new EventDelegate((MonoBehaviour)hud, "on_grab_click"));
		// The missions indicator beside the HUD's buttons: its badge and progress tweens; a tap on it opens the missions.
		GameObject indicator = Resources.make_prefab("WidgetMissionsIndicator", Resources.find_component_type("WidgetMissionsIndicator"));
		indicator.transform.SetParent(go.transform, false);
		MonoBehaviour missions = (MonoBehaviour)indicator.GetComponent("WidgetMissionsIndicator");
		Scenes.set(missions, "m_tween_badge", part(indicator, "Badge", "TweenScale"));
		Scenes.set(missions, "m_tween_progress", part(indicator, "Progress", "TweenScale"));
		indicator.AddComponent<UIButton>().onClick.Add(new EventDelegate(missions, "on_click"));
		// The area over the machine, where a double tap grabs when the setting allows.
		part(go, "DoubleTapArea", "UIEventTrigger").GetComponent<UIEventTrigger>().onDoubleClick.Add(new EventDelegate((MonoBehaviour)hud, "on_double_click"));
		return go;
	}

	// The top HUD finds its resource widgets among its children: coins, tickets, gems and XP.
	static GameObject hud_top()
	{
		GameObject go = Resources.make_prefab("HUDTop", Resources.find_component_type("HUDTop"));
		System.Type widget = Resources.find_component_type("WidgetPlayerResource");
		foreach (string type in new[] { "CurrencyLimited", "CurrencyPrimary", "CurrencyPremium", "XP" })
		{
			GameObject w = Resources.make_prefab("WidgetPlayerResource" + type, widget);
			w.transform.SetParent(go.transform, false);
			Scenes.set(w.GetComponent(widget), "m_resource_type", System.Enum.Parse(widget.Assembly.GetType("PlayerResourceType"), type));
			Scenes.set(w.GetComponent(widget), "m_impact_tween", part(w, "Impact", "TweenScale"));
			// Its label counts a tenth of the way to a new amount each frame.
			Scenes.set(w.GetComponent(widget), "m_frame_delta", 0.1f);
		}
		// Its free-gold button calls it.
		MonoBehaviour top = (MonoBehaviour)go.GetComponent("HUDTop");
		((GameObject)SceneData.field(top.GetType(), "btn_free_gold").GetValue(top)).AddComponent<UIButton>().onClick.Add(new EventDelegate(top, "on_free_gold_click"));
		return go;
	}

	// The toaster finds its toasts among its children; its faded background carries the tween it plays.
	static GameObject toaster()
	{
		GameObject go = Resources.make_prefab("Toaster", Resources.find_component_type("Toaster"));
		foreach (string toast in new[] { "ToastBoostOffer", "ToastMessage", "ToastPrizeLine", "ToastMission00", "ToastMission01", "ToastMission02" })
		{
			// Each toast slides in and out with its tween.
			GameObject t = Resources.make_prefab(toast, Resources.find_component_type(toast.TrimEnd('0', '1', '2')));
			t.transform.SetParent(go.transform, false);
			Scenes.set(t.GetComponent(toast.TrimEnd('0', '1', '2')), "m_tweens", new UITweener[] { t.AddComponent<TweenScale>() });
		}
		// The prize toast's line: its prize slots, completion flyoffs and glows.
		Component prizes = go.GetComponentInChildren(Resources.find_component_type("ToastPrizeLine"), true);
		ClawPrefabs.prize_line(((Component)SceneData.field(prizes.GetType(), "m_widget_prize_line").GetValue(prizes)).gameObject);
		// The boost offer's button opens the offer.
		MonoBehaviour offer = (MonoBehaviour)go.GetComponentInChildren(Resources.find_component_type("ToastBoostOffer"), true);
		((UIButton)SceneData.field(offer.GetType(), "m_button").GetValue(offer)).onClick.Add(new EventDelegate(offer, "on_click"));
		GameObject faded = part(go, "FadedBackground", "UISprite");
		faded.AddComponent<TweenAlpha>();
		Scenes.set(go.GetComponent("Toaster"), "m_faded_background", faded);
		return go;
	}

	// The lobby's scroll view: a clipped panel holding the grid of machine widgets (one for each machine), whose play and
	// prize-lines buttons call the widget.
	static GameObject screen_machines()
	{
		GameObject go = Resources.make_prefab("ScreenMachines", Resources.find_component_type("ScreenMachines"));
		GameObject view = part(go, "ScrollView", "UIPanel");
		Scenes.set(go.GetComponent("ScreenMachines"), "m_scroll_view", view.AddComponent<UIScrollView>());
		GameObject grid = part(view, "Grid", "UIGrid");
		for (int i = 0; i < 6; i++)
		{
			GameObject widget = Resources.make_prefab("WidgetMachine" + i.ToString("00"), Resources.find_component_type("WidgetMachine"));
			widget.transform.SetParent(grid.transform, false);
			MonoBehaviour logic = (MonoBehaviour)widget.GetComponent("WidgetMachine");
			foreach (string button in new[] { "play", "prize_lines" })
				((UIButton)SceneData.field(logic.GetType(), "m_button_" + button).GetValue(logic)).onClick.Add(new EventDelegate(logic, "on_" + button + "_click"));
		}
		return go;
	}

	// A machine 4 by 4 wide: the rope moves over all of it at height 3; the bin takes the near left corner (1 by 1).
	static GameObject machine_logic()
	{
		GameObject go = Resources.make_prefab("MachineLogicExcitement", Resources.find_component_type("MachineLogicExcitement"));
		Component logic = go.GetComponent("MachineLogicExcitement");
		Scenes.set(logic, "m_rope_limit_near_lower_left", marker(go, "RopeLimitNearLowerLeft", new Vector3(-2f, 3f, -2f)));
		Scenes.set(logic, "m_rope_limit_far_upper_right", marker(go, "RopeLimitFarUpperRight", new Vector3(2f, 3f, 2f)));
		Scenes.set(logic, "m_acquisition_bin_center", marker(go, "AcquisitionBinCenter", new Vector3(-1.5f, 0f, -1.5f)));
		Scenes.set(logic, "m_flyoff_origin", marker(go, "FlyoffOrigin", new Vector3(-1.5f, 1f, -1.5f)));
		Component area = part(go, "SpawnArea", "SpawnArea").GetComponent("SpawnArea");
		Scenes.set(area, "m_machine_area", area_data(Vector2.zero, 4f));
		Scenes.set(area, "m_bin_area", area_data(new Vector2(-1.5f, -1.5f), 1f));
		Scenes.set(area, "m_tutorial_position", marker(area.gameObject, "TutorialPosition", Vector3.zero));
		Scenes.set(logic, "m_spawn_area", area);
		// The floor the claw's halt trigger meets.
		GameObject floor = part(go, "Floor");
		floor.layer = LayerMask.NameToLayer("MachineBoundaryFloor");
		floor.AddComponent<BoxCollider>();
		// The bin's trigger: what falls in is acquired.
		GameObject bin = marker(go, "AcquisitionBin", new Vector3(-1.5f, 0f, -1.5f)).gameObject;
		bin.AddComponent<BoxCollider>().isTrigger = true;
		Scenes.add(bin, "WorldObjectAcquisitionBin");
		// The excitement animations, a second each: a group for each kind, its clip on the machine's lights.
		Animation lights = part(go, "Lights").AddComponent<Animation>();
		foreach (string type in new[] { "ExcitementBuildUp", "CelebrationStarting", "CelebrationEnding", "Celebration" })
		{
			AnimationClip clip = new AnimationClip { name = type, length = 1f };
			lights.AddClip(clip, type);
			Component group = Scenes.add(go, "AnimClipGroupMachine");
			Scenes.set(group, "m_excitement_type", System.Enum.Parse(group.GetType().Assembly.GetType("MachineExcitementAnimationType"), type));
			Scenes.set(group, "m_animation_clip", clip);
		}
		return go;
	}

	static Transform marker(GameObject parent, string name, Vector3 position)
	{
		Transform t = part(parent, name).transform;
		t.localPosition = position;
		return t;
	}

	static object area_data(Vector2 center, float size)
	{
		object data = System.Activator.CreateInstance(Resources.find_component_type("SpawnArea").Assembly.GetType("SpawnAreaData"));
		Scenes.set(data, "m_center_position", center);
		Scenes.set(data, "m_width", size);
		Scenes.set(data, "m_height", size);
		return data;
	}

	static GameObject flyoff(System.Type type)
	{
		GameObject go = Resources.make_prefab(type.Name, type);
		foreach (Component path in go.GetComponentsInChildren(Resources.find_component_type("BezierPath"), true))
			Scenes.set(path, "m_points", new[] { Vector3.zero, new Vector3(0f, 0.5f, 0f), Vector3.up });
		return go;
	}

	static GameObject world_object()
	{
		GameObject go = Resources.make_prefab("WorldObject", null);
		go.layer = LayerMask.NameToLayer("WorldObject");
		go.AddComponent<SphereCollider>().radius = 0.25f;
		go.AddComponent<Rigidbody>();
		Component world_object = go.AddComponent(Resources.find_component_type("WorldObject"));
		Scenes.set(world_object, "m_targeted_material", new Material { name = "Targeted" });
		part(go, "Mesh").AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Default" };
		return go;
	}

	static GameObject claw(string name)
	{
		// Every part set here: no placeholder parts beside them.
		GameObject go = Resources.make_prefab(name, null);
		Component logic = go.AddComponent(Resources.find_component_type("ClawLogic"));
		go.AddComponent<Rigidbody>();
		Animation animation = go.AddComponent<Animation>();
		AnimationClip close = new AnimationClip { name = "Close", length = 1f };
		animation.AddClip(close, close.name);
		GameObject grip = part(go, "GripDetector");
		grip.AddComponent<SphereCollider>().radius = 0.5f;
		Scenes.set(logic, "m_grip_detector", Scenes.add(grip, "ClawGripDetector"));
		// The trigger under the claw that stops the rope on the machine's floor.
		GameObject halt = part(go, "HaltTrigger", "RopeHaltTrigger");
		halt.AddComponent<SphereCollider>().isTrigger = true;
		Scenes.set(halt.GetComponent("RopeHaltTrigger"), "m_target_layer_name", "MachineBoundaryFloor");
		GameObject arm = part(go, "Arm");
		Scenes.set(logic, "m_arm_colliders", new List<Collider> { arm.AddComponent<BoxCollider>() });
		Scenes.set(logic, "m_assist_colliders", new List<Collider>());
		Scenes.set(logic, "m_center_of_mass", part(go, "CenterOfMass"));
		Scenes.set(logic, "m_rope_attach", part(go, "RopeAttach"));
		Scenes.set(logic, "m_grip_assist_position", part(go, "GripAssist"));
		Scenes.set(logic, "m_effect_magnet", part(go, "EffectMagnet", "EffectMagnet"));
		Scenes.set(logic, "m_animation", animation);
		Scenes.set(logic, "m_close_clip", close);
		// Closes fully in a second; opens back to the start of the clip in a second.
		Scenes.set(logic, "m_max_close", 1f);
		Scenes.set(logic, "m_close_speed", 1f);
		Scenes.set(logic, "m_open_speed", 1f);
		Scenes.set(logic, "m_respond_to_slip_delay", 0.5f);
		return go;
	}
}
