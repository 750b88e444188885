/*
 * Shows the endless-sniper results screen. Start reads a MissionReward from
 * LevelController.transmitObject, or builds one from the test fields. startInit then grades the
 * wave, credits resources and experience to the shared GameZomSetting player configuration, and
 * saves. Timed coroutines then reveal the rank, the divider and the touch prompt. If the
 * experience raised the player level and an award exists for that level, the level-up panel is
 * shown and its award is granted. Otherwise closing is allowed at once. A left mouse press in
 * Update calls OnClose, which loads "GamePanel" only after canClose is set.
 */
using UnityEngine;
using System.Collections;

public class EndlessScoreViewController : MonoBehaviour {


    private Vector3 xpGameObjectPosition;
    private float XPRate;
	private Resource totalResource;
    private Vector3 missionTimeGameObjectPosition;
    private int originalLevel;
    private Resource zombieKillAddResource;
    private MissionReward missionReward;
    private int level;
    private Vector3 killsGameObjectPosition;
    private Vector3 headshotsGameObjectPosition;
    private Resource headshotAddResource;
    private bool hasLevelup;
    private Vector3 downObjectPosition;
    private float originalXPRate;
    /// <summary>
    /// testExp, testMissionTime, testKills and testHeadshots fill a MissionReward in Start only
    /// when none arrives through LevelController.transmitObject.
    /// </summary>
    public int testExp = 200;
    public int testMissionTime=100;
    public int testKills = 20;
    public int testHeadshots = 10;
    public float testOriginalXpRate = 0.3f;
    public float testAddedXpRate = 0.3f;
    /// <summary>
    /// Runs last in the reveal sequence. It fires 2.5 s after Start, once the rank has appeared at
    /// 1.2 s, and it reads hasLevelup and originalLevel, which startInit has already set.
    /// </summary>
    IEnumerator downAnimation()
    {
       
       
        yield return new WaitForSeconds (2.5f);

        dividerObject.SetActive (true);

        yield return new WaitForSeconds (0.3f);

        // Looks up the equipped glove's id in the glove settings, and a null result hides the
        // glove sign.
        WeaponConfiguration.Glove g = GameZomSetting.GetInstance ().gloveWithId (GameZomSetting.GetInstance ().playerConfiguration.glove.itemId);
        if (g == null) {
            gloveSignObject.SetActive (false);
        }
        
        touchToContinueSprite.SetActive (true);
        
        // The check Length > originalLevel keeps the index below in range. Any originalLevel of 1
        // or more gives index originalLevel-1, which is less than Length.
        if (hasLevelup&&GameZomSetting.GetInstance().levelupAwardConfiguration.levelupAwards.Length>originalLevel)
        {
            levelUpNotificationObject.SetActive (true);

		// The award index is the old level minus one, clamped at zero. For example, originalLevel
		// 3 picks levelupAwards[2], and originalLevel 0 picks levelupAwards[0].
		int tLevel=originalLevel-1;
		if(tLevel<0)

		{
		
			tLevel=0;
		
		}

				// The award and the back-reference are assigned before updateData runs on the
				// panel.
				levelUpNotificationObject.GetComponent<LevelupController>().award = GameZomSetting.GetInstance().levelupAwardConfiguration.levelupAwards[tLevel];
				levelUpNotificationObject.GetComponent<LevelupController>().scoreControllerGameObject = this.gameObject;
				levelUpNotificationObject.GetComponent<LevelupController>().updateData();

			// The award's items, gold and cash are credited to the player when the panel opens.
			// canClose stays false in this branch, so OnLevelupClosed has to be called before the
			// screen can close.
			GameZomSetting.GetInstance().rewardItems(levelUpNotificationObject.GetComponent<LevelupController>().award.item,levelUpNotificationObject.GetComponent<LevelupController>().award.itemNum);
			GameZomSetting.GetInstance().addResource(new Resource(levelUpNotificationObject.GetComponent<LevelupController>().award.gold,levelUpNotificationObject.GetComponent<LevelupController>().award.cash));



        } else {
            // With no level-up, closing is enabled right after the touch prompt appears.
            canClose = true;
        }
    }
    
