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
	public void buying_ammo_or_items_needs_the_price()
	{
		GameZomSetting s = fresh_setting();
		WeaponConfiguration w = s.weaponConfiguration;
		UserWeapon mp5 = s.weaponWithName("MP5");

		// Too little cash or gold: refused, nothing spent or added.
		s.playerConfiguration.resource = new Resource(0, 50);
		Assert.False(s.buyAmmo(mp5));
		Assert.False(s.buyItems(w.normalGrenade, 1));
		Assert.False(s.buyItems(w.timeFreeze, 1));
		Assert.Equal(new Resource(0, 50), s.playerConfiguration.resource);
		Assert.Equal(150, mp5.restAmmo);
		Assert.Equal(3, s.getPackItemNum("30001"));
		Assert.Equal(0, s.getPackItemNum("30005"));

		// Enough: the price is spent and the rounds or items are added (a new item gets its own entry).
		s.playerConfiguration.resource = new Resource(5, 400);
		Assert.True(s.buyAmmo(mp5));
		Assert.Equal(270, mp5.restAmmo);
		Assert.True(s.buyItems(w.normalGrenade, 2));
		Assert.Equal(5, s.getPackItemNum("30001"));
		Assert.True(s.buyItems(w.timeFreeze, 1));
		Assert.Equal(1, s.getPackItemNum("30005"));
		Assert.Equal(new Resource(4, 100), s.playerConfiguration.resource);

		// The saw's purchase fills the oil instead of rounds.
		Assert.True(s.buyAmmo(s.weaponWithName("electricSaw")));
		Assert.Equal(100, s.playerConfiguration.oil);
		Assert.Equal(new Resource(4, 0), s.playerConfiguration.resource);
	}

	[Fact]
	public void equipping_swaps_weapons_and_moves_items_between_slots()
	{
		GameZomSetting s = fresh_setting();
		PlayerConfiguration p = s.playerConfiguration;
		UserWeapon mp5 = s.weaponWithName("MP5"), sniper = s.weaponWithName("Sniper"), svd = s.weaponWithName("SVD");

		s.secondWeapon = sniper;
		Assert.Equal("20001", p.leftWeapon.itemId);
		Assert.Equal("20002", p.rightWeapon.itemId);
		// The weapon in the other hand changes places with the one there.
		s.mainWeapon = sniper;
		Assert.Same(sniper, s.mainWeapon);
		Assert.Same(mp5, s.secondWeapon);
		Assert.Equal("20002", p.leftWeapon.itemId);
		Assert.Equal("20001", p.rightWeapon.itemId);
		s.secondWeapon = sniper;
		Assert.Equal("20001", p.leftWeapon.itemId);
		Assert.Equal("20002", p.rightWeapon.itemId);
		// Any other weapon just replaces the slot's one.
		s.mainWeapon = svd;
		Assert.Equal("20003", p.leftWeapon.itemId);
		Assert.Equal("20002", p.rightWeapon.itemId);

		// An item is in one slot at a time; the slot's old item leaves the belt; a slot past the end is ignored.
		p.itemSlots[0].itemId = "30001";
		p.itemSlots[1].itemId = "30004";
		s.equipItem(s.weaponConfiguration.healthRecover, 0);
		Assert.Equal(new[] { "30004", "", "" }, System.Array.ConvertAll(p.itemSlots, x => x.itemId));
		s.equipItem(s.weaponConfiguration.normalGrenade, 2);
		s.equipItem(s.weaponConfiguration.normalGrenade, 3);
		Assert.Equal(new[] { "30004", "", "30001" }, System.Array.ConvertAll(p.itemSlots, x => x.itemId));

		// The slots are kept by the save.
		PlayerPrefs.reload();
		s = read_setting();
		Assert.Equal("20003", s.mainWeapon.id);
		Assert.Equal("20002", s.secondWeapon.id);
		Assert.Equal("30001", s.playerConfiguration.itemSlots[2].itemId);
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

	static void show_score(MissionReward reward)
	{
		LevelController.GetInstance().transmitObject = reward;
		Engine.build(() => new GameObject("score").AddComponent<EndlessScoreViewController>());
		Engine.run(1);
	}
}
