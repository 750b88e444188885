// The claw game's main scene, registered under "Main(EN)" (the name LoadingSceneLogic loads for English) and under the
// name the loading scene is given. It holds the world camera, Main, the UI root with its camera and the anchors the UI
// managers parent to, UIPrefabReferences and the managers Main sets up, loads and finds; the managers and their tables
// (machines, resources, prize lines, prizes, boosts, powers...) come from src/Resources/Scenes/ClawManagers.json.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class ClawScenes
{
	public const string MAIN = "Main";

	public static void register()
	{
		Engine.register_scene("Main(EN)", build_main);
		Engine.register_scene(MAIN, build_main);
		ClawPlayScenes.register();
		ClawPrefabs.register();
	}

	static void build_main()
	{
		// The world camera: Main.Camera is Camera.main.
		GameObject camera = Scenes.obj("Main Camera", null, "Camera");
		camera.tag = "MainCamera";
		Scenes.obj("Main", null, "Main");
		Scenes.obj("InputHandler", null, "InputHandler");

		// The UI: the root (UIManager reads its UIRoot), the UI camera, and the anchors HUD, screens, popups, tutorials and
		// flyoffs are parented to.
		GameObject root = Scenes.obj("UI Root", null, "UIRoot");
		Transform ui = Scenes.obj("Camera", root.transform, "Camera", "UICamera").transform;
		Transform hud = Scenes.obj("HUD", ui).transform, screens = Scenes.obj("Screens", ui).transform, popups = Scenes.obj("Popups", ui).transform;
		Transform tutorials = Scenes.obj("Tutorials", ui).transform, flyoffs = Scenes.obj("Flyoffs", ui).transform;
		Scenes.set(Scenes.add(screens.gameObject, "ScreenManager"), "m_screens_root", screens);
		Component pm = Scenes.add(popups.gameObject, "PopupManager");
		Scenes.set(pm, "m_popups_root", popups);
		Scenes.set(pm, "m_web_redirect_timeout", 10f);
		// The faded background behind popups and tutorials, with the tweens that show and hide it.
		GameObject faded = Scenes.obj("FadedBackground", popups, "UISprite", "TweenAlpha", "TweenAlpha");
		TweenAlpha[] fades = faded.GetComponents<TweenAlpha>();
		Scenes.set(pm, "m_tween_fade_background_show", fades[0]);
		Scenes.set(pm, "m_tween_fade_background_dismiss", fades[1]);
		Component tm = Scenes.add(tutorials.gameObject, "TutorialManager");
		Scenes.set(tm, "m_tutorials_root", tutorials);
		Scenes.set(tm, "m_arrow_prefab", Scenes.prefab("TutorialArrow"));
		Scenes.set(tm, "m_tween_fade_background", new UITweener[] { Scenes.obj("FadedBackground", tutorials, "UISprite", "TweenAlpha").GetComponent<TweenAlpha>() });
		Component fm = Scenes.add(flyoffs.gameObject, "FlyoffManager");
		// Flyoffs: one per coin up to 5, then a square-root curve up to 10; at most 30 at once.
		Scenes.set(fm, "m_count_linear_cap", 5);
		Scenes.set(fm, "m_count_exponent", 0.5f);
		Scenes.set(fm, "m_count_max", 10);
		Scenes.set(fm, "m_total_resource_max", 30);
		Scenes.set(fm, "m_spawn_delay", 0.05f);
		Scenes.set(fm, "m_bonus_text_delay", 0.5f);
		foreach (string depth in new[] { "World", "Screens", "Popups" })
			Scenes.set(fm, "m_panel_transform_" + depth.ToLower(), Scenes.obj(depth, flyoffs).transform);

		// UIPrefabReferences: each ResourceID names the prefab of the class its field names.
		Component refs = Scenes.add(new GameObject("UIPrefabReferences"), "UIPrefabReferences");
		if (refs != null)
			foreach (FieldInfo f in refs.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(x => x.FieldType.Name == "ResourceID"))
				f.SetValue(refs, Scenes.resource_id(class_named(f.Name)));

		// The managers and their tables.
		SceneData.build("Scenes/ClawManagers", null);
		// The rope's targeter: a trigger on the Targeter layer, which the world objects it meets take as targeting them.
		GameObject targeter = Scenes.obj("Targeter", GameObject.Find("Rope").transform);
		targeter.layer = LayerMask.NameToLayer("Targeter");
		targeter.AddComponent<CapsuleCollider>().isTrigger = true;
		Scenes.set(targeter.transform.parent.GetComponent("Rope"), "m_targeter", targeter);

		// UIManager last: its Start shows the lobby, after the other managers' Starts have subscribed (the project's script
		// execution order).
		Component uim = Scenes.add(root, "UIManager");
		Scenes.set(uim, "m_hud_root", hud);
		Scenes.set(uim, "m_loading", Scenes.obj("Loading", ui));
	}

	// m_hud_bottom names HUDBottom, m_flyoff_bin_xp FlyoffBinXP: the class whose name is the field's words, case aside;
	// failing that, the one class whose name starts with them (m_widget_reward: WidgetRewardIcon).
	static Type[] s_classes;
	static string class_named(string field)
	{
		if (s_classes == null)
			s_classes = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "Game").GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t)).ToArray();
		string words = field.Substring(2).Replace("_", "");
		Type exact = s_classes.FirstOrDefault(t => string.Equals(t.Name, words, StringComparison.OrdinalIgnoreCase));
		if (exact != null) return exact.Name;
		Type[] starting = s_classes.Where(t => t.Name.StartsWith(words, StringComparison.OrdinalIgnoreCase)).ToArray();
		if (starting.Length != 1) { Debug.LogWarning("Scene: no prefab class for UIPrefabReferences." + field); return words; }
		return starting[0].Name;
	}
}
