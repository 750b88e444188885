using System.Linq;
using UnityEngine;
using Xunit;

// The zombie mode's jobs, from the lobby the start opens, through the scenes it builds.
public class ZombieJobTests : GameTest
{
	const string LOBBY = "UI Root/Camera/PanelLogic/";

	static GameZomSetting fresh_setting()
	{
		GameZomSetting.GetInstance();
		PlayerPrefs.DeleteAll();
		GameZomSetting.GetInstance().refreshGameSetting();
		return GameZomSetting.GetInstance();
	}

	static void open(string scene)
	{
		Scenes.register();
		Engine.load_scene(scene);
		Engine.run(2);
	}

	static void tap(string path)
	{
		Assert.True(Device.click(path), path);
	}

	public override void Dispose()
	{
		GameZomSetting.firstLoadTime = 0f;
		// A new process starts with a new scene stack.
		typeof(LevelController).GetField("levelController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		PlayerPrefs.DeleteAll();
		GameZomSetting.GetInstance().refreshGameSetting();
		base.Dispose();
	}

	[Fact]
	public void lobby_lays_out_the_missions_from_the_configuration_and_starts_the_one_tapped()
	{
		GameZomSetting s = fresh_setting();
		// A new player is past the tutorial (its steps are not in the source): the map holds the first story mission and
		// the daily tasks; the mission's info popup starts it through the loading scene.
		open("GamePanel");
		Assert.Equal(new[] { 2 }, Object.FindObjectsOfType<MapButton>().Select(b => b.missionIndex));
		Assert.NotNull(GameObject.Find(LOBBY + "DailyTask"));
		tap(LOBBY + "MapButtons/MapButton(Clone)");
		Assert.Same(s.staticMissionContent.missions[2], Object.FindObjectOfType<MissionInfoController>().mission);
		tap(LOBBY + "MissionInfo/MissionInfoController_C/OnStart");
		Engine.run(1);
		Assert.Equal("loading", Engine.LoadedScene);
		Engine.run(2);
		Assert.Equal("street", Engine.LoadedScene);

		// With four missions done, the map shows the next three not done.
		for (int i = 2; i < 6; i++) s.playerConfiguration.missionPrecess[i] = true;
		open("GamePanel");
		Assert.Equal(new[] { 6, 7, 8 }, Object.FindObjectsOfType<MapButton>().Select(b => b.missionIndex).OrderBy(i => i));
	}

	[Fact]
	public void lobby_scenes_load_and_come_back_and_the_equip_scene_buys_and_equips_by_taps()
	{
		GameZomSetting s = fresh_setting();
		PlayerConfiguration p = s.playerConfiguration;
		open("GamePanel");
		// The scenes whose code the source doesn't hold load blank; the back key returns to the lobby.
		foreach ((string button, string scene) in new[] { ("Shop", "shop"), ("Weapon", "weapon"), ("Spinner", "Spinner"), ("Bank", "shop"), ("Equip", "Equip") })
		{
			tap(LOBBY + button);
			Engine.run(2);
			Assert.Equal(scene, Engine.LoadedScene);
			if (scene == "Equip") break;
			Device.key("Escape");
			Assert.Equal("GamePanel", Engine.LoadedScene);
		}

		// A vest is bought with gold and put on; one that costs more cash than the player has is refused; once paid for,
		// the new one is put on by a second tap.
		const string EQUIP = "UI Root/Camera/EquipManagerLogic/";
		tap(EQUIP + "heavyVest");
		Assert.Equal(("40002", new Resource(35, 100)), (p.bulletProof.itemId, p.resource));
		tap(EQUIP + "lightVest");
		Assert.Equal((new Resource(35, 100), null), (p.resource, s.GetPackItem("40001")));
		p.resource = new Resource(35, 500);
		tap(EQUIP + "lightVest");
		Assert.Equal("40002", p.bulletProof.itemId);
		tap(EQUIP + "lightVest");
		Assert.Equal(("40001", new Resource(35, 0)), (p.bulletProof.itemId, p.resource));
		Device.key("Escape");
		Assert.Equal("GamePanel", Engine.LoadedScene);

		// A held back key goes back once: the lobby is not loaded again while it is held.
		tap(LOBBY + "Shop");
		Engine.run(2);
		Input.hold_key(KeyCode.Escape, true);
		Engine.run(2);
		GameEntry lobby = Object.FindObjectOfType<GameEntry>();
		Engine.run(10);
		Input.hold_key(KeyCode.Escape, false);
		Engine.run(2);
		Assert.Equal("GamePanel", Engine.LoadedScene);
		Assert.Same(lobby, Object.FindObjectOfType<GameEntry>());
	}

	[Fact]
	public void daily_task_done_is_collected_once_by_its_row()
	{
		GameZomSetting s = fresh_setting();
		for (int i = 0; i < 3; i++) s.dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPLETEMISSION);
		open("GamePanel");
		tap(LOBBY + "DailyTask");
		const string POPUP = LOBBY + "Popups/DailyTaskViewController(Clone)/";
		Assert.Equal("COMPLETEMISSION 3/3", GameObject.Find(POPUP + "Task0/Label").GetComponent<UILabel>().text);
		// The done task pays once; one not done pays nothing.
		tap(POPUP + "Task0/Collect");
		tap(POPUP + "Task0/Collect");
		tap(POPUP + "Task1/Collect");
		Assert.Equal(new Resource(45, 400), s.playerConfiguration.resource);
	}

