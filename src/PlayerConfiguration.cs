/*
 * The player's saved state in the zombie mode: money, equipment slots, mission progress, tutorial
 * state, statistics, settings and the day stamps of the daily checks. GameZomSetting reads it
 * from PlayerPrefs or the "player" resource and writes it back on save.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class PlayerConfiguration
{
	// Experience needed to go from level n to level n + 1 is n times this.
	public const int EXP_PER_LEVEL = 100;

	[Serializable]
	public class EquipSlot
	{
		public string itemId = string.Empty;
		// 0 locked, 1 unlocked.
		public int unlockState;
		// The cost of unlocking the slot.
		public Resource resource;
	}

	[Serializable]
	public class MissionInfo
	{
		public int index;
		public float x;
		public float y;
	}

	public Resource resource;
	public int gold;
	public int cash;
	public int oil;
	public int experience;

	public int tutorialsState;
	public bool[] missionPrecess;
	public int additionCompleteMissionCount;
	public MissionInfo[] missionInfoList = new MissionInfo[0];
	public string[] newWeapons = new string[0];

	public EquipSlot leftWeapon = new EquipSlot();
	public EquipSlot rightWeapon = new EquipSlot();
	public EquipSlot grenade = new EquipSlot();
	public EquipSlot bulletProof = new EquipSlot();
	public EquipSlot glove = new EquipSlot();
	public EquipSlot goldenClip = new EquipSlot();
	public EquipSlot goldenBullet = new EquipSlot();
	public EquipSlot[] itemSlots = new EquipSlot[0];

	public bool isSoundOn = true;
	public bool isMusicOn = true;
	public bool isLeftHandAim;
	public float sensitivity = 0.5f;
	public bool isRMBPlayer;
	public bool hasRated;
	public int rateShowIndex;

	public int maxEndlessSniperWave;
	public int endlessSniperWeaponIndex;
	public bool isNotNewToScopeMode;
	public bool shouldShowSwitchBtnHelper;
	public int luckOfAmmoNotifyShowedTimes;

	public int killZombieCount;
	public int shootHeadCount;
	public int deaths;

	public string lastUpdateSpinTime = "0";
	public int freeShuffleCount;
	public int freeSpinCount;
	public string[] spinnerItemList;

	public string specialOffStartTime = "0";
	public int specialOffDurationMin;
	public int specialOffIndex;
	public string lastSpecialOffBuyTime = "0";

	public int vungleTimes;
	public string lastVungleTime = "0";

	/// <summary>
	/// Missions completed at least once plus the repeated completions.
	/// </summary>
	[XmlIgnore]
	public int completeMissionsCount
	{
		get
		{
			int count = additionCompleteMissionCount;
			if (missionPrecess != null)
			{
				foreach (bool done in missionPrecess)
				{
					if (done)
					{
						count++;
					}
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Level 1 at 0 experience; level n needs EXP_PER_LEVEL * n more to reach n + 1.
	/// </summary>
	public int GetLevel()
	{
		int level = 1;
		int rest = experience;
		while (rest >= EXP_PER_LEVEL * level)
		{
			rest -= EXP_PER_LEVEL * level;
			level++;
		}
		return level;
	}

	/// <summary>
	/// The part of the current level already earned, from 0 to below 1.
	/// </summary>
	public float GetLevelRate()
	{
		int level = GetLevel();
		int rest = experience;
		for (int i = 1; i < level; i++)
		{
			rest -= EXP_PER_LEVEL * i;
		}
		return (float)rest / (EXP_PER_LEVEL * level);
	}
}