	/// <summary>
	/// The move coroutines only wait: 0.7 s then 0.3 s here, and single waits of 0.6, 0.5 and 0.8 s
	/// below, plus 0.3 s in moveKills. They have no other effect.
	/// </summary>
	IEnumerator moveHeadshots()
	{
		yield return new WaitForSeconds (0.7f);


	
		yield return new WaitForSeconds (0.3f);
		
	}
    IEnumerator moveKills()
    {
        yield return new WaitForSeconds(0.6f);
        

        yield return new WaitForSeconds(0.3f);
    }

    IEnumerator moveMissionTime()
    {
        yield return new WaitForSeconds(0.5f);
    }
    IEnumerator moveXp()
    {
        yield return new WaitForSeconds(0.8f);
    }
    public GameObject rankGameObject;

    public GameObject missionTimeGameObject;
    public GameObject killsGameObject;
    public GameObject headshotsGameObject;
    public GameObject xpGameObject;
    public GameObject touchToContinueSprite;
    public GameObject downObject;

    public GameObject dividerObject;
    /// <summary>
    /// This gates OnClose. It is set by downAnimation when there is no level-up, or by
    /// OnLevelupClosed.
    /// </summary>
    public bool canClose;

    public ScoreSlotItem goldSlot;
    public ScoreSlotItem cashSlot;
    public ScoreSlotItem itemSlot;
    
    
    public AudioClip moveInClip;
    public AudioClip scoreClip;
    public AudioSource numAudioSource;
    public AudioClip levelUpClip;
    public GameObject levelUpNotificationObject;

    public GameObject gloveSignObject;

    public void OnClose()
    {
        // Presses before canClose is set are ignored, so clicking during the reveal does nothing.
        if (canClose)
        {
			Debug.Log("OnClose");

			LevelController.GetInstance().loadLevelWithClearAndLoadingScen("GamePanel");
		}
    }

    public void OnLevelupClosed()
    {
        canClose = true;
    }
    
	// Use this for initialization
	void Start () {

        // WaitForSeconds in the coroutines runs on scaled time, so a timeScale left at 0 by
        // gameplay would stall the whole reveal.
        Time.timeScale = 1;
        // The as cast yields null when the passed object is not a MissionReward, and that null
        // triggers the test fallback.
        missionReward = LevelController.GetInstance().transmitObject as MissionReward;
        if (missionReward == null)
        {
            missionReward = new MissionReward();
            missionReward.time = testMissionTime;
            missionReward.kills = testKills;
            missionReward.headshots = testHeadshots;
            missionReward.exp = testExp;
            missionReward.isSuccess = true;
            missionReward.lostHP = 0;
            missionReward.endlessResource = new Resource(999, 999);

        }
        // startInit must run before the coroutines start, because downAnimation depends on the
        // hasLevelup and originalLevel values it computes.
        startInit();
		StartCoroutine (moveMissionTime ());
        StartCoroutine(moveKills());
        StartCoroutine(moveHeadshots());
        StartCoroutine(moveXp());
		StartCoroutine(wordAnimation());
        StartCoroutine(downAnimation());
		Screen.lockCursor = false;



		GameZomSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper = false;




	}