	[Fact]
	public void endless_run_from_the_weapon_choice_to_the_score_and_back()
	{
		GameZomSetting s = fresh_setting();
		PlayerConfiguration p = s.playerConfiguration;
		WeaponConfiguration w = s.weaponConfiguration;
		p.experience = 610;
		// A grenade equipped; a head largen and a time freeze in the first two item slots.
		s.equipGrenade(w.normalGrenade);
		s.rewardItems(w.headLargen, 1);
		s.rewardItems(w.timeFreeze, 1);
		s.equipItem(w.headLargen, 0);
		p.itemSlots[1].unlockState = 1;
		s.equipItem(w.timeFreeze, 1);
		open("GamePanel");
		tap(LOBBY + "EndlessSniper");
		const string POPUP = LOBBY + "MissionInfo/EndlessSniperMissionViewController(Clone)/";
		// A weapon the player doesn't own can't be chosen, and without a choice the run doesn't start.
		tap(POPUP + "OnSelectSVD");
		tap(POPUP + "OnStart");
		Engine.run(3);
		Assert.Equal(0, p.endlessSniperWeaponIndex);
		Assert.Equal("GamePanel", Engine.LoadedScene);
		tap(POPUP + "OnSelectSniper");
		tap(POPUP + "OnStart");
		Engine.run(3);
		Assert.Equal("endless_sniper", Engine.LoadedScene);

		// The first wave sends its zombie; aimed, fired and hit, it dies.
		Engine.run(150);
		EndlessSniperController player = Object.FindObjectOfType<EndlessSniperController>();
		FSMZombieAI zombie = live().Single();
		const string UI = "UI Root/Camera/EndlessSniperUIManager/";
		tap(UI + "OnAim");
		int clip = player.currentEndlessSniperWeaponBehavior.bulletsLeft;
		tap(UI + "OnStartFire");
		Engine.run(30);
		Assert.Equal(clip - 1, player.currentEndlessSniperWeaponBehavior.bulletsLeft);
		zombie.SendMessage("OnBodyAttacked", 1e6f);
		Engine.run(30);
		Assert.False(zombie.isLive);

		// Reloading fills the clip from the reserve; rounds are bought with cash, not when it is short.
		EndlessSniperWeaponBehavior sniper = player.currentEndlessSniperWeaponBehavior;
		tap(UI + "OnReload");
		Engine.run(90);
		Assert.Equal((sniper.bulletsPerClip, 34), (sniper.bulletsLeft, sniper.ammo));
		p.resource = new Resource(0, 5);
		tap(UI + "OnBuyAmmo");
		Assert.Equal(34, sniper.ammo);
		p.resource = new Resource(0, 500);
		tap(UI + "OnBuyAmmo");
		Assert.Equal((54, 400), (sniper.ammo, p.resource.cash));
		// The zoom slider, dragged to its end, widens the scope's view to the rifle's widest.
		GameObject.Find(UI + "Zoom").GetComponent<UISlider>().value = 1f;
		Engine.run(1);
		Assert.Equal(40f, Camera.main.fieldOfView, 3);

		// Waves 2 to 4 come one at a time, each once all the last one's zombies are dead.
		FSMZombieAI[] wave = next_wave();
		Assert.Equal(2, wave.Length);
		// The items are used by a tap on their slots: the zombies' heads grow, the zombies slow down.
		tap(UI + "ItemSlot0");
		Engine.run(30);
		tap(UI + "ItemSlot1");
		Assert.Equal((1.7f, 0.4f), (wave[0].GetComponentInChildren<ZombieHead>().transform.localScale.y, player.zombieMotionSpeed));
		Assert.Equal((0, 0), (s.getPackItemNum(w.headLargen.id), s.getPackItemNum(w.timeFreeze.id)));
		clear(wave);
		// A grenade thrown by its button bursts where it lands, at a wounded zombie that has walked from its spawn point,
		// and finishes it.
		wave = next_wave();
		Assert.Equal(2, wave.Length);
		Vector3 spawn = wave[0].zombieObject.transform.position;
		Engine.run(240);
		Vector3 walked = wave[0].zombieObject.transform.position;
		Assert.True(Vector3.Distance(spawn, walked) > 5f);
		wave[0].SendMessage("OnBodyAttacked", wave[0].hp - 30f);
		tap(UI + "_throwGrenade");
		Grenade grenade = Object.FindObjectOfType<Grenade>();
		grenade.transform.position = walked;
		grenade.SendMessage("OnCollisionEnter", new Collision());
		Engine.run(40);
		Assert.False(wave[0].isLive);
		Assert.Equal(2, s.getPackItemNum(w.normalGrenade.id));
		clear(wave);
		wave = next_wave();
		Assert.Equal(3, wave.Length);
		clear(wave);

		// Wave 5, the best yet, shows its popup with the game paused; closed, the wave comes.
		Engine.run(400);
		Assert.Equal(0f, Time.timeScale);
		tap(UI + "bestWaveParent/bestWave_C/OnClose");
		Assert.Equal(3, next_wave().Length);
		// The back key pauses under the pause popup; its music switch turns the music off, and continue resumes.
		Device.key("Escape");
		Engine.run(1);
		Assert.Equal(0f, Time.timeScale);
		tap(UI + "PauseUI_C/OnUpdateMusicState");
		Assert.False(p.isMusicOn);
		tap(UI + "PauseUI_C/OnClose");
		Assert.Equal(1f, Time.timeScale);

		// Killed, the player goes to the score screen, and from there back to the lobby.
		player.SendMessage("ApplyDamage", new Damage(1000, null));
		Engine.run(120);
		Assert.Equal("endlessSniperScore", Engine.LoadedScene);
		// The run's kills and death are kept; besides 10 cash a kill (7 since the purchase), the score pays wave 5 (55
		// cash) and the best wave (a gold and 500 cash), and keeps it as the best.
		Assert.Equal((8, 1, 5), (p.killZombieCount, p.deaths, p.maxEndlessSniperWave));
		Assert.Equal(new Resource(1, 400 + 70 + 55 + 500), p.resource);
		Engine.run(100);
		tap("UI Root/Camera/EndlessScoreViewController/Continue");
		Engine.run(3);
		Assert.Equal("GamePanel", Engine.LoadedScene);
	}

