// The zombie-sniper mode's scenes, under the names LevelController and GameEntry load: the lobby "GamePanel" (GameEntry,
// its top bar, buttons wired to its handlers, anchors and popups), "loading", "endless_sniper", "endlessSniperScore" and
// the story missions' scene "street" (the only scene the mission table names). Prefabs that the code instantiates are
// the Resources placeholders named after the class the code takes from them.
using System.Collections.Generic;
using UnityEngine;

public static class ZombieScenes
{
	public static void register()
	{
		Engine.register_scene("GamePanel", build_game_panel);
		Engine.register_scene("loading", () => Scenes.obj("LoadingScenLogic", null, "LoadingScenLogic"));
		Engine.register_scene("endless_sniper", build_endless_sniper);
		Engine.register_scene("endlessSniperScore", build_score);
		Engine.register_scene("street", build_story);
	}

	// Sets fields from name/value pairs.
	static Component with(Component c, params object[] pairs)
	{
		for (int i = 0; i + 1 < pairs.Length; i += 2) Scenes.set(c, (string)pairs[i], pairs[i + 1]);
		return c;
	}

	static Component comp(string name, Transform parent, string type) { return Scenes.add(Scenes.obj(name, parent), type); }

	// The camera the code finds as Camera.main, and the NGUI root with its UI camera; returns the UI camera's transform.
	static Transform cameras(Transform main_parent, string main_component = null) { Component c; return cameras(main_parent, main_component, out c); }
	static Transform cameras(Transform main_parent, string main_component, out Component added)
	{
		GameObject main = Scenes.obj("Main Camera", main_parent, "Camera");
		main.tag = "MainCamera";
		added = main_component == null ? null : Scenes.add(main, main_component);
		return Scenes.obj("Camera", Scenes.obj("UI Root", null, "UIRoot").transform, "Camera", "UICamera").transform;
	}

