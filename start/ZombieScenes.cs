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

	// An array of the components' own class, as the field holds them.
	static System.Array array(List<Component> items)
	{
		items.RemoveAll(x => x == null);
		if (items.Count == 0) return null;
		System.Array a = System.Array.CreateInstance(items[0].GetType(), items.Count);
		for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
		return a;
	}

	// The three item slots of the play UI (the player configuration's item slots), and the hurt flash that reads the
	// player's state from the UI manager on its own object.
	static void play_ui(Component uim)
	{
		if (uim == null) return;
		List<Component> slots = new List<Component>();
		for (int i = 0; i < 3; i++) slots.Add(comp("ItemSlot" + i, uim.transform, "SnipUIItemSlot"));
		with(uim, "itemSlots", array(slots), "hurtFadeController", Scenes.add(uim.gameObject, "HurtFadeController"));
	}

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
		// The wave machine: the controller tells it of the player's death as "Story".
		Component sfsm = comp("Story", null, "EndlessSniperSFSM");
		Component uim = comp("EndlessSniperUIManager", ui, "EndlessSniperUIManager");
		Transform weapons = Scenes.obj("FPS Weapons", player.transform).transform;
		List<Component> behaviors = new List<Component>();
		foreach (string w in new[] { "Sniper", "SVD" }) { Component b = comp(w, weapons, "EndlessSniperWeaponBehavior"); if (b != null) behaviors.Add(b); }
		Scenes.obj("BulletController", null, "BulletController");
		Scenes.obj("bloodParent", null);
		with(controller, "endlessSniperUIManager", uim, "endlessSniperSFSM", sfsm, "endlessSniperCameraKickBack", kick,
			"levelLoadFadeObj", Scenes.prefab("LevelLoadFade"), "scenMusic", new[] { new AudioClip() }, "nonScopeFV", 60f, "fvRate", 1f, "fadeTime", 1f);
		Scenes.set(controller, "endlessSniperWeaponBehaviors", array(behaviors));
		if (behaviors.Count > 0) Scenes.set(controller, "currentEndlessSniperWeaponBehavior", behaviors[0]);
		foreach (Component b in behaviors) with(b, "endlessSniperController", controller);
		with(uim, "endlessSniperController", controller);
		play_ui(uim);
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
		if (score == null) return;
		// The level-up notice, hidden until a level is gained.
		Component levelup = comp("LevelUpNotification", score.transform, "LevelupController");
		with(score, "goldSlot", comp("Gold", score.transform, "ScoreSlotItem"), "cashSlot", comp("Cash", score.transform, "ScoreSlotItem"),
			"itemSlot", comp("Item", score.transform, "ScoreSlotItem"), "levelUpNotificationObject", levelup);
		if (levelup != null) levelup.gameObject.SetActive(false);
	}

	static void build_story()
	{
		// The FPS kit's player: zombies find the PlayerPropsManager on "!!!FPS Player Main", FPSPlayer and the mouse look on
		// their parent; the camera hangs under the mouse look, the weapons under the camera.
		GameObject rig = Scenes.obj("!!!FPS Player Main", null);
		Component props = Scenes.add(rig, "PlayerPropsManager");
		GameObject player = Scenes.obj("FPS Player", rig.transform, "AudioSource", "Rigidbody", "CapsuleCollider", "Ironsights");
		Component walker = Scenes.add(player, "FPSRigidBodyWalker");
		Component fps = Scenes.add(player, "FPSPlayer");
		GameObject look = Scenes.obj("Camera Root", rig.transform);
		Component mouse = Scenes.add(look, "SmoothMouseLook");
		Transform ui = cameras(look.transform, "CameraKick");
		with(walker, "CameraObj", look);
		Component weapons = comp("FPS Weapons", GameObject.FindWithTag("MainCamera").transform, "PlayerWeapons");
		List<GameObject> order = new List<GameObject>();
		foreach (string w in new[] { "Sniper", "SVD" }) order.Add(Scenes.obj(w, weapons == null ? player.transform : weapons.transform, "WeaponBehavior"));
		with(weapons, "weaponOrder", order.ToArray());
		Component story = comp("StoryController", null, "StoryController");
		Component sfsm = comp("Story", null, "SFSM_Sniper_Zombie");
		Component snip = comp("SnipUIManager", ui, "SnipUIManager");
		Scenes.obj("BulletController", null, "BulletController");
		Scenes.obj("bloodParent", null);
		play_ui(snip);
		with(Scenes.add(Scenes.obj("NewZombieType", snip == null ? null : snip.transform), "NewZombieTypeController"), "snipUIManager", snip);
		with(snip, "newZombieTypeController", GameObject.Find("NewZombieType") == null ? null : GameObject.Find("NewZombieType").GetComponent("NewZombieTypeController"));
		with(fps, "mStoryController", story, "weaponObj", weapons == null ? null : weapons.gameObject, "levelLoadFadeObj", Scenes.prefab("LevelLoadFade"), "painFadeObj", Scenes.prefab("PainFade"));
		with(props, "fPSPlayer", fps, "playerWeapons", weapons, "smoothMouseLook", mouse, "snipUIManager", snip,
			"scenMusic", new[] { new AudioClip() });
		with(story, "snipUIManager", snip, "playerPropsManager", props, "storyObject", sfsm == null ? null : sfsm.gameObject);
		with(sfsm, "storyController", story, "snipUIManager", snip);
		// One state: after 3 seconds a generator sends five zombies, walkers and runners.
		if (sfsm != null)
		{
			Component gen = comp("ZombieGenerator", sfsm.transform, "ZombieGeneratorV2");
			System.Type zt = System.Type.GetType("Const+ZombieType, Game");
			System.Array kinds = System.Array.CreateInstance(zt, 2);
			kinds.SetValue(System.Enum.Parse(zt, "Normal"), 0);
			kinds.SetValue(System.Enum.Parse(zt, "Run"), 1);
			with(gen, "num", 5, "zombieList", kinds, "randomPositionRange", new Vector3(10f, 0f, 10f));
			object state = System.Activator.CreateInstance(sfsm.GetType().GetNestedType("State"));
			((List<GameObject>)state.GetType().GetField("eventList").GetValue(state)).Add(gen.gameObject);
			state.GetType().GetField("deltaTime").SetValue(state, 3.0);
			System.Collections.IList states = (System.Collections.IList)sfsm.GetType().GetField("states").GetValue(sfsm);
			states.Add(state);
		}
		with(snip, "playerPropsManager", props, "storyController", story);
	}
}