	static FSMZombieAI[] live()
	{
		return Object.FindObjectsOfType<FSMZombieAI>().Where(z => z.isLive).ToArray();
	}

	// Kills a wave's zombies one at a time: while one lives (long past its generator's last zombie), no wave comes.
	static void clear(FSMZombieAI[] wave)
	{
		for (int i = 0; i < wave.Length; i++)
		{
			if (wave[i].isLive) wave[i].SendMessage("OnBodyAttacked", 1e6f);
			Engine.run(i < wave.Length - 1 ? 450 : 1);
			Assert.Equal(wave.Skip(i + 1), live());
		}
	}

	// Frames until the next wave's zombies come (its generators send them together), and a second more; no generator
	// whose zombie lives reads done.
	static FSMZombieAI[] next_wave()
	{
		for (int i = 0; i < 900 && live().Length == 0; i++) Engine.run(1);
		Engine.run(30);
		Assert.DoesNotContain(Object.FindObjectsOfType<EndlessSniperZombieGenerator>(), g => g.isDone && g.aliveZombie() > 0);
		return live();
	}

	[Fact]
	public void story_mission_is_won_when_its_zombies_are_down_and_lost_when_the_player_dies()
	{
		GameZomSetting s = fresh_setting();
		PlayerConfiguration p = s.playerConfiguration;
		// The player's equipped weapons, the MP5 left and the sniper right, are the mission's, the MP5 in hand.
		s.secondWeapon = s.weaponWithName("Sniper");
		start_first_mission();
		PlayerWeapons kit = Object.FindObjectOfType<PlayerPropsManager>().playerWeapons;
		Assert.Equal(new[] { "MP5", "Sniper" }, kit.weaponOrder.Select(w => w.name));
		WeaponBehavior mp5 = kit.weaponOrder[0].GetComponent<WeaponBehavior>();
		// A shot takes a round from the clip and from the weapon's rounds; a reload fills the clip; ammo bought with cash
		// reaches the gun.
		const string UI = "UI Root/Camera/SnipUIManager/";
		tap(UI + "OnStartFire");
		tap(UI + "OnStopFire");
		Assert.Equal((29, 149), (mp5.bulletsLeft, s.weaponWithName("MP5").restAmmo));
		tap(UI + "OnReload");
		Engine.run(70);
		Assert.Equal((30, 119), (mp5.bulletsLeft, mp5.ammo));
		tap(UI + "OnBuyAmmo");
		Assert.Equal((239, 0), (mp5.ammo, p.resource.cash));
		// The swap takes the sniper in hand, and back; the grenade button throws the equipped grenade.
		tap(UI + "OnSwipWeapon");
		Assert.Equal("Sniper", s.curWpName);
		tap(UI + "OnSwipWeapon");
		tap(UI + "_throwGrenade");
		Assert.Equal(2, s.getPackItemNum(s.weaponConfiguration.normalGrenade.id));

		// Won with the MP5: the state's zombies are shot down as they come; the mission is done, the MP5's win is counted
		// and the lobby comes back.
		StoryController story = Object.FindObjectOfType<StoryController>();
		for (int i = 0; i < 10 && !story.isOver; i++)
		{
			foreach (FSMZombieAI z in Object.FindObjectsOfType<FSMZombieAI>()) if (z.isLive) z.SendMessage("OnBodyAttacked", 1e6f);
			Engine.run(30);
		}
		Assert.Equal((true, 2, 0, 1), (p.missionPrecess[2], p.killZombieCount, p.deaths, s.completecntbyMpFive));
		Engine.run(120);
		Assert.Equal("GamePanel", Engine.LoadedScene);

		// Lost: the player dies under the zombies' attack; the death is counted and the lobby comes back.
		start_first_mission();
		Object.FindObjectOfType<FPSPlayer>().SendMessage("ApplyDamage", new Damage(1000, null));
		Engine.run(10);
		Assert.True(Object.FindObjectOfType<StoryController>().isOver);
		Assert.Equal((2, 1, 1), (p.killZombieCount, p.deaths, s.failTimes));
		Engine.run(300);
		Assert.Equal("GamePanel", Engine.LoadedScene);
	}

