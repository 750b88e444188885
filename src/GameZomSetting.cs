/*
 * Holds the game's shared state as one lazily built instance: the player configuration, the user
 * pack, weapon and mission data, and the counters for the current session. The constructor records
 * the first launch time, restores the persisted counters, and chooses either the saved PlayerPrefs
 * strings or the bundled text resources as the source for the pack and the player configuration.
 * Purchase, reward, equip and mission methods change playerConfiguration and userPack in memory
 * and usually call save, which writes them back to PlayerPrefs with the mission counter. checkTime
 * runs the day-boundary checks for the spinner, the special offer, the ad counter and daily tasks.
 * mainWeapon and secondWeapon keep the two equipped weapons distinct by swapping them when needed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameZomSetting  {

	/// <summary>
	/// Records where the bank screen was opened from. Within this class the value is only stored,
	/// in bankSource.
	/// </summary>
	public enum BANK_SOURCE{TOPBAR,MAP,BOTTOMPANEL,LUCKOFMONEY};

	/// <summary>
	/// These are the PlayerPrefs keys for the pack string and the player configuration string. When
	/// a key exists, the constructor prefers it over the bundled resource.
	/// </summary>
	const string UserPackKey = "UserPackKey";
	const string PlayerConfigurationKey = "PlayerConfigurationKey";
    /// <summary>
    /// This is the number of completed missions required before checkSpecialOffTime starts opening
    /// special-offer windows.
    /// </summary>
    public const int specialOffShowedAfterMissionCount = 10;

	const int INIT_GOLD = 180;
	
	/// <summary>
	/// These are the names of TextAsset resources passed to Resources.Load. RES_TEXT_PLAYER and
	/// RES_TEXT_PACK are the fallbacks used when nothing is saved.
	/// </summary>
	public static string RES_TEXT_PLAYER = "player";
	public static string RES_TEXT_WEAPON = "weapon";
	public static string RES_TEXT_PACK = "pack";
	public static string RES_TEXT_TIPS = "tips";
	public static string RES_TEXT_PACK15 = "pack15";
	public static string RES_TEXT_PACK28 = "pack28";
	public static string RES_TEXT_LVUPREWARD = "levelupAward";
	public static string RES_TEXT_ZOMBIE_MISSION = "snip_zombie_mission";
    public static string RES_TEXT_ZOMBIE_WEAPON = "snip_zombie_weapon";

	public const int RATIO_OFFER_INIT = 30;
	public const int LEVEL_HARD_BASIC = 3;

    public static string RES_TEXT_WORD_CN = "word_cn";
    private bool isFirst = true;

    // Mission position on map
    public List<Vector2> list_missionPos = new List<Vector2>();

    public long specialOffDuration;
    public BANK_SOURCE bankSource;
    public bool isInstallFreedom;    
	
	public WeaponConfiguration weaponConfiguration;
	public PlayerConfiguration playerConfiguration;
	public UserPack userPack;
	public StaticMissionContent staticMissionContent;
	public UserWeapon[] weapons;
	public WordManager wordManager;
	public DailyTaskController dailyTaskController;

	public string[] tips;
	
    /// <summary>
    /// The constructor sets this to true on every launch.
    /// </summary>
    public bool notShowAdThisSession = false;
    public int completeMissionThisSession = 0;
    public string curWpName = string.Empty;         //used for count MP5 usage time
    /// <summary>
    /// Persisted under TAG_FAIL_OFFER_GIFT and read back by the constructor. It is empty when the
    /// key was never set.
    /// </summary>
    public string failOfferGift = string.Empty;
    public bool notShowFirstPurchaseBonusThisSession = false;
    public bool hasShowedRateThisSession = false;
	public int failTimes;
	/// <summary>
	/// Holds the local-time ticks of the first launch, in 100 ns units, stored as a string in
	/// PlayerPrefs. canShowVungle measures the one-day delay from this value.
	/// </summary>
	public long firstOpenDate;
	public bool needPopupSpecialOff = false;
	public int vungleShowedState;
	/// <summary>
	/// Set by completeMission to the array position of the matched mission. The constructor resets
	/// it to 0.
	/// </summary>
	public int curMissionIndex;
	/// <summary>
	/// Counts completions made while curWpName is "MP5". It is not persisted, so it restarts at 0
	/// with each new instance.
	/// </summary>
	public int completecntbyMpFive;
	public bool isLevelHardOfferWeapon;
	
#region TAG

    /// <summary>
    /// This is the PlayerPrefs key that save writes completeMissionThisSession to. Because the
    /// constructor reads the value back, the count carries over between launches despite the
    /// field's name.
    /// </summary>
    public const string TAG_MISSION_COMPLETE_CNT = "TAG_MISSION_COMPLETE_CNT";
    public const string TAG_FAIL_OFFER_GIFT = "fail_offer_gift_name";
#endregion


	private static GameZomSetting mGameSetting = null;
	
	
	/// <summary>
	/// The first call runs the constructor, which reads PlayerPrefs and Resources.
	/// refreshGameSetting later replaces the instance, so any references kept from before still
	/// point to the old state.
	/// </summary>
	public static GameZomSetting GetInstance()
	{
		if(mGameSetting == null)
		{
			mGameSetting = new GameZomSetting();
		}
		return mGameSetting;
	}

    /// <summary>
    /// The constructor records the first launch, resets the session flags, and then picks the
    /// source strings for the pack and the player configuration.
    /// </summary>
    private GameZomSetting()
    {
        string datastring;
        string playerConfigurationStr;

        //read firstOpenDate

        string firstDateStr = PlayerPrefs.GetString("firstOpenDate");
        bool needWriteFirstOpenDate = true;

        InitMissionPos();

        // A stored date that is empty or fails to parse is treated as missing. For example, "abc"
        // makes Int64.Parse throw, the catch sets needWriteFirstOpenDate, and the current time is
        // written instead.
        if (firstDateStr != null && firstDateStr.Length > 0)
        {
            needWriteFirstOpenDate = false;
            try
            {
                firstOpenDate = Int64.Parse(firstDateStr);
            }
            catch (Exception)
            {
                needWriteFirstOpenDate = true;
            }
        }

        if (needWriteFirstOpenDate)
        {
            // DateTime.Now is already local, so ToLocalTime returns the same value. Ticks counts
            // 100 ns intervals since the start of year 1.
            firstOpenDate = DateTime.Now.ToLocalTime().Ticks;
            PlayerPrefs.SetString("firstOpenDate", firstOpenDate.ToString());
        }
        Debug.Log("firstOpenDate:"+firstOpenDate);

        ThirdPartUtil.CountlyEvent("GAME_LANCH");

        isInstallFreedom = false;
        hasShowedRateThisSession = false;
        vungleShowedState = 0;
        // The counter is restored from PlayerPrefs, so completeMissionThisSession continues from
        // the last saved value instead of starting at zero.
        completeMissionThisSession = PlayerPrefs.GetInt(TAG_MISSION_COMPLETE_CNT, 0);
        failOfferGift = PlayerPrefs.GetString(TAG_FAIL_OFFER_GIFT, string.Empty);

        curMissionIndex = 0;
        completecntbyMpFive = 0;
        // This flag, and notShowFirstPurchaseBonusThisSession below, start as true on every
        // launch.
        notShowAdThisSession = true;
        isLevelHardOfferWeapon = false;

        notShowFirstPurchaseBonusThisSession = true;

        // A saved pack string takes priority. Otherwise the text of the bundled "pack" resource is
        // used.
        if (PlayerPrefs.HasKey(UserPackKey))
        {
            datastring = PlayerPrefs.GetString(UserPackKey);
            Debug.Log("Read UserPackString from PlayerPrefs:" + datastring);
        }
        else
        {
            TextAsset userPackDatastring = Resources.Load(RES_TEXT_PACK, typeof(TextAsset)) as TextAsset;
            if (userPackDatastring == null)
            {
                Debug.LogError("pack not exists");
            }
            datastring = userPackDatastring.text;
            Debug.Log("Read userPackString from file:" + datastring);
        }
        userPack = XmlConfiguration.Read<UserPack>(datastring);
        Debug.Log("userPack:" + userPack.pack.Length);

        if (PlayerPrefs.HasKey(PlayerConfigurationKey))
        {
            playerConfigurationStr = PlayerPrefs.GetString(PlayerConfigurationKey);
            Debug.Log("Read PlayerConfigurationKey from PlayerPrefs:" + playerConfigurationStr);
        }
        else
        {
            // Unlike the pack branch, this one writes the bundled default back to PlayerPrefs, so
            // the next launch takes the saved-key path.
            TextAsset playerConfigurationDataString = Resources.Load(RES_TEXT_PLAYER, typeof(TextAsset)) as TextAsset;
            if (playerConfigurationDataString == null)
            {
                Debug.LogError("player configuration not exists");
            }
            playerConfigurationStr = playerConfigurationDataString.text;
            Debug.Log("Read playerConfigurationString from file:" + playerConfigurationStr);
	        PlayerPrefs.SetString(PlayerConfigurationKey, playerConfigurationStr);
        }
        playerConfiguration = XmlConfiguration.Read<PlayerConfiguration>(playerConfigurationStr);
        weaponConfiguration = XmlConfiguration.ReadResource<WeaponConfiguration>(RES_TEXT_WEAPON);
        staticMissionContent = XmlConfiguration.ReadResource<StaticMissionContent>(RES_TEXT_ZOMBIE_MISSION);
        weapons = XmlConfiguration.ReadResource<UserWeapon[]>(RES_TEXT_ZOMBIE_WEAPON);
        wordManager = new WordManager(RES_TEXT_WORD_CN);
        dailyTaskController = DailyTaskController.load();
        if (playerConfiguration.missionPrecess == null)
            playerConfiguration.missionPrecess = new bool[staticMissionContent.missions.Length];
        _mainWeapon = weaponWithId(playerConfiguration.leftWeapon.itemId);
        _secondWeapon = weaponWithId(playerConfiguration.rightWeapon.itemId);
    }

    /// <summary>
    /// Clears the list before filling it, so repeated calls do not add duplicates. It adds six
    /// fixed map coordinates in list order.
    /// </summary>
    void InitMissionPos()
    {
        Vector2 missionPos = Vector2.zero;
        list_missionPos.Clear();

        missionPos.x = 95;
        missionPos.y = 106;
        list_missionPos.Add(missionPos);

        missionPos.x = 26;
        missionPos.y = -14;
        list_missionPos.Add(missionPos);

        missionPos.x = 115;
        missionPos.y = -60;
        list_missionPos.Add(missionPos);

        missionPos.x = 194;
        missionPos.y = -23;
        list_missionPos.Add(missionPos);

        missionPos.x = 278;
        missionPos.y = 98;
        list_missionPos.Add(missionPos);

        missionPos.x = 312;
        missionPos.y = -29;
        list_missionPos.Add(missionPos);
    }

	/// <summary>
	/// Adds the amount to the cash part of the resource; Resource takes gold first and cash second.
	/// Unlike addGold, this method does not call save.
	/// </summary>
	public void addCash(int cash)
	{
		playerConfiguration.resource += new Resource(0, cash);
	}

    /// <summary>
    /// Grants three of each of the seven consumables, one of the first glove, and 40 gold. Each
    /// rewardItems call and addGold saves on its own. purchaseResource and purchaseOther call this
    /// only while isRMBPlayer is still false.
    /// </summary>
    public void addFirstPurchaseBonus()
    {
        rewardItems(GetInstance().weaponConfiguration.normalGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.highGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.burnGrenade, 3);
        rewardItems(GetInstance().weaponConfiguration.healthRecover, 3);
        rewardItems(GetInstance().weaponConfiguration.timeFreeze, 3);
        rewardItems(GetInstance().weaponConfiguration.headLargen, 3);
        rewardItems(GetInstance().weaponConfiguration.zombieAttractTarget, 3);
        rewardItems(GetInstance().weaponConfiguration.gloves[0], 1);
        addGold(40);
    }

	public void addGold(int gold)
	{
		playerConfiguration.resource += new Resource(gold, 0);
        save();
	}
	
	/// <summary>
	/// Copies the pack into an ArrayList, appends the item and rebuilds the array, so every add
	/// costs O(n). It does not check for duplicate ids; buyItems and rewardItems call GetPackItem
	/// first to reuse an existing entry.
	/// </summary>
	public void addPackItem(UserPack.PackItem item)
	{
		ArrayList packList = new ArrayList(userPack.pack);
		packList.Add(item);
		userPack.pack = (UserPack.PackItem[])packList.ToArray(typeof(UserPack.PackItem));
        Debug.Log("addPackItem:" + userPack.pack.Length + " item:" + item.id);
        save();
	}
	
	public void addResource(Resource r)
	{
		playerConfiguration.resource += r;
		save();
	}
	
	/// <summary>
	/// Performs a linear search and returns the first armour whose id matches, or null if none
	/// does.
	/// </summary>
	public WeaponConfiguration.BulletProof bulletProofWithId(string id)
	{
		foreach(WeaponConfiguration.BulletProof item in weaponConfiguration.bulletProofs)
		{
			if(item.id == id)
			{
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns false on a null weapon or when the player cannot pay the ammo cost. For the weapon
	/// named "electricSaw", the purchase adds buyAmmoCount to the oil counter instead of calling
	/// addAmmo.
	/// </summary>
	public bool buyAmmo(UserWeapon weapon)
	{
		if(weapon == null)
			return false;
		
		Resource cost = weapon.buyAmmoResource();
		Debug.Log("buyAmmo:" + cost.cash + " " + playerConfiguration.resource.cash);
		if(Resource.IsLess(playerConfiguration.resource, cost))
		{
			return false;
		}
		playerConfiguration.resource -= cost;
		if (weapon.name != "electricSaw")
			weapon.addAmmo();
		else
			playerConfiguration.oil += weapon.buyAmmoCount;
		GetInstance().save();
		return true;
	}
	
	/// <summary>
	/// The first check looks only at gold if the item has a gold price, otherwise only at cash. The
	/// full Resource.IsLess check must also pass before anything is deducted. Each success appends
	/// a new pack entry with count 1, even if an entry with that id already exists.
	/// </summary>
	public bool buyCharacter(WeaponConfiguration.ShopItem item)
	{
		if( item.resource.gold > 0 )
		{
			if( playerConfiguration.resource.gold < item.resource.gold )
			{
				return false;
			}
		}
		else if( item.resource.cash > 0 )
		{
			if( playerConfiguration.resource.cash < item.resource.cash )
			{
				return false;
			}
		}
        if (!Resource.IsLess(playerConfiguration.resource, item.resource))
        {
            playerConfiguration.resource -= item.resource;
            addPackItem(new UserPack.PackItem(item.id, 1, 0));

            ThirdPartUtil.CountlyEvent("BUY_ITEM", item.name, playerConfiguration.completeMissionsCount.ToString());
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// If no entry exists, a new one starting at count 0 is created and added to the pack. The
	/// count is then raised by num; because PackItem is a reference type, the stored entry sees the
	/// change.
	/// </summary>
	public bool buyItems(WeaponConfiguration.ShopItem item, int num)
	{
		if( item.resource.gold > 0 )
		{
			if( playerConfiguration.resource.gold < item.resource.gold * num )
			{
				return false;
			}
		}
		else if( item.resource.cash > 0 )
		{
			if( playerConfiguration.resource.cash < item.resource.cash * num )
			{
				return false;
			}
		}
		// Deducts num times the unit price in one subtraction.
		playerConfiguration.resource -= item.resource * num;
		UserPack.PackItem uitem = GetPackItem(item.id);
		if(uitem == null)
		{
			uitem = new UserPack.PackItem();
			uitem.id = item.id;
			addPackItem(uitem);
		}
		uitem.num += num;
        ThirdPartUtil.CountlyEvent("BUY_ITEM", item.name, playerConfiguration.completeMissionsCount.ToString());
        save();

        return true;
	}

    /// <summary>
    /// Ads are allowed only while vungleTimes is at most 5, the player has never paid, and more
    /// than 86400 seconds have passed since first launch. Dividing ticks by 10,000,000 gives whole
    /// seconds. For example, a first launch 90,000 s ago gives 90,000 &gt; 86,400, so the result is
    /// true.
    /// </summary>
    public bool canShowVungle()
    {
        bool result;
        if (playerConfiguration.vungleTimes <= 5 && playerConfiguration.isRMBPlayer == false)
        {
            DateTime now = DateTime.Now;
            result = (now.ToLocalTime().Ticks/10000000)-(firstOpenDate/10000000) > 86400;
        }
        else
        {
            result = false;
        }
        Debug.Log("canShowVungle:"+result);
        return result;
    }

	
	/// <summary>
	/// Collects weapons whose unlockLevel is in (oldLevel, newLevel], that are not already flagged
	/// as new and not owned. Their ids are appended to newWeapons, the state is saved, and the
	/// first one found is returned. For example, with old 3 and new 5, weapons at levels 4 and 5
	/// qualify but level 3 does not.
	/// </summary>
	public UserWeapon checkNewWeapon(int oldLevel, int newLevel)
	{
		if(newLevel <= oldLevel)
			return null;
		List<UserWeapon> nWeapons = new List<UserWeapon>();
		foreach(UserWeapon weapon in weapons)
		{
			if( weapon.unlockLevel > oldLevel && weapon.unlockLevel <= newLevel && !isNewWeapon(weapon) && GetInstance().getPackItemNum(weapon.id) <= 0)
			{
				nWeapons.Add(weapon);
			}
		}
		
		if(nWeapons.Count > 0)
		{
			int len = 0;
			if(playerConfiguration.newWeapons != null)
				len = playerConfiguration.newWeapons.Length;
			// Builds a new array sized to the old entries plus the new ones, since arrays cannot
			// grow. The old entries are copied first, then the new ids are added.
			string[] allWeapons = new string[len + nWeapons.Count];
			int k = 0;
			if(playerConfiguration.newWeapons != null)
			{
				playerConfiguration.newWeapons.CopyTo(allWeapons, 0);
				k = playerConfiguration.newWeapons.Length;
			}
			foreach(UserWeapon weapon in nWeapons)
			{
				allWeapons[k++] = weapon.id;
			}
			playerConfiguration.newWeapons = allWeapons;
			save();
			return nWeapons[0];
		}
		else
			return null;
	}
	
    /// <summary>
    /// Applies only after specialOffShowedAfterMissionCount completed missions. specialOffStartTime
    /// must hold numeric ticks, because Int64.Parse throws otherwise.
    /// </summary>
    public void checkSpecialOffTime()
    {
        if (playerConfiguration.completeMissionsCount >= specialOffShowedAfterMissionCount)
        {
            // Ticks / 10^7 / 60 / 60 / 24 gives a whole day number. Comparing day numbers detects
            // a calendar-day change: 23:59 and 00:01 on the next day differ by one.
            long last = Int64.Parse(playerConfiguration.specialOffStartTime) / 10000000 / 60 / 60 / 24;
            long today = DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
            if ((today > last) || (playerConfiguration.specialOffDurationMin <= 0))
            {
                // The integer overload of Random.Range excludes the maximum, so the window lasts
                // between 60 and 119 minutes. The index resets and the popup flag is raised.
                playerConfiguration.specialOffDurationMin = UnityEngine.Random.Range(60, 120);
                playerConfiguration.specialOffStartTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();
                playerConfiguration.specialOffIndex = 0;
                needPopupSpecialOff = true;
            }
        }
    }

	/// <summary>
	/// On the first check of a new day, it stamps the time, caps freeShuffleCount at 99 and clears
	/// spinnerItemList. It does not call save.
	/// </summary>
	public void checkSpinnerTime()
	{
		long last = Int64.Parse(playerConfiguration.lastUpdateSpinTime) / 10000000 / 60 / 60 / 24;
		long today = DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
		if(today > last)
		{
			Debug.Log("today:" + today);
            playerConfiguration.lastUpdateSpinTime = System.DateTime.Now.ToLocalTime().Ticks.ToString();
			if(playerConfiguration.freeShuffleCount > 99)
				playerConfiguration.freeShuffleCount = 99;
			playerConfiguration.spinnerItemList = null;
		}
	}
	
	/// <summary>
	/// Runs the spinner, special-offer, ad-counter and daily-task day checks in that order. None of
	/// the three local checks saves.
	/// </summary>
	public void checkTime()
	{
		checkSpinnerTime();
        checkSpecialOffTime();
        checkVungleTime();
		dailyTaskController.checkTime();
	}

    /// <summary>
    /// When the calendar day advances, resets the daily ad counter to zero. lastVungleTime must
    /// parse as ticks.
    /// </summary>
    public void checkVungleTime()
    {
        long last = Int64.Parse(playerConfiguration.lastVungleTime) / 10000000 / 60 / 60 / 24;
        long today = DateTime.Now.ToLocalTime().Ticks / 10000000 / 60 / 60 / 24;
        if (today > last)
        {
            playerConfiguration.vungleTimes = 0;
        }
    }
	
	/// <summary>
	/// Finds the mission by reference equality. The first completion sets its missionPrecess flag,
	/// and later completions increment additionCompleteMissionCount instead. It then drops that
	/// mission's entries from missionInfoList and updates the session, MP5 and daily-task counters
	/// before saving.
	/// </summary>
	public void completeMission(StaticMissionContent.Mission mission)
	{
        for (int i = 0; i < staticMissionContent.missions.Length; i++)
        {
            if (staticMissionContent.missions[i] == mission)
            {
                curMissionIndex = i;
				if(playerConfiguration.missionPrecess == null)
				{
					// missionPrecess is created lazily, sized to the current mission count, with
					// every entry starting as false.
					playerConfiguration.missionPrecess = new bool[staticMissionContent.missions.Length];
				}
                if (playerConfiguration.missionPrecess[i] == false)
                {
                    playerConfiguration.missionPrecess[i] = true;
                }
                else
                {
                    playerConfiguration.additionCompleteMissionCount++;
                }

                if (GetInstance().playerConfiguration.missionInfoList == null)
                {
                    GetInstance().playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
                }

                // Entries are removed from a copy while iterating the original array, which avoids
                // modifying the collection being enumerated. All entries with index i are removed.
                List<PlayerConfiguration.MissionInfo> lst = new List<PlayerConfiguration.MissionInfo>(GetInstance().playerConfiguration.missionInfoList);
                for (int j = 0; j < GetInstance().playerConfiguration.missionInfoList.Length; j++)
                {
                    PlayerConfiguration.MissionInfo item = GetInstance().playerConfiguration.missionInfoList[j];

                    if (item.index == i)
                    {
                        lst.Remove(item);
                    }
                }

                GetInstance().playerConfiguration.missionInfoList = lst.ToArray();
            }
        }

        completeMissionThisSession++;

        if (curWpName.Equals("MP5"))
        {
            GetInstance().completecntbyMpFive++;
        }

        GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.COMPLETEMISSION);

        save();
	}

	/// <summary>
	/// Each item type sets only its own slot, and the checks are independent ifs. An item of any
	/// other type changes nothing, but save still runs.
	/// </summary>
	public void equipCharacter(WeaponConfiguration.ShopItem item)
	{
		if(item is WeaponConfiguration.BulletProof)
		{
			playerConfiguration.bulletProof.itemId = item.id;
		}
		if(item is WeaponConfiguration.Glove)
		{
			playerConfiguration.glove.itemId = item.id;
		}
		if(item is WeaponConfiguration.GoldenClip)
		{
			playerConfiguration.goldenClip.itemId = item.id;
		}
		if (item is WeaponConfiguration.GoldenBullet)
		{
			playerConfiguration.goldenBullet.itemId = item.id;
		}
		save();
	}
	
	/// <summary>
	/// Sets the grenade slot without calling save.
	/// </summary>
	public void equipGrenade(WeaponConfiguration.ShopItem item)
	{
		playerConfiguration.grenade.itemId = item.id;
	}
	
	/// <summary>
	/// An index past the end of itemSlots, or the same id already in that slot, is ignored. For
	/// example, with slots [A, B, empty], equipping B at index 0 clears slot 1, places B in slot 0,
	/// and clears any other slot holding A, giving [B, empty, empty]. An empty id skips the first
	/// loop and simply empties the slot.
	/// </summary>
	public void equipItem(WeaponConfiguration.ShopItem item, int index)
	{
		if(index < playerConfiguration.itemSlots.Length)
		{
			string oldId = playerConfiguration.itemSlots[index].itemId;
			if(oldId != item.id)
			{
				if(item.id.Length > 0)
				{
					for(int i=0; i<playerConfiguration.itemSlots.Length; i++)
					{
						if(playerConfiguration.itemSlots[i].itemId == item.id)
						{
							playerConfiguration.itemSlots[i].itemId = string.Empty;
						}
					}
				}
				playerConfiguration.itemSlots[index].itemId = item.id;
				if(oldId != null && oldId.Length > 0)
				{
					for(int i=0; i<playerConfiguration.itemSlots.Length; i++)
					{
						if(playerConfiguration.itemSlots[i].itemId == oldId)
						{
							playerConfiguration.itemSlots[i].itemId = string.Empty;
						}
					}
				}
				save();
			}
		}
	}
	
	/// <summary>
	/// Resolves only the seven consumable items. Any other id, such as a glove id, returns null.
	/// </summary>
	public WeaponConfiguration.ShopItem GetItemWithId(string id)
	{
		if(id == weaponConfiguration.normalGrenade.id)
		{
			return weaponConfiguration.normalGrenade;
		}else if(id == weaponConfiguration.highGrenade.id)
		{
			return weaponConfiguration.highGrenade;
		}else if(id == weaponConfiguration.burnGrenade.id)
		{
			return weaponConfiguration.burnGrenade;
		}else if(id == weaponConfiguration.healthRecover.id)
		{
			return weaponConfiguration.healthRecover;
		}else if(id == weaponConfiguration.headLargen.id)
		{
			return weaponConfiguration.headLargen;
		}else if(id == weaponConfiguration.timeFreeze.id)
		{
			return weaponConfiguration.timeFreeze;
		}else if(id == weaponConfiguration.zombieAttractTarget.id)
		{
			return weaponConfiguration.zombieAttractTarget;
		}
		return null;
	}


	
	/// <summary>
	/// Returns the first pack entry with a matching id, or null. Because the entry is shared by
	/// reference, callers can change its num directly.
	/// </summary>
	public UserPack.PackItem GetPackItem(string id)
	{
		foreach(UserPack.PackItem item in userPack.pack)
		{
			if(item.id == id)
			{
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the count of the first matching entry, or 0 when the item is not owned.
	/// </summary>
	public int getPackItemNum(string id)
	{
		foreach(UserPack.PackItem item in userPack.pack)
		{
			if(item.id == id)
			{
				return item.num;
			}
		}
		return 0;
	}
	
	public WeaponConfiguration.Glove gloveWithId(string id)
	{
		foreach(WeaponConfiguration.Glove item in weaponConfiguration.gloves)
		{
			if(item.id == id)
			{
				return item;
			}
		}
		return null;
	}
	
	public bool hasNewWeapon()
	{
		return playerConfiguration.newWeapons != null && playerConfiguration.newWeapons.Length > 0;
	}
	
	/// <summary>
	/// Checks whether the weapon's id appears in newWeapons.
	/// </summary>
	public bool isNewWeapon(UserWeapon weapon)
	{
		if(playerConfiguration.newWeapons != null)
		{
			for(int i=0; i<playerConfiguration.newWeapons.Length; i++)
			{
				if(weapon.id == playerConfiguration.newWeapons[i])
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Both lists are scanned without a break, so the last match wins, and a special-offer match
	/// overrides a normal one. A special-offer match also stamps lastSpecialOffBuyTime.
	/// </summary>
	public void OnPaySuccess(string sku)
	{
		WeaponConfiguration.Payment payment = null;
		foreach(WeaponConfiguration.Payment item in GetInstance().weaponConfiguration.payments)
		{
			if(sku == item.sku)
			{
				payment = item;
			}
		}
		foreach(WeaponConfiguration.Payment item in GetInstance().weaponConfiguration.specialOffPayments)
		{
			if(sku == item.sku)
			{
				payment = item;
                GetInstance().playerConfiguration.lastSpecialOffBuyTime = DateTime.Now.ToLocalTime().Ticks.ToString();
			}
		}
		
		if(payment != null)
		{
            // The first-pay event is sent before purchaseResource sets isRMBPlayer, so it fires
            // only for the player's first successful payment.
            if (!GetInstance().playerConfiguration.isRMBPlayer)
            {
                ThirdPartUtil.CountlyEvent("IAP_FIRST_PAY", "LEVEL", GetInstance().playerConfiguration.completeMissionsCount.ToString());
            }

            // isCutOff always returns false, so ratioBonus stays at 1 and the payment's resource
            // is granted unchanged.
            double ratioBonus = 1;
            if (isCutOff)
            {
                ratioBonus += payment.cutOffRate;
            }
            Resource newResource = payment.resource * ratioBonus;
			GetInstance().purchaseResource(newResource);
            GetInstance().save();
			
			// add for AdX
			{
				// dollar is handled as cents: a decimal point is inserted before the last two
				// digits. For example, 499 becomes "4.99", matching 499 / 100.0 on the next event.
				string pay = payment.dollar.ToString();
				pay = pay.Insert(pay.Length - 2, ".");
				ThirdPartUtil.AdxEvent(pay);
			}

            ThirdPartUtil.CountlyEvent("IAP", payment.dollar / 100.0);
            ThirdPartUtil.CountlyEvent("IAP_PAY_SUCCESS", "LEVEL", GetInstance().playerConfiguration.completeMissionsCount.ToString());
            ThirdPartUtil.CountlyEvent("IAP_PAY_SUCCESS", "TYPE", payment.sku);
		}else
		{
			Debug.Log("Has no payment found");
		}
	}
	
	/// <summary>
	/// The first-purchase bonus is granted before isRMBPlayer is set, so it is given only once.
	/// </summary>
	public void purchaseResource(Resource r)
	{
        if (!playerConfiguration.isRMBPlayer)
        {
	        addFirstPurchaseBonus();
        }
		playerConfiguration.isRMBPlayer = true;
		playerConfiguration.resource += r;
		save();
	}

	/// <summary>
	/// Adds the resource and saves without touching isRMBPlayer or the bonus.
	/// </summary>
	public void purchaseSingleResource(Resource _res)
	{
		playerConfiguration.resource += _res;
		save();
	}
	
	public void purchaseOther()
	{
        if (!playerConfiguration.isRMBPlayer)
        {
            addFirstPurchaseBonus();
        }
		playerConfiguration.isRMBPlayer = true;
		save();
	}


    /// <summary>
    /// Builds a new instance, which reruns the constructor, and replaces the singleton with it.
    /// </summary>
    public void refreshGameSetting()
    {
        mGameSetting = new GameZomSetting();
    }
	
	/// <summary>
	/// Deletes every PlayerPrefs key, including firstOpenDate and isNotification, then writes back
	/// only the default player configuration string. The in-memory state of this instance is not
	/// changed.
	/// </summary>
	public void reset()
	{
		Debug.LogError("RESET");
        PlayerPrefs.DeleteAll();

		TextAsset playerConfigurationDataString = Resources.Load(RES_TEXT_PLAYER, typeof(TextAsset)) as TextAsset;
		if(playerConfigurationDataString == null)
		{
			Debug.LogError("weapon configuration not exists");
		}
		string datastring = playerConfigurationDataString.text;
		PlayerPrefs.SetString(PlayerConfigurationKey, datastring);
	}

	/// <summary>
	/// Sets fixed tutorial-stage values without saving; it needs at least one item slot and two
	/// missionPrecess entries. The resource is derived with integer division: gold (180 + 1) / 4 =
	/// 45 and cash (400 + 1) / 4 = 100.
	/// </summary>
	public void reset15()
	{
		playerConfiguration.leftWeapon.itemId = "20001";
		playerConfiguration.grenade.itemId = string.Empty;
		playerConfiguration.itemSlots[0].itemId = string.Empty;
		playerConfiguration.cash = 400;
		playerConfiguration.gold = INIT_GOLD;
		playerConfiguration.tutorialsState = 15;
		playerConfiguration.missionPrecess[0] = false;
		playerConfiguration.missionPrecess[1] = false;
		playerConfiguration.resource = new Resource((playerConfiguration.gold+1)/4, (playerConfiguration.cash+1)/4);
		TextAsset playerConfigurationDataString = Resources.Load(RES_TEXT_PLAYER, typeof(TextAsset)) as TextAsset;
		if(playerConfigurationDataString == null)
		{
			Debug.LogError("weapon configuration not exists");
		}
	}

	/// <summary>
	/// Works like reset15 with tutorial state 28 and the first mission marked complete. Cash
	/// becomes (3464 + 1) / 4 = 866 and gold 45.
	/// </summary>
	public void reset28()
	{
		playerConfiguration.leftWeapon.itemId = "20001";
		playerConfiguration.grenade.itemId = string.Empty;
		playerConfiguration.itemSlots[0].itemId = string.Empty;
		playerConfiguration.cash = 3464;
		playerConfiguration.gold = INIT_GOLD;
		playerConfiguration.tutorialsState = 28;
		playerConfiguration.missionPrecess[0] = true;
		playerConfiguration.missionPrecess[1] = false;
		playerConfiguration.resource = new Resource((playerConfiguration.gold+1)/4, (playerConfiguration.cash+1)/4);
		TextAsset playerConfigurationDataString = Resources.Load(RES_TEXT_PLAYER, typeof(TextAsset)) as TextAsset;
		if(playerConfigurationDataString == null)
		{
			Debug.LogError("weapon configuration not exists");
		}
	}

	/// <summary>
	/// Works like buyItems but at no cost. When a new entry is created, addPackItem saves once and
	/// the final save runs again.
	/// </summary>
	public void rewardItems(WeaponConfiguration.ShopItem item, int num)
	{
		UserPack.PackItem uitem = GetPackItem(item.id);
        if (uitem == null)
        {
            uitem = new UserPack.PackItem();
            uitem.id = item.id;
            addPackItem(uitem);
        }
        uitem.num += num;
        save();
	}

    /// <summary>
    /// Writes the mission counter, the player configuration, the pack (with the weapons' ammo)
    /// and the daily tasks, and flushes PlayerPrefs.
    /// </summary>
    public void save()
    {
        PlayerPrefs.SetInt(TAG_MISSION_COMPLETE_CNT, completeMissionThisSession);
        PlayerPrefs.SetString(PlayerConfigurationKey, XmlConfiguration.Write(playerConfiguration));
        PlayerPrefs.SetString(UserPackKey, XmlConfiguration.Write(userPack));
        dailyTaskController.save();
        PlayerPrefs.Save();
    }



	private void setNewVersion()
	{ 
		TextAsset playerConfigurationDataString = Resources.Load(RES_TEXT_PLAYER, typeof(TextAsset)) as TextAsset;
		if(playerConfigurationDataString == null)
		{
			Debug.LogError("player configuration not exists");
		}
	}
	
	/// <summary>
	/// List.Remove deletes only the first matching id. The array is rebuilt and saved only when
	/// newWeapons is not null.
	/// </summary>
	public void setNotNewWeapon(UserWeapon weapon)
	{
		if(playerConfiguration.newWeapons != null)
		{
			List<string> nList = new List<string>(playerConfiguration.newWeapons);
			nList.Remove(weapon.id);
			playerConfiguration.newWeapons = nList.ToArray();
			save();
		}
	}
	
	/// <summary>
	/// Works like equipCharacter but fills a slot only when it is null or empty, so existing
	/// choices are kept.
	/// </summary>
	public void tryEquipCharacter(WeaponConfiguration.ShopItem item)
	{
		if(item is WeaponConfiguration.BulletProof)
		{
			if(playerConfiguration.bulletProof.itemId == null || playerConfiguration.bulletProof.itemId.Length <= 0)
			{
				playerConfiguration.bulletProof.itemId = item.id;
			}
		}
		if(item is WeaponConfiguration.Glove)
		{
			if(playerConfiguration.glove.itemId == null || playerConfiguration.glove.itemId.Length <= 0)
			{
				playerConfiguration.glove.itemId = item.id;
			}
		}
		if(item is WeaponConfiguration.GoldenClip)
		{
			if(playerConfiguration.goldenClip.itemId == null || playerConfiguration.goldenClip.itemId.Length <= 0)
			{
				playerConfiguration.goldenClip.itemId = item.id;
			}
		}
		if (item is WeaponConfiguration.GoldenBullet)
		{
			if(playerConfiguration.goldenBullet.itemId == null || playerConfiguration.goldenBullet.itemId.Length <= 0)
			{
				playerConfiguration.goldenBullet.itemId = item.id;
			}
		}
		save();
	}

	/// <summary>
	/// Charges the slot's unlock cost and sets unlockState to 1. Unlocking the same object as
	/// rightWeapon also turns on the switch-button helper flag.
	/// </summary>
	public bool unlockSlot(PlayerConfiguration.EquipSlot slot)
	{
		if(Resource.IsLess(playerConfiguration.resource, slot.resource))
		{
			return false;
		}
		playerConfiguration.resource -= slot.resource;
		slot.unlockState = 1;
		if(slot == playerConfiguration.rightWeapon)
		{
			playerConfiguration.shouldShowSwitchBtnHelper = true;
		}
		save();
        ThirdPartUtil.CountlyEvent("UNLOCK_SLOT");
		return true;
	}

    // for commend wp, remove money requirement
    public bool unlockSlotForCommendWp(PlayerConfiguration.EquipSlot slot)
    {
        // Unlocks the slot without checking or deducting any resource.
        slot.unlockState = 1;
        save();

        return true;
    }
	
	/// <summary>
	/// Returns the first weapon whose id matches, or null.
	/// </summary>
	public UserWeapon weaponWithId(string id)
	{
		foreach(UserWeapon item in weapons)
		{
			if(item.id == id)
			{
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first weapon whose name matches, or null.
	/// </summary>
	public UserWeapon weaponWithName(string name)
	{
		foreach(UserWeapon item in weapons)
		{
			if(item.name == name)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Always returns false, so the cut-off bonus in OnPaySuccess is never applied.
	/// </summary>
	public bool isCutOff
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// A missing key reads as 0, so notifications count as off until they are explicitly set.
	/// </summary>
	public bool isNotification
	{
		get
		{
			return PlayerPrefs.GetInt("isNotification") == 1;
		}
		set
		{
			PlayerPrefs.SetInt("isNotification", value ? 1 : 0);
		}
	}

    /// <summary>
    /// The tutorial counts as complete only once tutorialsState is above 48. reset15 and reset28
    /// set lower states.
    /// </summary>
    public bool isTutorialsOver
    {
        get
        {
            return playerConfiguration.tutorialsState > 48;
        }
    }
		
	LevelupAwardConfiguration _levelupAwardConfiguration;
	/// <summary>
	/// The configuration is created on first access and reused afterwards.
	/// </summary>
	public LevelupAwardConfiguration levelupAwardConfiguration
	{
		get {
			if( _levelupAwardConfiguration == null )
			{
				_levelupAwardConfiguration = new LevelupAwardConfiguration();
			}
			return _levelupAwardConfiguration;
		}
	}

    private UserWeapon _secondWeapon = null;
    private UserWeapon _mainWeapon = null;

    /// <summary>
    /// If the new value is the current second weapon, the two are swapped. For example, with main A
    /// and second B, setting main to B gives main B and second A. Otherwise the value replaces
    /// main. Setting null clears _mainWeapon but leaves leftWeapon.itemId unchanged.
    /// </summary>
    public UserWeapon mainWeapon
	{
		set 
		{ 
            if (value != _mainWeapon && value != _secondWeapon)
            {
                _mainWeapon = value;
            }
            if (value == _secondWeapon)
            {
                _secondWeapon = _mainWeapon;
                _mainWeapon = value;
            }
			if(_mainWeapon != null)
			{
				playerConfiguration.leftWeapon.itemId = _mainWeapon.id;
			}
            if (_secondWeapon != null)
            {
                playerConfiguration.rightWeapon.itemId = _secondWeapon.id;
            }
            save();
		}
		get 
		{ 
		    return _mainWeapon; 
		}
	}

	/// <summary>
	/// Mirrors mainWeapon: assigning the current main weapon swaps the two. Both slot ids are
	/// rewritten from whichever weapons are not null, and then the state is saved.
	/// </summary>
	public UserWeapon secondWeapon
	{
		set 
		{
            if (value != _mainWeapon && value != _secondWeapon)
            {
                _secondWeapon = value;
            }
            if (value == _mainWeapon)
            {
                _mainWeapon = _secondWeapon;
                _secondWeapon = value;
            }
            if (_mainWeapon != null)
            {
                playerConfiguration.leftWeapon.itemId = _mainWeapon.id;
            }
            if (_secondWeapon != null)
            {
                playerConfiguration.rightWeapon.itemId = _secondWeapon.id;
            }
            save();
		}
		get
		{
		    return _secondWeapon;
		}
	}

	public static float firstLoadTime = 0f;
	public static StaticMissionContent.Mission nextMission = null;
}
