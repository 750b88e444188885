// The zombie-sniper mode's scenes, under the names LevelController and GameEntry load: the lobby "GamePanel" (GameEntry,
// its top bar, buttons wired to its handlers, anchors and popups), "loading", "endless_sniper", "endlessSniperScore" and
// the story missions' scene "street" (the only scene the mission table names). The popups the lobby instantiates are
// prefabs built here with the buttons their handlers sit behind; zombies are the Resources placeholders, given the
// animation their assets carry. A null reference to one of the game's classes that the scene holds once is that one.
// The lobby's other scenes are in ZombieLobbyScenes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class ZombieScenes
{
	public static readonly string[] ZOMBIES = { Const.NORMAL, Const.FEMALE, Const.RUN, Const.CRAWL, Const.DOG, Const.FLY, Const.REMOTE, Const.BOSS };

	public static void register()
	{
		Engine.register_scene("GamePanel", () => build(build_game_panel));
		Engine.register_scene("loading", () => new GameObject("LoadingScenLogic").AddComponent<LoadingScenLogic>());
		Engine.register_scene("endless_sniper", () => build(build_endless_sniper));
		Engine.register_scene("endlessSniperScore", () => build(build_score));
		Engine.register_scene("street", () => build(build_story));
		ZombieLobbyScenes.register();
		ZombieEndlessPrefabs.register();
	}

	public static void build(Action scene)
	{
		scene();
		wire();
	}

	// Each null reference to a game class that the scene holds once takes that object, as the scene's references do.
	static void wire()
	{
		List<MonoBehaviour> all = new List<MonoBehaviour>();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.parent == null) all.AddRange(t.GetComponentsInChildren<MonoBehaviour>(true));
		foreach (MonoBehaviour b in all)
			foreach (FieldInfo f in game_fields(b.GetType()))
			{
				if ((UnityEngine.Object)f.GetValue(b) != null) continue;
				List<MonoBehaviour> found = all.FindAll(x => f.FieldType.IsInstanceOfType(x));
				if (found.Count == 1) f.SetValue(b, found[0]);
			}
	}

	// The serialized fields that hold one of the game's behaviours.
	static IEnumerable<FieldInfo> game_fields(Type type)
	{
		for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(GameEntry).Assembly)
					yield return f;
	}

	public static T add<T>(string name, Transform parent) where T : Component { return obj(name, parent).AddComponent<T>(); }

	public static GameObject obj(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	// A button whose tap runs the handler on the target, as the scene's NGUI buttons do.
	public static GameObject button(string name, Transform parent, MonoBehaviour target, string handler)
	{
		GameObject go = obj(name, parent);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, handler));
		return go;
	}

	// A popup's prefab: its class with a button for each handler. A prefab holds no object of a scene: its references to
	// the game's classes are empty (the opener hands them over).
	public static GameObject popup<T>(params string[] handlers) where T : MonoBehaviour
	{
		GameObject go = Resources.make_prefab(typeof(T).Name, typeof(T));
		T c = go.GetComponent<T>();
		foreach (FieldInfo f in game_fields(typeof(T)))
		{
			MonoBehaviour placed = (MonoBehaviour)f.GetValue(c);
			if (placed != null && placed.transform.IsChildOf(go.transform)) UnityEngine.Object.DestroyImmediate(placed.gameObject);
			f.SetValue(c, null);
		}
		foreach (string h in handlers) button(h, go.transform, c, h);
		return go;
	}

	// The camera the code finds as Camera.main (under the parent), and the NGUI root with its UI camera.
	public static Transform cameras(Transform main_parent)
	{
		GameObject main = obj("Main Camera", main_parent);
		main.AddComponent<Camera>();
		main.tag = "MainCamera";
		GameObject ui = obj("Camera", obj("UI Root", null).transform);
		ui.AddComponent<Camera>();
		ui.AddComponent<UICamera>();
		return ui.transform;
	}

	// The zombie prefabs carry their animation, as the assets do.
	static void zombies()
	{
		foreach (string name in ZOMBIES)
		{
			FSMZombieAI z = Resources.Load<GameObject>("Zombies/" + name).GetComponent<FSMZombieAI>();
			if (z != null && z.zombieObject.GetComponent<Animation>() == null) z.zombieObject.AddComponent<Animation>();
		}
	}

	static void build_game_panel()
	{
		Transform ui = cameras(null);
		new GameObject("GameScenKeyEvent").AddComponent<GameScenKeyEvent>();
		new GameObject("SomeCallBacks").AddComponent<SomeCallBacks>();
		new GameObject("CytarenSdk").AddComponent<CytarenSdk>();
		// SomeCallBacks finds the lobby's logic as "PanelLogic" and its top bar as "Top".
		GameEntry entry = add<GameEntry>("PanelLogic", ui);
		Transform t = entry.transform;
		entry.topBarLogic = add<TopBarLogic>("Top", ui);
		entry.newWeaponNotification = add<NewWeaponNotification>("NewWeaponNotification", ui);
		GiftDialogController one = add<GiftDialogController>("OneMaoGift", ui), big = add<GiftDialogController>("BigGift", ui);
		CommendWeaponDialogCtrl commend = add<CommendWeaponDialogCtrl>("CommendWeapon", ui);
		foreach (MonoBehaviour b in new MonoBehaviour[] { one, big, commend }) { button("OnBuy", b.transform, b, "OnBuy"); button("OnClose", b.transform, b, "OnClose"); }
		button("OnClose", entry.newWeaponNotification.transform, entry.newWeaponNotification, "OnClose");
		button("OnView", entry.newWeaponNotification.transform, entry.newWeaponNotification, "OnView");
		entry.mapButtonPanel = obj("MapButtons", t).transform;
		entry.debugMapButtonPanel = obj("DebugMapButtons", t).transform;
		entry.missionInfoParent = obj("MissionInfo", t).transform;
		entry.specialOffParent = obj("Popups", t).transform;
		entry.mapButton = Resources.make_prefab("DebugMapButton", typeof(DebugMapButton));
		GameObject map_button = Resources.make_prefab("MapButton", typeof(MapButton));
		entry.killAllMapButton = entry.protectMapButton = entry.bossMapButton = entry.timeLimitMapButton = map_button;
		entry.missionInfoObject = popup<MissionInfoController>("OnStart", "OnClose");
		entry.specialOffObject = popup<SpecialOffPopupController>("OnBuy", "OnClose");
		entry.dailyTaskObject = ZombieLobbyScenes.daily_tasks();
		entry.onlineRewardObject = popup<OnlineRewardsViewController>("OnCollect", "OnClose");
		entry.luckOfMoneyGameObject = popup<LuckOfMoneyController>("OnCollect");
		entry.endlessSniperMissionGameObject = popup<EndlessSniperMissionViewController>("OnSelectSniper", "OnSelectSVD", "OnStart", "OnClose");
		entry.onemaoGiftPanel = one.gameObject;
		entry.bigGiftPanel = big.gameObject;
		entry.commendweaponPanel = commend.gameObject;
		entry.profilePanel = obj("Profile", ui);
		entry.spinnerBtn = button("Spinner", t, entry, "OnSpinner");
		entry.bankBtn = button("Bank", t, entry, "OnPushToBank");
		entry.specialOffBtn = button("SpecialOff", t, entry, "OnSpecialOff");
		entry.dailyTaskBtn = button("DailyTask", t, entry, "OnDailyTasks");
		entry.onlineRewardBtn = button("OnlineReward", t, entry, "OnOnlineRewards");
		entry.btnonemao = button("GiftOneMao", t, entry, "OnGiftOneMao");
		entry.btnBigGift = button("GiftBig", t, entry, "OnGiftBig");
		entry.btnSpecialOff = button("GiftSpecialOff", t, entry, "OnGiftSpecialOff");
		button("EndlessSniper", t, entry, "OnEndlessSniper");
		button("Shop", t, entry, "OnShop");
		button("Equip", t, entry, "OnEquipManager");
		button("Weapon", t, entry, "OnWeaponManager");
		button("ProfileButton", t, entry, "OnProfile");
		// The rate button: held for a while, it gives the free gold.
		UIEventTrigger rate = obj("Rate", t).AddComponent<UIEventTrigger>();
		rate.onPress.Add(new EventDelegate(entry, "OnPressRateBtn"));
		rate.onRelease.Add(new EventDelegate(entry, "OnReleaseRateBtn"));
		foreach (MonoBehaviour popup in new MonoBehaviour[] { entry.newWeaponNotification, one, big, commend }) popup.gameObject.SetActive(false);
		entry.profilePanel.SetActive(false);
	}

	// The UI managers' own object carries the effects they take from it, and their item slots; the new-zombie notice
	// starts hidden and points back at the story's UI.
	static void ui_effects(MonoBehaviour manager, int slots)
	{
		GameObject go = manager.gameObject;
		NewZombieTypeController notice = add<NewZombieTypeController>("NewZombieType", go.transform);
		notice.snipUIManager = manager as SnipUIManager;
		notice.gameObject.SetActive(false);
		manager.GetType().GetField("newZombieTypeController").SetValue(manager, notice);
		go.AddComponent<HurtFadeController>();
		go.AddComponent<SplashBloodController>();
		go.AddComponent<LeftRightUIController>();
		go.AddComponent<FlyingGoldController>();
		SnipUIItemSlot[] items = new SnipUIItemSlot[slots];
		// A tap on an item slot uses its item.
		for (int i = 0; i < slots; i++)
		{
			items[i] = add<SnipUIItemSlot>("ItemSlot" + i, go.transform);
			items[i].gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(items[i], "OnItemClick"));
		}
		manager.GetType().GetField("itemSlots").SetValue(manager, items);
		// The pause popup the back key opens under the manager: its music, sound and left-hand aim switches, continue and exit.
		GameObject pause = popup<SnipUIPauseManager>("OnClose", "OnExit");
		SnipUIPauseManager p = pause.GetComponent<SnipUIPauseManager>();
		SnipUISwitcher[] switches = new SnipUISwitcher[3];
		string[] handlers = { "OnUpdateMusicState", "OnUpdateSoundState", "OnUpdateLeftHandAimState" };
		for (int i = 0; i < 3; i++)
		{
			switches[i] = add<SnipUISwitcher>(handlers[i], pause.transform);
			switches[i].block = obj("Block", switches[i].transform).transform;
			switches[i].switcherBg = switches[i].gameObject.AddComponent<UISwitcherBg>();
			switches[i].eventListener = pause;
			switches[i].eventFuncName = handlers[i];
		}
		p.musicSwitcher = switches[0];
		p.soundSwitcher = switches[1];
		p.leftAimSwitcher = switches[2];
		manager.GetType().GetField("pauseUI").SetValue(manager, pause.transform);
		manager.GetType().GetField("pauseUIParent").SetValue(manager, go.transform);
	}

	static void build_endless_sniper()
	{
		zombies();
		GameObject player = obj("EndlessSniperController", null);
		player.tag = "Player";
		player.AddComponent<AudioSource>();
		EndlessSniperController controller = player.AddComponent<EndlessSniperController>();
		player.AddComponent<EndlessSniperCameraController>();
		Transform ui = cameras(player.transform);
		controller.endlessSniperCameraKickBack = Camera.main.gameObject.AddComponent<EndlessSniperCameraKickBack>();
		// The player's death tells the object named "Story".
		EndlessSniperSFSM sfsm = add<EndlessSniperSFSM>("Story", null);
		EndlessSniperUIManager uim = add<EndlessSniperUIManager>("EndlessSniperUIManager", ui);
		ui_effects(uim, GameZomSetting.GetInstance().playerConfiguration.itemSlots.Length);
		uim.itemMessageReciever = player;
		uim.flyGoldOriginal = Resources.make_prefab("FlyingGold", typeof(FlyingGoldController));
		foreach (string h in new[] { "OnAim", "OnStartFire", "OnStopFire", "OnReload", "OnBuyAmmo" }) button(h, uim.transform, uim, h);
		Transform weapons = obj("FPS Weapons", player.transform).transform;
		controller.endlessSniperWeaponBehaviors = new[] { add<EndlessSniperWeaponBehavior>("Sniper", weapons), add<EndlessSniperWeaponBehavior>("SVD", weapons) };
		controller.currentEndlessSniperWeaponBehavior = controller.endlessSniperWeaponBehaviors[0];
		add<BulletController>("BulletController", null);
		obj("bloodParent", null);
		controller.levelLoadFadeObj = Resources.make_prefab("LevelLoadFade", typeof(LevelLoadFade));
		controller.scenMusic = new[] { new AudioClip() };
		controller.nonScopeFV = 60f;
		controller.fvRate = 1f;
		controller.fadeTime = 1f;
		ZombieEndlessPrefabs.build(uim, controller);
		// One wave state with its zombie generators down the street, there from the scene's start (done until a wave
		// starts them).
		sfsm.state = new EndlessSniperSFSM.State();
		for (int i = 0; i < 4; i++)
		{
			GameObject g = obj("ZombieGenerator" + i, sfsm.transform);
			g.AddComponent<EndlessSniperZombieGenerator>();
			g.transform.position = new Vector3(i * 4f - 6f, 0f, 30f);
			sfsm.state.eventList.Add(g);
		}
		sfsm.state.deltaTime = 3.0;
	}

	static void build_score()
	{
		Transform ui = cameras(null);
		EndlessScoreViewController score = add<EndlessScoreViewController>("EndlessScoreViewController", ui);
		score.goldSlot = add<ScoreSlotItem>("Gold", score.transform);
		score.cashSlot = add<ScoreSlotItem>("Cash", score.transform);
		score.itemSlot = add<ScoreSlotItem>("Item", score.transform);
		LevelupController levelup = add<LevelupController>("LevelUp", ui);
		button("OnClose", levelup.transform, levelup, "OnClose");
		score.levelUpNotificationObject = levelup.gameObject;
		score.levelUpNotificationObject.SetActive(false);
		button("Continue", score.transform, score, "OnClose");
	}

	static void build_story()
	{
		zombies();
		// The FPS kit's player: the props manager above the player, the look object and the weapons.
		PlayerPropsManager props = add<PlayerPropsManager>("!!!FPS Player Main", null);
		Transform p = props.transform;
		GameObject fps_object = obj("FPS Player", p);
		fps_object.tag = "Player";
		fps_object.AddComponent<AudioSource>();
		fps_object.AddComponent<Ironsights>();
		fps_object.AddComponent<Rigidbody>();
		fps_object.AddComponent<CapsuleCollider>();
		FPSRigidBodyWalker walker = fps_object.AddComponent<FPSRigidBodyWalker>();
		FPSPlayer fps = fps_object.AddComponent<FPSPlayer>();
		SmoothMouseLook mouse = add<SmoothMouseLook>("Camera Root", p);
		walker.CameraObj = mouse.gameObject;
		Transform ui = cameras(mouse.transform);
		Camera.main.gameObject.AddComponent<CameraKick>();
		PlayerWeapons weapons = add<PlayerWeapons>("FPS Weapons", p);
		weapons.weaponOrder = ZombieLobbyScenes.equipped_weapons(weapons.transform);
		fps.weaponObj = weapons.gameObject;
		props.playerWeapons = weapons;
		StoryController story = add<StoryController>("StoryController", null);
		SFSM_Sniper_Zombie sfsm = add<SFSM_Sniper_Zombie>("Story", null);
		SnipUIManager snip = add<SnipUIManager>("SnipUIManager", ui);
		ui_effects(snip, GameZomSetting.GetInstance().playerConfiguration.itemSlots.Length);
		snip.itemMessageReciever = props.gameObject;
		snip.flyGoldOriginal = Resources.make_prefab("FlyingGold", typeof(FlyingGoldController));
		foreach (string h in new[] { "OnAim", "OnStartFire", "OnStopFire", "OnReload", "OnBuyAmmo", "OnSwipWeapon", "_throwGrenade" }) button(h, snip.transform, snip, h);
		add<BulletController>("BulletController", null);
		obj("bloodParent", null);
		fps.levelLoadFadeObj = Resources.make_prefab("LevelLoadFade", typeof(LevelLoadFade));
		fps.painFadeObj = Resources.make_prefab("PainFade", null);
		props.scenMusic = new[] { new AudioClip() };
		story.storyObject = sfsm.gameObject;
		// One state: a generator of two normal zombies, down the street from the player.
		SFSM_Sniper_Zombie.State state = new SFSM_Sniper_Zombie.State { deltaTime = 1.0 };
		ZombieGeneratorV2 generator = add<ZombieGeneratorV2>("ZombieGenerator", sfsm.transform);
		generator.transform.position = new Vector3(0f, 0f, 15f);
		generator.num = 2;
		generator.zombieList = new[] { Const.ZombieType.Normal };
		state.eventList.Add(generator.gameObject);
		sfsm.states.Add(state);
	}
}