	static void start_first_mission()
	{
		if (Engine.LoadedScene != "GamePanel") open("GamePanel");
		tap(LOBBY + "MapButtons/MapButton(Clone)");
		tap(LOBBY + "MissionInfo/MissionInfoController_C/OnStart");
		Engine.run(60);
		Assert.Equal("street", Engine.LoadedScene);
	}

	[Fact]
	public void lobby_offers_open_and_their_purchases_stay_unpaid_while_the_free_rewards_pay()
	{
		GameZomSetting s = fresh_setting();
		PlayerConfiguration p = s.playerConfiguration;
		// Long after the launch, after a lost mission and a mission won with the MP5: the lobby commends a weapon the
		// player lacks and shows the special offer.
		s.failTimes = 1;
		s.completecntbyMpFive = 1;
		GameZomSetting.firstLoadTime = -400f;
		open("GamePanel");
		Assert.NotNull(GameObject.Find("UI Root/Camera/CommendWeapon"));
		Assert.Equal("P90", s.failOfferGift);
		Resource before = p.resource;

		// Buying goes to the billing, which answers unpaid: the payment hint shows and nothing is granted.
		tap("UI Root/Camera/CommendWeapon/OnBuy");
		tap(LOBBY + "GiftBig");
		tap("UI Root/Camera/BigGift/OnBuy");
		tap(LOBBY + "GiftSpecialOff");
		tap(LOBBY + "Popups/SpecialOffPopupController(Clone)/OnBuy");
		Engine.run(1);
		Assert.Equal(2, GameObject.Find(LOBBY + "Popups").GetComponentsInChildren<Transform>().Count(t => t.name == "panelHint(Clone)"));
		Assert.Equal(before, p.resource);

		// The rate button held for four seconds gives the free gold; let go sooner, nothing.
		Device.hold(LOBBY + "Rate", 2f);
		Engine.run(90);
		Assert.Equal(before, p.resource);
		Device.hold(LOBBY + "Rate", 4.2f);
		Assert.Equal(before + new Resource(5, 100), p.resource);

		// The online reward (its lobby button is kept hidden) pays once its countdown is over, then waits; the lucky
		// money pays what it holds.
		GameEntry entry = Object.FindObjectOfType<GameEntry>();
		entry.OnOnlineRewards();
		tap(LOBBY + "Popups/OnlineRewardsViewController(Clone)/OnCollect");
		tap(LOBBY + "Popups/OnlineRewardsViewController(Clone)/OnCollect");
		entry.ShowLuckOfMoney(new Resource(1, 20));
		tap(LOBBY + "Popups/LuckOfMoneyController(Clone)/OnCollect");
		before += new Resource(6, 220);
		Assert.Equal(before, p.resource);

		// A payment reported paid (only a test makes the billing say so) is granted and shown in the top bar.
		CytarenSdk.Instance.OnPaySuccess("sc_zas_cash_2");
		Assert.Equal(before.cash + 300, p.resource.cash);
		Assert.Equal(p.resource.cash.ToString(), Object.FindObjectOfType<TopBarLogic>().cashLabel.text);
	}