	// A button whose tap runs the handler on the target, as the scene's NGUI buttons do.
	static GameObject button(string name, Transform parent, Component target, string handler)
	{
		GameObject go = Scenes.obj(name, parent, "UIButton");
		if (target != null) go.GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)target, handler));
		return go;
	}

	static void build_game_panel()
	{
		Transform ui = cameras(null);
		Scenes.obj("GameScenKeyEvent", null, "GameScenKeyEvent");
		// SomeCallBacks finds the lobby's logic as "PanelLogic" and its top bar as "Top".
		GameObject panel = Scenes.obj("PanelLogic", ui);
		Component entry = Scenes.add(panel, "GameEntry");
		Transform t = panel.transform;
		Component top = comp("Top", ui, "TopBarLogic");
		Component notice = comp("NewWeaponNotification", ui, "NewWeaponNotification");
		Component one = comp("OneMaoGift", ui, "GiftDialogController"), big = comp("BigGift", ui, "GiftDialogController");
		Component commend = comp("CommendWeapon", ui, "CommendWeaponDialogCtrl");
		GameObject profile = Scenes.obj("Profile", ui);
		with(entry,
			"topBarLogic", top, "newWeaponNotification", notice,
			"mapButtonPanel", Scenes.obj("MapButtons", t).transform, "debugMapButtonPanel", Scenes.obj("DebugMapButtons", t).transform,
			"missionInfoParent", Scenes.obj("MissionInfo", t).transform, "specialOffParent", Scenes.obj("Popups", t).transform,
			"mapButton", Scenes.prefab("DebugMapButton"), "killAllMapButton", Scenes.prefab("MapButton"), "protectMapButton", Scenes.prefab("MapButton"),
			"bossMapButton", Scenes.prefab("MapButton"), "timeLimitMapButton", Scenes.prefab("MapButton"),
			"missionInfoObject", Scenes.prefab("MissionInfoController"), "specialOffObject", Scenes.prefab("SpecialOffPopupController"),
			"dailyTaskObject", Scenes.prefab("DailyTaskViewController"), "onlineRewardObject", Scenes.prefab("OnlineRewardsViewController"),
			"luckOfMoneyGameObject", Scenes.prefab("LuckOfMoneyController"), "endlessSniperMissionGameObject", Scenes.prefab("EndlessSniperMissionViewController"),
			"onemaoGiftPanel", one == null ? null : one.gameObject, "bigGiftPanel", big == null ? null : big.gameObject,
			"commendweaponPanel", commend == null ? null : commend.gameObject, "profilePanel", profile,
			"spinnerBtn", button("Spinner", t, entry, "OnSpinner"), "bankBtn", button("Bank", t, entry, "OnPushToBank"),
			"specialOffBtn", button("SpecialOff", t, entry, "OnSpecialOff"), "dailyTaskBtn", button("DailyTask", t, entry, "OnDailyTasks"),
			"onlineRewardBtn", button("OnlineReward", t, entry, "OnOnlineRewards"), "btnonemao", button("GiftOneMao", t, entry, "OnGiftOneMao"),
			"btnBigGift", button("GiftBig", t, entry, "OnGiftBig"), "btnSpecialOff", button("GiftSpecialOff", t, entry, "OnGiftSpecialOff"));
		button("EndlessSniper", t, entry, "OnEndlessSniper");
		button("Shop", t, entry, "OnShop");
		button("Equip", t, entry, "OnEquipManager");
		button("Weapon", t, entry, "OnWeaponManager");
		button("ProfileButton", t, entry, "OnProfile");
		foreach (Component popup in new[] { notice, one, big, commend }) if (popup != null) popup.gameObject.SetActive(false);
		profile.SetActive(false);
	}

	static void build_endless_sniper()
	{
		GameObject player = Scenes.obj("EndlessSniperController", null, "AudioSource");
		Component controller = Scenes.add(player, "EndlessSniperController");
		Scenes.add(player, "EndlessSniperCameraController");
		Component kick;
		Transform ui = cameras(player.transform, "EndlessSniperCameraKickBack", out kick);
		Component sfsm = comp("EndlessSniperSFSM", null, "EndlessSniperSFSM");
		Component uim = comp("EndlessSniperUIManager", ui, "EndlessSniperUIManager");
		Transform weapons = Scenes.obj("FPS Weapons", player.transform).transform;
		List<Component> behaviors = new List<Component>();
		foreach (string w in new[] { "Sniper", "SVD" }) { Component b = comp(w, weapons, "EndlessSniperWeaponBehavior"); if (b != null) behaviors.Add(b); }
		Scenes.obj("BulletController", null, "BulletController");
		Scenes.obj("bloodParent", null);
		with(controller, "endlessSniperUIManager", uim, "endlessSniperSFSM", sfsm, "endlessSniperCameraKickBack", kick,
			"levelLoadFadeObj", Scenes.prefab("LevelLoadFade"), "scenMusic", new[] { new AudioClip() }, "nonScopeFV", 60f, "fvRate", 1f, "fadeTime", 1f);
		if (behaviors.Count > 0)
		{
			System.Array array = System.Array.CreateInstance(behaviors[0].GetType(), behaviors.Count);
			for (int i = 0; i < behaviors.Count; i++) array.SetValue(behaviors[i], i);
			Scenes.set(controller, "endlessSniperWeaponBehaviors", array);
		}
		with(uim, "endlessSniperController", controller);
		// One wave state with its zombie generators, off until a wave starts them.
		if (sfsm != null)
		{
			object state = System.Activator.CreateInstance(sfsm.GetType().GetNestedType("State"));
			List<GameObject> events = (List<GameObject>)state.GetType().GetField("eventList").GetValue(state);
			for (int i = 0; i < 4; i++)
			{
				GameObject g = Scenes.obj("ZombieGenerator" + i, sfsm.transform, "EndlessSniperZombieGenerator");
				g.SetActive(false);
				events.Add(g);
			}
			state.GetType().GetField("deltaTime").SetValue(state, 3.0);
			with(sfsm, "state", state);
		}
	}

	static void build_score()
	{
		Transform ui = cameras(null);
		Component score = comp("EndlessScoreViewController", ui, "EndlessScoreViewController");
		if (score != null) with(score, "goldSlot", comp("Gold", score.transform, "ScoreSlotItem"), "cashSlot", comp("Cash", score.transform, "ScoreSlotItem"),
			"itemSlot", comp("Item", score.transform, "ScoreSlotItem"));
	}

	static void build_story()
	{
		// The FPS kit's player: the look object carries the camera, the weapons hang under the player.
		GameObject player = Scenes.obj("!!!FPS Player Main", null, "AudioSource");
		Component fps = Scenes.add(player, "FPSPlayer");
		GameObject look = Scenes.obj("Camera Root", player.transform);
		Component mouse = Scenes.add(look, "SmoothMouseLook");
		Transform ui = cameras(look.transform, "CameraKick");
		Component weapons = comp("FPS Weapons", player.transform, "PlayerWeapons");
		Component props = comp("PlayerPropsManager", null, "PlayerPropsManager");
		Component story = comp("StoryController", null, "StoryController");
		Component sfsm = comp("Story", null, "SFSM_Sniper_Zombie");
		Component snip = comp("SnipUIManager", ui, "SnipUIManager");
		Scenes.obj("BulletController", null, "BulletController");
		Scenes.obj("bloodParent", null);
		with(fps, "mStoryController", story, "levelLoadFadeObj", Scenes.prefab("LevelLoadFade"), "painFadeObj", Scenes.prefab("PainFade"));
		with(props, "fPSPlayer", fps, "playerWeapons", weapons, "smoothMouseLook", mouse, "snipUIManager", snip,
			"scenMusic", new[] { new AudioClip() });
		with(story, "snipUIManager", snip, "playerPropsManager", props, "storyObject", sfsm == null ? null : sfsm.gameObject);
		with(sfsm, "storyController", story, "snipUIManager", snip);
		with(snip, "playerPropsManager", props, "storyController", story);
	}
}
