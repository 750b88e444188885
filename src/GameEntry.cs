/*
 * Drives the mission map screen. On Start it reads the shared GameZomSetting singleton and builds
 * either a tutorial mission button or a generated set of map buttons, then may raise one purchase
 * offer popup. The offer logic waits until 360 seconds have passed since first load. It reads and
 * writes pay-done flags and the failOfferGift name list through PlayerPrefs, and maps billing ids
 * to weapon ids before showing the recommend dialog. Button handlers either load another scene
 * through LevelController, usually with the top bar loading indicator, or instantiate a popup
 * under a parent transform and hand it a reference back to this component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

//GameEntry设计用来初始化游戏环境
public class GameEntry : MonoBehaviour
{	
	#region ------------------- Private Fields -------------------
	/// <summary>
	/// Seconds the rate button must stay pressed before Update grants free resources; at 60 frames
	/// per second that is about 240 frames.
	/// </summary>
	const float OpenTrigger = 4.0f;
    /// <summary>
    /// Serves as the exclusive upper bound of the 0..99 percentage rolls, as the x offset of the
    /// debug layout and as the lowest random mission index in GenerateStory.
    /// </summary>
    private const int MAX_DIS = 100;
    
	private static bool isShowAd = true;
	#endregion

	#region ------------------- Public Fields -------------------
	public bool debugMission;

	public GameObject mapButton;

	/// <summary>
	/// Parent for generated mission buttons; one of the four prefabs below is picked by the mission
	/// type string.
	/// </summary>
	public Transform mapButtonPanel;
	public GameObject killAllMapButton;
	public GameObject protectMapButton;
	public GameObject bossMapButton;
	public GameObject timeLimitMapButton;

	public GameObject debugMissionGameObject;
	public Transform  debugMapButtonPanel;


	public GameObject missionInfoObject;
	public Transform missionInfoParent;

	public TopBarLogic  topBarLogic;
	public NewWeaponNotification newWeaponNotification;

	public GameObject spinnerBtn;
	public GameObject bankBtn;
	public GameObject tvBtn;
	public GameObject goldenBarBtn;
    

	public bool   canGoBack;
	public GameObject clickMask;
	public GameObject fromFirstLoadObject;
	public GameObject vungleButton;
	public GameObject vungleGold;
	public GameObject vungleGoldFlyObject;
	public GameObject vungleGoldWord;
	public GameObject topBarGoldObject;
	public GameObject topBarCashObject;
	public GameObject spinnerNewSignObject;


	public GameObject ratePopupObject;
	public GameObject specialOffObject;
	public Transform specialOffParent;
	public GameObject specialOffBtn;
	public GameObject dailyTaskObject;
	public GameObject dailyTaskBtn;
	public GameObject onlineRewardObject;
	public GameObject onlineRewardBtn;
	public GameObject failRecommendObject;
	public GameObject luckOfMoneyGameObject;
	public GameObject endlessSniperMissionGameObject;

	public GameObject profilePanel;
	public GameObject onemaoGiftPanel;
	public GameObject bigGiftPanel;
	public GameObject commendweaponPanel;
    public GameObject btnonemao;
    public GameObject btnBigGift;
    public GameObject btnSpecialOff;
    public GameObject panelHint;

    /// <summary>
    /// Hold timer state: OnPressRateBtn sets startOpenTimer, and it is cleared on release or when
    /// the timer reaches OpenTrigger.
    /// </summary>
    float giftOpenTimer = 0.0f;
	bool isOpenSuccess = false;
	bool startOpenTimer;
	#endregion

	#region ------------------- Private Methods -------------------
	/// <summary>
	/// Copies the configuration array into a list, appends the entry and writes a new array back,
	/// so the stored array is replaced rather than grown in place; duplicate indices are not
	/// checked.
	/// </summary>
	void AddMissionPosition(int index,Vector2 position)
	{

		Debug.Log("AddMissionPosition :" + index );
		
		List<PlayerConfiguration.MissionInfo> list = new List<PlayerConfiguration.MissionInfo>( GameZomSetting.GetInstance().playerConfiguration.missionInfoList );
		PlayerConfiguration.MissionInfo info = new PlayerConfiguration.MissionInfo()
		{
			index = index,
			x = position.x,
			y = position.y,
		};
		list.Add(info);
		
		GameZomSetting.GetInstance().playerConfiguration.missionInfoList = list.ToArray();
	}

    /// <summary>
    /// The counter moves from 1 to 2 here, so this path shows the special offer at most once. Any
    /// other value, or any call within the first 360 seconds since firstLoadTime, does nothing.
    /// </summary>
    public void checkOfferGift()
    {
        if (Time.realtimeSinceStartup - GameZomSetting.firstLoadTime < 360f)
        {
            return;
        }
        if (GameZomSetting.GetInstance().completecntbyMpFive == 1)
        {
            GameZomSetting.GetInstance().completecntbyMpFive = 2;
            OnSpecialOff();
        }
    }
	//关卡节奏推荐武器
    public bool OnLevelHardOfferWeapon()
    {
        // The roll is drawn before the time gate. Integer Range excludes 100, so it gives 0..99,
        // and only 0..30 pass the check below, which is 31 chances in 100. The method returns true
        // only when the recommend dialog opened.
        int randomNum = UnityEngine.Random.Range(0,MAX_DIS);      
        if (Time.realtimeSinceStartup - GameZomSetting.firstLoadTime < 360f)
        {
            return false;
        }
        if (randomNum > 30)
        {
            return false;
        }
        int offerGiftId = CheckLevelHardWeaponGiftId();
        if (offerGiftId == -1)
        {
            return false;
        }
        return OnOfferWeapon(offerGiftId);
    }
   //关卡推荐武器 bill id
    private int CheckLevelHardWeaponGiftId()
    {
        // Collects billing ids 3..5 whose pay-done flag is still 0 (GetInt also gives 0 for a
        // missing key) and picks one at random; the result is -1 when all three are paid.
        List<int> gifts = new List<int>();
        for (int i = 3; i <= 5; i++)
        {
            string key = "offer_gift_package_pay_done_" + i;
            if (PlayerPrefs.GetInt(key) == 0)
            {
                gifts.Add(i);
            }
        }
		int offerID = -1;
        if (gifts.Count == 0)
        {
            return offerID;
        }
        int index = UnityEngine.Random.Range(0, gifts.Count);
		offerID = gifts[index];
        return offerID;
    }
   //死亡推荐武器 bill id
    private int CheckFailWeaponGiftId()
    {
        // Works like the method above over ids 2..6, except that 6 is always added without
        // checking its flag, so the list is never empty and Range always has a choice.
        List<int> gifts = new List<int>();
        for (int i = 2; i <= 6; i++)
        {
            string key = "offer_gift_package_pay_done_" + i;
            if (i == 6)
            {
                gifts.Add(i);
            }
            else if (PlayerPrefs.GetInt(key) == 0)
            {
                gifts.Add(i);
            }
        }
        int index = UnityEngine.Random.Range(0, gifts.Count);
        int offerID = gifts[index];
        return offerID;
    }

    private int GetWeaponIdByBillingId(int _billing_id)
    {
        // Billing ids 2 to 5 map to weapon ids; anything else, 6 included, yields -1.
        int weaponId = -1;
        if (_billing_id == 3)
        {
            weaponId = 20012;  
        }
        else if (_billing_id == 2)
        {
            weaponId = 20016;
        }
        else if (_billing_id == 4)
        {
            weaponId = 20014;
        }
        else if (_billing_id == 5)
        {
            weaponId = 20006;
        }
        return weaponId;
    }

    private void SaveOfferWeaponId(int _bill_id)
    {
        // Appends the name tied to the billing id to failOfferGift and persists the whole string,
        // so GetOfferGiftBillingId skips that entry on later failures; unknown ids add nothing but
        // still save.
        if (_bill_id == 2)
        {
            GameZomSetting.GetInstance().failOfferGift += "P90";
        }
        else if (_bill_id == 3)
        {
            GameZomSetting.GetInstance().failOfferGift += "M4";
        }
        else if (_bill_id == 4)
        {
            GameZomSetting.GetInstance().failOfferGift += "M249";
        }
        else if (_bill_id == 5)
        {
            GameZomSetting.GetInstance().failOfferGift += "yangdao";
        }
        else if (_bill_id == 6)
        {
            GameZomSetting.GetInstance().failOfferGift += "BigGift";
        }
        PlayerPrefs.SetString("fail_offer_gift_name", GameZomSetting.GetInstance().failOfferGift);
    }

    private int GetOfferGiftBillingId()
    {
        // Walks the fixed order P90, M4, M249, yangdao, BigGift and returns the billing id (2 to
        // 6) of the first name not yet in failOfferGift. It returns -1 once all five are present.
        // Example: after "P90M4" it returns 4.
        string offerName = GameZomSetting.GetInstance().failOfferGift;
        if (!offerName.Contains("P90"))
        {
            return 2;
        }
        if (!offerName.Contains("M4"))
        {
            return 3;
        }
        if (!offerName.Contains("M249"))
        {
            return 4;
        }
        if (!offerName.Contains("yangdao"))
        {
            return 5;
        }
        if (!offerName.Contains("BigGift"))
        {
            return 6;
        }
        return -1;
    }
    
    private void processFailRecommend(int _offer_id)
    {
        // Id 6 opens the big gift panel and other ids go to OnOfferWeapon; failTimes is reset in
        // both branches whether or not a dialog appeared.
        if (_offer_id != -1)
        {
            if (_offer_id == 6)
            {
                OnGiftBig();
                GameZomSetting.GetInstance().failTimes = 0;
            }
            else
            {
                OnOfferWeapon(_offer_id);
                GameZomSetting.GetInstance().failTimes = 0;
            }
        }
    }

	//游戏死亡推荐武器
    public bool checkFailRecommend()
    {
        // Runs only after the tutorial, after 360 seconds since firstLoadTime and after at least
        // one failure. A true result tells Start to skip checkOfferGift.
        if (!GameZomSetting.GetInstance().isTutorialsOver)
        {
            return false;
        }
        if (Time.realtimeSinceStartup - GameZomSetting.firstLoadTime < 360f)
        {
            return false;
        }
        if (GameZomSetting.GetInstance().failTimes >= 1)
        {
            // Each failure first shows the next unseen entry from the fixed order and records it.
            // Only when all five are recorded does the roll of 0..29 (30 in 100) pick from
            // CheckFailWeaponGiftId, and that choice is not recorded.
            int offerGiftId = GetOfferGiftBillingId();
            if (offerGiftId != -1)
            {
                processFailRecommend(offerGiftId);
                SaveOfferWeaponId(offerGiftId);
                return true;
            }
            int randomNum = UnityEngine.Random.Range(0, MAX_DIS);
            if(randomNum < 30)
            {
                int offerId = CheckFailWeaponGiftId();
                if (offerId != -1)
                {
                    processFailRecommend(offerId);
                    return true;
                }
            }
        }
        return false;
    }


	void ClickMore()
	{
	}
	void ClickPlay()
	{
        // The analytics event is sent only when no level load is in progress.
        if (!Application.isLoadingLevel)
        {
            ThirdPartUtil.GoogleAnalyticsEvent("UI", "Click UI", "Play", 0);
        }
      

	}
	void ClickRate()
	{
        if (!isOpenSuccess )
        {         
             
        }
    }
	//Debug Service
	public void generateDebugStory()
	{
		
		// Builds one DebugMapButton per static mission, each carrying its array index.
		StaticMissionContent.Mission[] missions = GameZomSetting.GetInstance().staticMissionContent.missions;
		int count = missions.Length;
		
		for( int i = 0 ; i < count ; i++ )
		{
			int missionIndex = i;
			StaticMissionContent.Mission mission = missions[ missionIndex ];
			
			// x alternates between -100 and +100 by parity, and each pair sits 30 units lower,
			// starting at y 90; for example, i 0 lands at (-100, 90), i 1 at (100, 90) and i 7 at
			// (100, 0).
			Vector3 localPosition = new Vector3( ((i % 2)*2 - 1)*MAX_DIS , -(float)(i/2 - 3 )*30,-1);
			
			GameObject mapButtonGO =  ( Instantiate( mapButton ) as GameObject);
			
			mapButtonGO.GetComponent<DebugMapButton>().missionIndex = missionIndex;
			mapButtonGO.transform.parent = debugMapButtonPanel;
			mapButtonGO.transform.localPosition = localPosition;
			mapButtonGO.transform.localScale = new Vector3(1,1,1);

		}
	}
	
	//Service Function
	
	public void GenerateStory()
	{
		// Makes sure missionInfoList is non-null before the position lookups below.
		RefreshMissionPosition();
		
		bool[] missionPrecess = GameZomSetting.GetInstance ( ).playerConfiguration.missionPrecess;
		int count = 0;
		// Counts completed missions from index 2; indices 0 and 1 are used by the tutorial buttons
		// built in Start.
		for( int i = 2 ; i < missionPrecess.Length ; i ++ )
		{
			if( missionPrecess[i] )
			{
				count ++;
			}
		}
		// More buttons appear as progress grows: 2 plus four times the completed share, floored.
		// Example: 10 done out of 50 gives 2 + (int)0.8 = 2, which the rule below raises to 3
		// because count is at least 4. With nothing done the result is 1.
		int showMissionNum = 2 + (int)((float)count/ (float)missionPrecess.Length*4);



		if(count == 0)
		{
			showMissionNum = 1;
		}

		if( count >= 4 && showMissionNum <= 3 )
		{
			showMissionNum = 3;
		}


		Debug.Log("num:" + showMissionNum);
		int[] missionIndex = new int[ showMissionNum ];
		
		for( int i = 0 ; i < showMissionNum ; i++ )
		{
			missionIndex[i] = -1;
		}
		
		int pos = 0;
		// Fills the slots with the lowest-indexed unfinished missions, in order, until every slot
		// is used.
		for( int i = 2 ; i < missionPrecess.Length ; i++ )
		{
			if( missionPrecess[i] == false )
			{
				missionIndex[pos++] = i;
				if( pos >= showMissionNum )
				{
					break;
				}
			}
		}
		
		for( int i = 0 ; i < showMissionNum ; i++ )
		{
			// A slot still at -1 means there were too few unfinished missions. It is filled from
			// saved entries whose index is in no other slot, where a later eligible entry
			// overwrites an earlier one. Otherwise it gets a random index of 100..144, retried
			// until it differs from every other slot.
			if( missionIndex[i] < 0 )
			{
				bool flag = false;
				
				foreach( PlayerConfiguration.MissionInfo info in GameZomSetting.GetInstance().playerConfiguration.missionInfoList)
				{
					bool enable = true;
					for( int k = 0 ; k < showMissionNum ; k++ )
					{
						// The > 0 test keeps -1 placeholders and index 0 from counting as a clash.
						if( missionIndex[k] == info.index && missionIndex[k] > 0 )
						{
							enable = false;
						}
					}
					
					if( enable )
					{
						missionIndex[i] = info.index;
						flag = true;
					}
				}
				
				if( !flag )
				{
					bool enable = false;
					do
					{
						missionIndex[i] = UnityEngine.Random.Range(MAX_DIS , 145);
						
						enable = true;
						for( int k = 0 ; k < showMissionNum ; k ++ )
						{
							if( k != i && missionIndex[k] == missionIndex[i] )
							{
								enable = false;
							}
						}
					}
					while ( !enable );
					
				}
			}
		}
		
		for( int i = 0 ; i < showMissionNum ; i++ )
		{
			
			Vector2 position = GetMissionPosition( missionIndex[i] );
			
			// GetMissionPosition returns Vector2.zero when no saved entry matches, so any x of
			// exactly 0 falls back to the default position for this slot number.
			if(position.x == 0 )
			{
				position = GameZomSetting.GetInstance ( ).list_missionPos[ i ];
			}
			
			
			Debug.Log("missionIndex[i]:" + missionIndex[i] );
			
			StaticMissionContent.Mission mission = GameZomSetting.GetInstance().staticMissionContent.missions[ missionIndex[i] ];
			
			GameObject mapButtonGO = null;
			
			// The prefab is chosen by the mission type string: boss, killAll, protect or
			// timeLimit.
			if( mission.type == "boss" )
			{
				mapButtonGO = ( Instantiate( bossMapButton ) as GameObject);
			}
			
			if( mission.type == "killAll" )
			{
				mapButtonGO = ( Instantiate( killAllMapButton ) as GameObject);
			}
			
			if( mission.type == "protect" )
			{
				mapButtonGO = ( Instantiate( protectMapButton ) as GameObject);
			}
			
			if( mission.type == "timeLimit" )
			{
				mapButtonGO = ( Instantiate( timeLimitMapButton ) as GameObject);
			}
			
			mapButtonGO.transform.parent = mapButtonPanel;
			mapButtonGO.transform.localScale = Vector3.one;
			mapButtonGO.transform.localRotation = Quaternion.identity;
			mapButtonGO.transform.localPosition = new Vector3(position.x,position.y,-1);
			mapButtonGO.GetComponent<MapButton>().missionIndex = missionIndex[i];
            mapButtonGO.SetActive(true);
		}
		
		spinnerBtn.SetActive ( true );
		
		// Persists the settings, including a missionInfoList array created above when it was null.
		GameZomSetting.GetInstance().save();
	}
	
	Vector2 GetMissionPosition( int index )
	{
		// The first entry with a matching index wins; zero is returned when none matches.
		if( GameZomSetting.GetInstance().playerConfiguration.missionInfoList == null )
		{
			GameZomSetting.GetInstance ( ).playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
		}
		
		foreach( PlayerConfiguration.MissionInfo info in GameZomSetting.GetInstance().playerConfiguration.missionInfoList )
		{
			if( info.index == index )
			{
				return new Vector2( info.x,info.y);
			}
		}
		return Vector2.zero;
	}

    GameObject GetGiftObject(int _type)
    {
        // Type 5 selects the big gift panel; 0 and every other value use the small gift panel.
        if (_type == 0)
        {
            return onemaoGiftPanel;
        }
        else if (_type == 5)
        {
            return bigGiftPanel;
        }
        return onemaoGiftPanel;
    }

    void InitGiftPackage(int _type)
    {   
        // The static dialog type is set before the panel is activated; the controller, when
        // present, then gets a back reference to this entry.
        GiftDialogController.SetDialogType(_type);
        GameObject panel = GetGiftObject(_type);
        panel.SetActive(true);
        GiftDialogController giftDialog = panel.GetComponent<GiftDialogController>();
        if (giftDialog != null)
        {
            giftDialog.curGameEntry = this;
        }          					
    }
	public void OnGiftOneMao()
	{	
        // A pay-done flag of 1 for billing id 1 suppresses the small gift; any other value lets it
        // open.
        int onemaoBought = PlayerPrefs.GetInt("offer_gift_package_pay_done_" + 1);
        if (onemaoBought == 1)
        {
            return;
        }
        InitGiftPackage(0);
	}
   
    public void OnGiftBig()
    { 
        InitGiftPackage(5);
    }
	
	public void OnGiftSpecialOff()
	{   

        // Unlike checkOfferGift, this opens for any counter value of 1 or more and leaves the
        // counter unchanged.
        if (GameZomSetting.GetInstance().completecntbyMpFive >= 1)
        {
            OnSpecialOff();
        }
	}
	
	public void OnAnnouncement()
	{
		// Loads the announcement prefab from Resources at runtime and places it at the same depth
		// as the other popups.
		GameObject prefab = Resources.Load("Gift/Announcement") as GameObject;
		GameObject annoucementGO = ( Instantiate( prefab ) as GameObject);
		annoucementGO.transform.parent = specialOffParent;
		annoucementGO.transform.localPosition = new Vector3(0,0,-140);
		annoucementGO.transform.localScale = new Vector3(1,1,1);
	
	}
	
	public void OnMoreGame()
	{

    }
	
	public void OnSalesOffPayment()
	{	
        ShowPanelHint();
	}

    void onIvySalesPaymentSuccess(int billingId)
    {

    }

    public void OnLoginThreeSixZero()
    { 

    }

    private bool IsWeaponOfferDone(int _bill_id)
    {
        // Any non-zero stored value, not only 1, counts as paid.
        int offerValue = PlayerPrefs.GetInt("offer_gift_package_pay_done_" + _bill_id);       
        if (offerValue == 0)
        {
            return false;
        }
        return true;
    }
	
	bool OnOfferWeapon(int _bill_id)
	{
        // Returns false when the offer is paid, when the weapon is already owned, or when the id
        // has no weapon mapping. A true result means the static weapon id was set and the
        // recommend dialog shown.
        if (IsWeaponOfferDone(_bill_id))
        {
            return false;
        }
        int weaponId = GetWeaponIdByBillingId(_bill_id);
        UserWeapon uw = GameZomSetting.GetInstance().weaponWithId(string.Empty + weaponId);
        if (uw.hasWeapon()) 
        {
            return false;
        }
        if(weaponId != -1)
        {
            CommendWeaponDialogCtrl.SetWeaponId(weaponId);
            commendweaponPanel.SetActive(true);
            return true;
        }
        return false;	
	}
	
	public void OnCasinoTable()
	{
		LevelController.GetInstance().loadLevel("CasinoTable");
	}
	
	public void OnDailyTasks()
	{
		// Popups share one pattern: instantiate, parent under specialOffParent at z -140 with unit
		// scale, give the controller this entry, then let it refresh its data.
		GameObject dailyTaskGO = ( Instantiate( dailyTaskObject ) as GameObject);
        dailyTaskGO.transform.parent = specialOffParent;
        dailyTaskGO.transform.localPosition = new Vector3(0, 0, -140);
        dailyTaskGO.transform.localScale = new Vector3(1, 1, 1);
        dailyTaskGO.GetComponent<DailyTaskViewController>().gameEntry = this;
        dailyTaskGO.GetComponent<DailyTaskViewController>().updateData();
        dailyTaskGO.SetActive(true);
	}

    public void ShowPanelHint()
    {
        GameObject go = ( Instantiate( panelHint ) as GameObject);
        go.transform.parent = specialOffParent;
        go.transform.localScale = new Vector3(1, 1, 1);
        // The hint sits at z -160, a different depth from the -140 popups.
        go.transform.localPosition = new Vector3(0, 0, -160);
    }
	
	public void OnDebug()
	{
		debugMission = !debugMission;
		if( debugMission )
		{
			debugMissionGameObject.SetActive(true);
		}
		else
		{
			debugMissionGameObject.SetActive(false);
		}
	}
	
	public void OnDebugReset()
	{
		// Resets the settings and rebuilds the derived game settings before leaving through
		// backLastLevel.
		GameZomSetting.GetInstance().reset();
		GameZomSetting.GetInstance().refreshGameSetting();
		
		LevelController.GetInstance().backLastLevel();
	}
	
	public void OnEndlessSniper()
	{
		Debug.Log("OnEndlessSniper");
		GameObject go = ( Instantiate( endlessSniperMissionGameObject ) as GameObject);
		go.transform.parent = missionInfoParent;
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
		go.GetComponent<EndlessSniperMissionViewController>().gameEntry = this;
		go.GetComponent<EndlessSniperMissionViewController>().updateData();
	}
	
	public void OnEquipManager()
	{
		// Async scene loads are paired with the top bar loading indicator, as in the other
		// navigation handlers.
		LevelController.GetInstance().loadLevelAsync("Equip");
		topBarLogic.showLoading();
	}
	
	public void OnOnlineRewards()
	{
		GameObject go = ( Instantiate( onlineRewardObject ) as GameObject);
		
		go.transform.parent = specialOffParent;
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
		go.GetComponent<OnlineRewardsViewController>().topBarLogic = topBarLogic;
		go.GetComponent<OnlineRewardsViewController>().gameEntry = this;
		go.GetComponent<OnlineRewardsViewController>().updateData();
		go.SetActive(true);
	}

	public void OnPaySuccess( )
	{
		// Refreshes the button states first, then the top bar, so purchased currency shows at
		// once.
		updateData();
		topBarLogic.updateUserInfo();
	}

	void OnPressRateBtn( )
	{
		// Pressing starts the hold timer from zero. Update opens the gift dialog after OpenTrigger
		// seconds unless OnReleaseRateBtn clears the timer first.
		startOpenTimer = true;
		giftOpenTimer = 0;
		isOpenSuccess = false;
	}
	
	public void OnProfile()
	{
		profilePanel.SetActive ( true );
	}
	
	public void OnPushToBank()
	{	
		// bankSource records where the bank was opened from, and the shop scene receives "bank"
		// through transmitObject.
		GameZomSetting.GetInstance().bankSource = GameZomSetting.BANK_SOURCE.BOTTOMPANEL;
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading();
	}
	//new bank gift
	public void OnPushToBankLuckOfMoney()
	{   	
		// Leaves bankSource untouched, so it keeps its last value.
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading();
	}

	public void OnPushToBankLuckOfMoneyCash()
	{ 
		// Passes "bank_cash" to the shop scene instead of "bank".
		LevelController.GetInstance().transmitObject = "bank_cash";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading();
	}

	public void OnPushToBankMap()
	{	
		GameZomSetting.GetInstance().bankSource = GameZomSetting.BANK_SOURCE.MAP;
		LevelController.GetInstance().transmitObject = "bank";
		LevelController.GetInstance().loadLevel("shop");
		topBarLogic.showLoading();
	}
	
	void OnReleaseRateBtn( )
	{
		startOpenTimer = false;
		giftOpenTimer = 0;
	}
	
	public void OnShop()
	{
		LevelController.GetInstance().loadLevelAsync("shop");
		topBarLogic.showLoading();
	}
	
	public void OnShowMissionInfo( int index)
	{
		StaticMissionContent.Mission mission = GameZomSetting.GetInstance().staticMissionContent.missions[ index ];
		// nextMission is set here as well as in OnStartStory.
		LevelController.nextMission = mission;
		
        GameObject go = ( Instantiate( missionInfoObject ) as GameObject);
		
		// The clone gets a "_C" suffix on the prefab name.
		go.name = missionInfoObject.name + "_C";
		
		go.transform.parent = missionInfoParent;
		go.transform.localScale = new Vector3(1,1,1);
		go.transform.localPosition = new Vector3(0,0,0);
		go.GetComponent<MissionInfoController>().mission = mission;
		go.GetComponent<MissionInfoController>().curGameEntry = this;
		go.GetComponent<MissionInfoController>().UpdateUI();	

	}
	
	public void OnShowTutorials0MissionInfo()
	{
		OnShowMissionInfo(0);
	}
	
	public void OnShowTutorials1MissionInfo()
	{
		OnShowMissionInfo(1);		
	}
	
	public void OnSlot()
	{
		LevelController.GetInstance().loadLevelAsync("slot");
		topBarLogic.showLoading();
	}
	
	public void OnSpecialOff()
	{
		// Clears needPopupSpecialOff before the popup is built.
		GameZomSetting.GetInstance().needPopupSpecialOff = false;
        GameObject go = ( Instantiate( specialOffObject ) as GameObject);
		go.transform.parent = specialOffParent;
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
		go.GetComponent<SpecialOffPopupController>().gameEntry = this;
		go.GetComponent<SpecialOffPopupController>().updateData();
        go.SetActive(true);
	}
	
	public void OnSpinner()
	{
		LevelController.GetInstance().loadLevelAsync("Spinner");
		topBarLogic.showLoading();
	}
	
	public void OnStartStory( int index)
	{
		StaticMissionContent.Mission mission = GameZomSetting.GetInstance().staticMissionContent.missions[ index ];
		// Sets the mission for the next scene, then loads the scene named by the mission's scen
		// field through the loading scene.
		LevelController.nextMission = mission;
				
		Debug.Log("OnStartStory:" +index + " " + mission.scen);

		LevelController.GetInstance().loadLevelWithLoadingScen( mission.scen );
		
	}
	
	public void OnStartTutorials0Story()
	{
		OnStartStory(0);
	}
	
	public void OnStartTutorials1Story()
	{   
		OnStartStory(1);
	}
	
	public void OnTest()
	{
		LevelController.GetInstance().loadLevelWithLoadingScen( "street") ;
		
	}
	
	public void OnTools()
	{
		LevelController.GetInstance().loadLevelAsync("propsManager");
		topBarLogic.showLoading();
	}
	
    public void OnWeaponManager()
	{
		LevelController.GetInstance().loadLevelAsync("weapon");
		topBarLogic.showLoading();
	}
	
	public void OpenGiftDialog()
	{
		FreeGoldListener();
	}
	
	void FreeGoldListener()
	{
		// Each time the hold timer fires, this grants a fixed 100 cash and 5 gold, then refreshes
		// the top bar.
		Resource resouce = new Resource()
		{
			cash = 100,
			gold = 5
		};
		
		GameZomSetting.GetInstance().purchaseSingleResource( resouce );
		topBarLogic.updateUserInfo();
	}
	
	void RefreshMissionPosition()
	{
		// Only guarantees a non-null missionInfoList; stored positions are left as they are.
		if( GameZomSetting.GetInstance().playerConfiguration.missionInfoList == null )
		{
			GameZomSetting.GetInstance ( ).playerConfiguration.missionInfoList = new PlayerConfiguration.MissionInfo[0];
		}
		
	}

	
	public void ShowLuckOfMoney( Resource r )
	{
		GameObject go = ( Instantiate( luckOfMoneyGameObject ) as GameObject);
		go.transform.parent = specialOffParent;
		
		go.transform.localPosition = new Vector3(0,0,-140);
		go.transform.localScale = new Vector3(1,1,1);
		
		
		// The controller receives this GameObject and the resource to show, then refreshes.
		go.GetComponent<LuckOfMoneyController>().pushNotificationObject = this.gameObject;
		go.GetComponent<LuckOfMoneyController>().resource = r;
		go.GetComponent<LuckOfMoneyController>().updateData();
	}
	
	#endregion
	
	#region ------------------- Public Methods -------------------
	
	// Use this for initialization
	void Start () 
	{
		if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
		{
		}

		GameZomSetting.GetInstance().checkTime();

		Screen.lockCursor = false;



		bool loadFromFirstLoad = true;
		// notShowAdThisSession is read once and then cleared, so fromFirstLoadObject appears only
		// on the first Start after the flag was set.
		if( GameZomSetting.GetInstance().notShowAdThisSession  )
		{
			loadFromFirstLoad = true;
			fromFirstLoadObject.SetActive(true);
		}
		else
		{
			loadFromFirstLoad = false;
		}
		
		GameZomSetting.GetInstance().notShowAdThisSession = false;
		
		// All optional buttons start hidden; the branches below re-enable the ones that apply.
		vungleButton.SetActive( false );
		vungleGold.SetActive( false );
		specialOffBtn.SetActive(false);
		dailyTaskBtn.SetActive(false);
		onlineRewardBtn.SetActive(false);
		
		
		// A tutorialsState above 48 builds the full map. A state of 15 or less shows tutorial
		// mission 0, and 16 to 48 shows tutorial mission 1, each as a single killAll button at the
		// panel origin.
		if( GameZomSetting.GetInstance().playerConfiguration.tutorialsState > 48 )
		{
			GenerateStory();
			
			if(	!GameZomSetting.GetInstance().dailyTaskController.isAllCollect() )
			{
				dailyTaskBtn.SetActive(true);
			}
			
			onlineRewardBtn.SetActive(false);
			
			if( GameZomSetting.GetInstance ( ).dailyTaskController.hasCompletedMissionButNotGetReward() )
			{
			}
			
			
			if( CountdownTimer.IsEnd() )
			{
			}
			else
			{
				onlineRewardBtn.transform.localRotation = Quaternion.identity;
			}
			
		}
		else
		{
			if( GameZomSetting.GetInstance().playerConfiguration.tutorialsState <= 15 )
			{
				loadFromFirstLoad = false;
				
				GameObject go = null;
				go = ( Instantiate( killAllMapButton ) as GameObject);
				go.name = "Tutorials_Story_0";
				
				go.transform.parent = mapButtonPanel;
				go.transform.localScale = new Vector3(1,1,1);
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = new Vector3(0,0,-1);
				go.GetComponent<MapButton>().missionIndex = 0;
				
			}
			else
			{
				loadFromFirstLoad = false;
				GameObject go = null;
				go = ( Instantiate( killAllMapButton ) as GameObject);
				go.name = "Tutorials_Story_1";
				
				go.transform.parent = mapButtonPanel;
				go.transform.localScale = new Vector3(1,1,1);
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = new Vector3(0,0,-1);
				go.GetComponent<MapButton>().missionIndex = 1;
			}
		}
		
		// A UserWeapon handed over by the previous scene shows the new-weapon notice, and
		// transmitObject is cleared so a later Start does not repeat it.
		if( LevelController.GetInstance().transmitObject != null && LevelController.GetInstance().transmitObject is UserWeapon )
		{
			newWeaponNotification.gameEntry = this;
			newWeaponNotification.setWeaponInfo ( ( UserWeapon ) LevelController.GetInstance().transmitObject);
			newWeaponNotification.gameObject.SetActive ( true );
			
			LevelController.GetInstance().transmitObject = null;
			
			loadFromFirstLoad = false;
		}
		else
		{
			bool rateFlag = false;

			if( loadFromFirstLoad == false )
			{
			}
			
			if( rateFlag == false && GameZomSetting.GetInstance().needPopupSpecialOff )
			{
			}
		}
		
		if( GameZomSetting.GetInstance().hasNewWeapon() )
		{
		}
		
		// The spinner badge shows only while free spins remain.
		if(GameZomSetting.GetInstance().playerConfiguration.freeSpinCount > 0)
		{
			spinnerNewSignObject.SetActive(true);	
		}
		else
		{
			spinnerNewSignObject.SetActive(false);
		}
        // At most one offer path runs here, because checkOfferGift is tried only when no fail
        // recommendation was shown.
        bool recommendWeapon = checkFailRecommend();
        if (!recommendWeapon)
        {
            checkOfferGift();
        }
        CheckGiftBtnShow();
	}
	
	//for closing
	void OnDestroy()
	{
	}
	void CheckGiftBtnShow()
	{
        // The big gift button is always shown; the special offer button appears once
        // completecntbyMpFive reaches 1.
        btnBigGift.SetActive(true);
        if (GameZomSetting.GetInstance().completecntbyMpFive < 1)
        {
            btnSpecialOff.SetActive(false);
        }
        else
        {
            btnSpecialOff.SetActive(true);
        }
	}
	
	
	public void tryEquipAutomatic(WeaponConfiguration.ShopItem item)
	{
		GameZomSetting.GetInstance().tryEquipCharacter( item );
	}
	
	// Update is called once per frame
	void Update () 
	{   
        // Escape saves the settings when the key is released.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameZomSetting.GetInstance().save();
        }   
		if( startOpenTimer )
		{
			// Example: with OpenTrigger at 4 and 0.5 s frames, the dialog opens on the eighth
			// frame, and the timer stops so it fires once per press.
			giftOpenTimer += Time.deltaTime;
			if( giftOpenTimer >= OpenTrigger )
			{	
				giftOpenTimer = 0;
				startOpenTimer = false;
				OpenGiftDialog();
			}
		}
		// While the countdown runs, the online reward button's rotation is reset to identity every
		// frame.
		if( CountdownTimer.IsEnd() )
		{
		}
		else
		{
			onlineRewardBtn.transform.localRotation = Quaternion.identity;
		}
	}
	
	public void updateData()
	{	
		// At tutorial state 48 or less nothing is refreshed, not even the top bar.
		if( GameZomSetting.GetInstance().playerConfiguration.tutorialsState > 48 )
		{
			specialOffBtn.SetActive(false);
			if(	!GameZomSetting.GetInstance().dailyTaskController.isAllCollect() )
			{
				dailyTaskBtn.SetActive(true);
			}
			else
			{
				dailyTaskBtn.SetActive(false);
			}
			
			onlineRewardBtn.SetActive(false);
			
			if( GameZomSetting.GetInstance ( ).dailyTaskController.hasCompletedMissionButNotGetReward() )
			{
			}
			
			
			if( !CountdownTimer.IsEnd() )
			{

			}
			topBarLogic.updateUserInfo();
		}
	}
	
	public void updateTopBar()
	{
		topBarLogic.updateUserInfo();
	}

	void OnApplicationQuit()
	{

	}

	#endregion
	
}
