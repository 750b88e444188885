using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ZombieTests : GameTest
{
	// A fresh read of the zombie mode's configuration from what PlayerPrefs holds now (the setting is a static singleton).
	static GameZomSetting read_setting()
	{
		GameZomSetting.GetInstance().refreshGameSetting();
		return GameZomSetting.GetInstance();
	}

	static GameZomSetting fresh_setting()
	{
		GameZomSetting.GetInstance();
		PlayerPrefs.DeleteAll();
		return read_setting();
	}

	[Fact]
	public void configuration_reads_the_shipped_data_then_prefs_and_save_keeps_progress()
	{
		// Nothing saved: the player and pack come from the shipped data files, and the rest is joined.
		GameZomSetting s = fresh_setting();
		Assert.Equal(new Resource(45, 100), s.playerConfiguration.resource);
		Assert.Equal("20001", s.mainWeapon.id);
		Assert.Equal(3, s.getPackItemNum("30001"));
		Assert.Equal(150, s.weaponWithName("MP5").restAmmo);
		Assert.Equal("30001", s.weaponConfiguration.normalGrenade.id);
		Assert.Equal(s.staticMissionContent.missions.Length, s.playerConfiguration.missionPrecess.Length);
		Assert.NotNull(s.wordManager);
		Assert.NotNull(s.dailyTaskController);

		// A saved pack in PlayerPrefs comes first.
		PlayerPrefs.SetString("UserPackKey", "<UserPack><pack><PackItem><id>20002</id><num>1</num><restAmmo>7</restAmmo></PackItem></pack></UserPack>");
		s = read_setting();
		Assert.Single(s.userPack.pack);
		Assert.Equal(7, s.weaponWithName("Sniper").restAmmo);
		Assert.Equal(0, s.getPackItemNum("20001"));

		// Progress saved, then read back from the file by a fresh start.
		s.addCash(250);
		s.playerConfiguration.experience = 340;
		s.rewardItems(s.weaponConfiguration.timeFreeze, 2);
		s.weaponWithName("Sniper").addAmmo();
		s.completeMission(s.staticMissionContent.missions[1]);
		s.save();
		PlayerPrefs.reload();
		s = read_setting();
		Assert.Equal(new Resource(45, 350), s.playerConfiguration.resource);
		Assert.Equal(340, s.playerConfiguration.experience);
		Assert.Equal(2, s.getPackItemNum("30005"));
		Assert.Equal(27, s.weaponWithName("Sniper").restAmmo);
		Assert.True(s.playerConfiguration.missionPrecess[1]);
		Assert.False(s.playerConfiguration.missionPrecess[0]);
		Assert.Equal(1, s.completeMissionThisSession);
	}

	[Fact]
	public void buying_ammo_or_gear_needs_the_price()
	{
		GameZomSetting s = fresh_setting();
		PlayerConfiguration p = s.playerConfiguration;
		WeaponConfiguration.BulletProof light_vest = s.weaponConfiguration.bulletProofs[0], heavy_vest = s.weaponConfiguration.bulletProofs[1];
		UserWeapon mp5 = s.weaponWithName("MP5");
		EquipManagerLogic shop = new GameObject("equip").AddComponent<EquipManagerLogic>();

		// Too little cash or gold: refused, nothing spent, added or worn.
		p.resource = new Resource(5, 50);
		Assert.False(s.buyAmmo(mp5));
		shop.OnBuyCharacter(light_vest);
		shop.OnBuyCharacter(heavy_vest);
		Assert.Equal(new Resource(5, 50), p.resource);
		Assert.Equal(150, mp5.restAmmo);
		Assert.Equal(0, s.getPackItemNum(light_vest.id) + s.getPackItemNum(heavy_vest.id));
		Assert.Equal("", p.bulletProof.itemId);

		// Enough: the price is spent, the rounds or the gear added, and gear put on when its slot is empty.
		p.resource = new Resource(5, 700);
		Assert.True(s.buyAmmo(mp5));
		Assert.Equal(270, mp5.restAmmo);
		shop.OnBuyCharacter(light_vest);
		Assert.Equal(1, s.getPackItemNum(light_vest.id));
		Assert.Equal(light_vest.id, p.bulletProof.itemId);
		Assert.Equal(new Resource(5, 100), p.resource);

		// The saw's purchase fills the oil instead of rounds.
		Assert.True(s.buyAmmo(s.weaponWithName("electricSaw")));
		Assert.Equal(100, p.oil);
		Assert.Equal(new Resource(5, 0), p.resource);
	}

	[Fact]
	public void equipping_swaps_what_a_slot_holds()
	{
		GameZomSetting s = fresh_setting();
		PlayerConfiguration p = s.playerConfiguration;
		WeaponConfiguration.BulletProof light_vest = s.weaponConfiguration.bulletProofs[0], heavy_vest = s.weaponConfiguration.bulletProofs[1];
		EquipManagerLogic shop = new GameObject("equip").AddComponent<EquipManagerLogic>();

		// A second vest bought leaves the worn one on; equipping it swaps them.
		p.resource = new Resource(20, 500);
		shop.OnBuyCharacter(light_vest);
		shop.OnBuyCharacter(heavy_vest);
		Assert.Equal(1, s.getPackItemNum(heavy_vest.id));
		Assert.Equal(light_vest.id, p.bulletProof.itemId);
		shop.OnEquipCharacter(heavy_vest);
		Assert.Equal(heavy_vest.id, p.bulletProof.itemId);

		// A weapon put in the hand that the other weapon holds changes places with it.
		UserWeapon mp5 = s.weaponWithName("MP5"), sniper = s.weaponWithName("Sniper");
		s.secondWeapon = sniper;
		s.mainWeapon = sniper;
		Assert.Same(mp5, s.secondWeapon);
		Assert.Equal("20002", p.leftWeapon.itemId);
		Assert.Equal("20001", p.rightWeapon.itemId);

		// The slots are kept by the save.
		PlayerPrefs.reload();
		s = read_setting();
		Assert.Equal(heavy_vest.id, s.playerConfiguration.bulletProof.itemId);
		Assert.Equal("20002", s.mainWeapon.id);
		Assert.Equal("20001", s.secondWeapon.id);
	}

	[Fact]
	public void endless_score_keeps_the_best_wave_and_pays_by_wave()
	{
		GameZomSetting s = fresh_setting();
		PlayerConfiguration p = s.playerConfiguration;
		p.maxEndlessSniperWave = 12;
		p.experience = 90;
		show_score(new MissionReward { wave = 15, exp = 520, endlessResource = EndlessSniperSFSM.GetResourceWithWave(15) });
		Assert.Equal(15, p.maxEndlessSniperWave);
		Assert.Equal(new Resource(45, 100 + 58 * 5), p.resource);
		Assert.Equal(610, p.experience);
		// Rising from level 1 to 4 flags the weapons unlocked on the way that the player lacks, and hands the first on.
		Assert.Equal(new[] { "20012" }, p.newWeapons);
		Assert.Equal("20012", ((UserWeapon)LevelController.GetInstance().transmitObject).id);

		// A lower wave leaves the best one.
		show_score(new MissionReward { wave = 3, endlessResource = EndlessSniperSFSM.GetResourceWithWave(3) });
		Assert.Equal(15, p.maxEndlessSniperWave);
		Assert.Equal(new Resource(45, 390 + 5 * 5), p.resource);
	}

	[Fact]
	public void endless_waves_grow_in_zombies_and_their_strength()
	{
		GameZomSetting s = fresh_setting();
		Random.InitState(8); // the zombie kinds are drawn at random
		// The zombie prefabs carry their animation and renderers, as the assets do.
		foreach (string name in new[] { Const.NORMAL, Const.FEMALE, Const.RUN, Const.DOG, Const.FLY, Const.REMOTE, Const.BOSS })
		{
			FSMZombieAI prefab = Resources.Load<GameObject>("Zombies/" + name).GetComponent<FSMZombieAI>();
			prefab.zombieObject.AddComponent<Animation>();
			prefab.mRenderers = new Renderer[0];
		}
		// The controller and its UI only relay here: their own Start (weapons, camera, music) stays out.
		EndlessSniperController ctl = new GameObject("EndlessSniperController").AddComponent<EndlessSniperController>();
		ctl.enabled = false;
		ctl.endlessSniperUIManager = new GameObject("ui").AddComponent<EndlessSniperUIManager>();
		ctl.endlessSniperUIManager.enabled = false;
		EndlessSniperSFSM sfsm = new GameObject("EndlessSniperSFSM").AddComponent<EndlessSniperSFSM>();
		ctl.endlessSniperSFSM = sfsm;
		sfsm.state = new EndlessSniperSFSM.State();
		GameObject[] generators = { new GameObject("generator0"), new GameObject("generator1") };
		foreach (GameObject g in generators)
		{
			g.AddComponent<EndlessSniperZombieGenerator>();
			sfsm.state.eventList.Add(g);
		}

		// Waves 1 to 4 want 1, 2, 2 and 3 generators (there are 2), one zombie each, stronger each wave.
		int[] zombies = { 1, 2, 2, 2 };
		float[] hp_rate = { 3.03333f, 3.12440f, 3.26879f, 3.46429f }, attack_rate = { 0.52f, 0.54f, 0.56f, 0.58f };
		for (int wave = 0; wave < 4; wave++)
		{
			Engine.run(3);
			List<FSMZombieAI> live = new List<FSMZombieAI>();
			foreach (GameObject g in generators)
				live.AddRange(System.Array.FindAll(g.GetComponentsInChildren<FSMZombieAI>(), z => z.isLive));
			Assert.Equal(zombies[wave], live.Count);
			foreach (FSMZombieAI z in live)
			{
				FSMZombieAI prefab = Resources.Load<GameObject>("Zombies/" + z.name).GetComponent<FSMZombieAI>();
				Assert.Equal(prefab.hp * hp_rate[wave], z.hp, 0.001 * prefab.hp);
				Assert.Equal(prefab.attackPoint * attack_rate[wave], z.attackPoint, 0.001);
				if (wave < 3) z.SendMessage("OnBodyAttacked", 1e6f);
			}
			Engine.run(400); // the wave ends once its generators are through (about 10 s) and their zombies dead
		}

		// Losing ends the run with the kills and the wave's pay for the score screen.
		sfsm.OnMissionFailed();
		MissionReward reward = (MissionReward)LevelController.GetInstance().transmitObject;
		Assert.Equal(4, reward.wave);
		Assert.Equal(5, reward.kills);
		Assert.Equal(new Resource(0, 40), reward.endlessResource);
		Assert.Equal(5, s.playerConfiguration.killZombieCount);
	}

	public override void Dispose()
	{
		// The configuration and the level hand-over are static: the next test finds a fresh start.
		LevelController.GetInstance().transmitObject = null;
		PlayerPrefs.DeleteAll();
		GameZomSetting.GetInstance().refreshGameSetting();
		base.Dispose();
	}

	static void show_score(MissionReward reward)
	{
		LevelController.GetInstance().transmitObject = reward;
		Engine.build(() => new GameObject("score").AddComponent<EndlessScoreViewController>());
		Engine.run(1);
	}
}