	[Fact]
	public void rewards_and_the_new_weapon_notice_survive_a_restart()
	{
		GameZomSetting s = fresh_setting();
		s.playerConfiguration.experience = 90;
		// An endless run to wave 15 lifts the player from level 1 to 4: the score pays the wave and the level's award
		// (a gold, 100 cash, a grenade), and back in the lobby the first weapon unlocked on the way is announced.
		LevelController.GetInstance().transmitObject = new MissionReward { wave = 15, exp = 520, endlessResource = EndlessSniperSFSM.GetResourceWithWave(15) };
		open("endlessSniperScore");
		Engine.run(100);
		tap("UI Root/Camera/LevelUp/OnClose");
		tap("UI Root/Camera/EndlessScoreViewController/Continue");
		Engine.run(3);
		tap("UI Root/Camera/NewWeaponNotification/OnClose");

		// Quit and started again, the configuration reads it all back.
		Application.Quit();
		PlayerPrefs.reload();
		s.refreshGameSetting();
		PlayerConfiguration p = s.playerConfiguration;
		Assert.Equal((new Resource(46, 490), 610, 15), (p.resource, p.experience, p.maxEndlessSniperWave));
		Assert.Empty(p.newWeapons);
		Assert.Equal(4, s.getPackItemNum(s.weaponConfiguration.normalGrenade.id));
	}
}