    void startInit()
    {
        MissionReward.Rank rank;
        // Grades the wave reached: 5 or less gives C, 6 to 20 gives B, 21 to 40 gives A, and above
        // 40 gives S. For example, wave 25 is rank A.
        if (missionReward.wave <= 5)
        {
            rank = MissionReward.Rank.C;
        }
        else if (missionReward.wave <= 20)
        {
            rank = MissionReward.Rank.B;
        }
        else if (missionReward.wave <= 40)
        {
            rank = MissionReward.Rank.A;
        }
        else
        {
            rank = MissionReward.Rank.S;
        }



        Resource missionResouce = missionReward.endlessResource;
        // Keeps the highest wave reached in endless sniper mode.
        if (missionReward.wave > GameZomSetting.GetInstance().playerConfiguration.maxEndlessSniperWave)
        {
            GameZomSetting.GetInstance().playerConfiguration.maxEndlessSniperWave = missionReward.wave;
        }

        ThirdPartUtil.CountlyEvent("ENDLESSSNIPER", "WAVE", missionReward.wave.ToString());
        zombieKillAddResource = missionReward.resource;
        headshotAddResource = new Resource(0, missionReward.headshotCash);
        // The total combines the endless resource, the kill resource and the headshot cash. Only
        // endlessResource is added to the player's resource here.
        totalResource = missionResouce + zombieKillAddResource + headshotAddResource;
        GameZomSetting.GetInstance().playerConfiguration.resource += missionResouce;

        Debug.Log("missionResouce:" + missionResouce.gold + "head:" + totalResource.gold + " zombieKillAddResource:" + zombieKillAddResource.gold);
        // The gold slot is hidden when the combined gold is zero or negative.
        if (totalResource.gold > 0)
        {

        }
        else
        {
            goldSlot.gameObject.SetActive(false);
        }

            // The item slot is hidden in every case.
            itemSlot.gameObject.SetActive(false);

        // Level and rate are read before the experience is added and again after it, so comparing
        // the two levels detects a level-up.
        originalXPRate = GameZomSetting.GetInstance().playerConfiguration.GetLevelRate();
        originalLevel = GameZomSetting.GetInstance().playerConfiguration.GetLevel();
        GameZomSetting.GetInstance().playerConfiguration.experience += missionReward.exp;
        XPRate = GameZomSetting.GetInstance().playerConfiguration.GetLevelRate();

        level = GameZomSetting.GetInstance().playerConfiguration.GetLevel();
        if (originalLevel < level)
        {
             // On a level-up, transmitObject is replaced with the checkNewWeapon result for the
             // level range, replacing the MissionReward stored there.
             LevelController.GetInstance ().transmitObject = GameZomSetting.GetInstance ().checkNewWeapon (originalLevel, level);
            
			hasLevelup = true;

        }
        else {
            hasLevelup = false;
        }
        Debug.Log("originalXPRate:" + originalXPRate + " " + XPRate + " " + GameZomSetting.GetInstance().playerConfiguration.experience + " " + originalLevel);

        float moveXDistance = 0;
        // The world positions are stored before the panels are moved below.
        missionTimeGameObjectPosition = missionTimeGameObject.transform.position;
        killsGameObjectPosition = killsGameObject.transform.position;
        headshotsGameObjectPosition = headshotsGameObject.transform.position;
        xpGameObjectPosition = xpGameObject.transform.position;
        downObjectPosition = downObject.transform.position;
        // Persists the best wave, the added resource and the experience changed above.
        GameZomSetting.GetInstance().save();


        // Each panel's local x is set to 0 while its y and z are kept.
        missionTimeGameObject.transform.localPosition = new Vector3(moveXDistance, missionTimeGameObject.transform.localPosition.y, missionTimeGameObject.transform.localPosition.z);
        killsGameObject.transform.localPosition = new Vector3(moveXDistance, killsGameObject.transform.localPosition.y, killsGameObject.transform.localPosition.z);
        headshotsGameObject.transform.localPosition = new Vector3(moveXDistance, headshotsGameObject.transform.localPosition.y, headshotsGameObject.transform.localPosition.z);
        xpGameObject.transform.localPosition = new Vector3(moveXDistance, xpGameObject.transform.localPosition.y, xpGameObject.transform.localPosition.z);


    }
	// Update is called once per frame
	void Update () 
	{
        if (Input.GetMouseButtonDown(0))
        {
            OnClose();
        }
	
	}



	/// <summary>
	/// Activates the rank display 1.2 s after Start, then waits 0.3 s.
	/// </summary>
	IEnumerator wordAnimation()
	{
		yield return new WaitForSeconds (1.2f);

		rankGameObject.SetActive (true);
		
		yield return new WaitForSeconds (0.3f);


	
	
	
	}
}
