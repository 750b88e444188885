/*
 * Drives the in-game sniper HUD. It takes button, key and item-slot callbacks and passes gameplay
 * actions on to playerPropsManager, or by SendMessage to itemMessageReciever. It also keeps the
 * helper overlays, the switch button and the item slots in step with the shared GameZomSetting
 * singleton. Most actions are checked against storyController.isOver, so they do nothing once the
 * story has ended. updateData is the central refresh: Start calls it after making this object the
 * callback of each item slot, and every action that changes equipment or consumables calls it
 * again. OnPause creates a pause panel that reports back through IPauseCallback, and isPauseUIOn
 * blocks a second panel until OnContinue clears it.
 */
using UnityEngine;
using System;

public class SnipUIManager : MonoBehaviour,IPauseCallback,IUIItemSlotCallback
{
	/// <summary>
	/// Receives item actions by method name through SendMessage, such as "throwNormalGrenade" or
	/// "timeFreeze", so its components need methods with exactly these names.
	/// </summary>
	public GameObject itemMessageReciever;
	public GameObject grenadeBtnObject;
	public Transform pauseUI;
	public Transform pauseUIParent;
	public PlayerPropsManager playerPropsManager;
	public GameObject healthGameObject;
	public GameObject proofGameObject;
	public GameObject killNumObject;
	public GameObject missionTimeObject;
	public GameObject warningObject;
	public Transform warningObjectParent;
	/// <summary>
	/// Indexed in parallel with playerConfiguration.itemSlots in updateData, so it needs at least
	/// as many entries as the configuration has slots.
	/// </summary>
	public SnipUIItemSlot[] itemSlots;
	public HurtFadeController hurtFadeController;
	public GameObject successSignObject;
	public GameObject failedSignObject;
	public GameObject[] hideUIs;
	public NewZombieTypeController newZombieTypeController;
	public StoryController storyController;
	public HurtDirectorController hurtDirectorController;
	public HeadShotUIController headShotUIController;
	public KillStreakUIController killStreakUIController;
	public GameObject flyGoldOriginal;
    public bool hasProof = false;
    public CrossHairManager crossHairManager;
    public MissionNotificationController missionNotificationController;
    public GameObject ammoObject;

    public DogBitController dogBitController;
    public ClawController clawController;

    public GameObject switchWeaponHelperLeft;
    public GameObject switchWeaponHelperRight;
    public GameObject aimWeaponHelperLeft;
    public GameObject aimWeaponHelperRight;
    public GameObject switchBtn;
    public GameObject luckOfAmmoNotify;
    public AudioClip alertClip;

    /// <summary>
    /// While true, updateData shows the aim hint on the side chosen by isLeftHandAim. OnAim clears
    /// it on the first aim.
    /// </summary>
    public bool showAimHelper = false;

    public bool showZombieAttractHelper = false;
    public GameObject zombieAttractHelper;

	/// <summary>
	/// updateData binds throwGrenade to whichever throw method matches the configured grenade id.
	/// _throwGrenade calls it.
	/// </summary>
	private delegate void ThrowGrenade();//投掷手雷
	private ThrowGrenade throwGrenade;

    public AudioClip btn1;
    public AudioClip btn2;
    public AudioClip back;

	public SFSM_Sniper_Zombie.StoryEnemyType enemyType { get; set; }
	public bool isEndlessSniper { get; set; }
	/// <summary>
	/// Read through from playerPropsManager each time. Update compares it with lastShowLuckAmmo to
	/// find the frames where it changes.
	/// </summary>
	public bool showLuckAmmo {
		get {
			return playerPropsManager.showLuckAmmo;
		}
	}
	public void _throwGrenade() 
	{//手雷
		if (!storyController.isOver)
		{
			throwGrenade();
		}
	}

    /// <summary>
    /// Setting this to true also raises showZombieAttractHelper, while setting it to false leaves
    /// that flag as it was. While it is true, updateData puts the attract item alone into slot 0.
    /// </summary>
    public bool showZombieAttractToturial 
    {
        get 
        {
            return _showZombieAttractToturial;
        }
        set 
        {
            _showZombieAttractToturial = value;
            if (_showZombieAttractToturial) 
            {
                showZombieAttractHelper = true;
            }
        }
    }

    private bool _showZombieAttractToturial = false;
    private bool isPauseUIOn;
    private bool isNewZombieTypeControllerOn;
    private UserWeapon currentWeapon;
    /// <summary>
    /// The value of showLuckAmmo from the previous Update, used to detect rising and falling edges.
    /// </summary>
    private bool lastShowLuckAmmo;

	public void GotHurt (float angle)
	{
		hurtDirectorController.GotHurt(angle);
	}

	public void hideNewZombieTypeController ()
	{
		if (isNewZombieTypeControllerOn){
		}
	}

	//开火瞄准,只适用于狙击枪等
	public void OnAim ()
	{
		// The aim helper is cleared outside the isOver check, so an aim after the story ends still
		// hides it.
		if (!storyController.isOver)
		{
			playerPropsManager.OnAim();

		}
        if (showAimHelper) 
        {
            showAimHelper = false;
            updateData();
        }
	}

	//购买子弹,只适用于非近战武器,但已有金枪弹药的不会有效
	public void OnBuyAmmo()
	{
        // buyAmmo is the last operand, so short-circuit evaluation calls it only when the weapon
        // is not melee, no golden clip id is set and current ammo is below 999. currentWeapon is
        // set only by OnChangeWeapon, which must run before this.
        if (!currentWeapon.isMelee &&
            GameZomSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length <= 0 &&
            playerPropsManager.currentAmmo() < 999 &&
            GameZomSetting.GetInstance().buyAmmo(currentWeapon))
        {
            playerPropsManager.updateWeaponAmmo();
        }
	}

	//修改火速
	public void OnChangeFireRate (float fireRate)
	{
		headShotUIController.fireRate = fireRate;
	}

	//切换武器
	public void OnChangeWeapon (string name)
	{
		// Keeps the weapon object for OnBuyAmmo and stores the name in the shared settings for
		// other screens.
		currentWeapon = GameZomSetting.GetInstance().weaponWithName(name);
		GameZomSetting.GetInstance().curWpName = name;
	}

	//退出暂停界面->游戏
	public void OnContinue ()
	{
		// Clearing the flag lets OnPause open a panel again. The pause panel's OnClose calls this.
		isPauseUIOn = false;
		if (playerPropsManager != null)
		{
			playerPropsManager.OnContinue();
		}
	}

	public void OnExit ()
	{
        // Exit is honored only once tutorialsState is above 48. Otherwise the call does nothing,
        // and the pause panel stays open.
        if (GameZomSetting.GetInstance().playerConfiguration.tutorialsState > 48)
        {
            Time.timeScale = 1;//这个是防止从教学中退回后Time依然为0而添加的。
            playerPropsManager.OnGameExit();
            LevelController.GetInstance().loadLevelWithClearAndLoadingScen("GamePanel");
        }
	}

	//被攻击
	public void OnHurt (int hp)
	{
		hurtFadeController.startHurt(hp);
	}

	public void OnNoAmmo()
	{
	}

	//暂停
	public void OnPause ()
	{
		// Allows one panel at a time. The panel is also skipped when this HUD is inactive or the
		// story is over.
		if (!isPauseUIOn)
		{
			if (gameObject.activeSelf && !storyController.isOver)
			{
				Transform pauseTransform = Instantiate(pauseUI) as Transform;
				pauseTransform.gameObject.name = "PauseUI_C";
				pauseTransform.parent = pauseUIParent;
				pauseTransform.localScale = new Vector3(1,1,1);
				// Parented under pauseUIParent at unit scale with local z -15. OnTutorialsPause
				// places its panel at z 0 instead.
				pauseTransform.localPosition = new Vector3(0,0,-15);
				
				pauseTransform.gameObject.SetActive(true);
				// The panel sends close, exit and settings changes back here through this
				// reference.
				pauseTransform.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
				if (playerPropsManager != null)
				{
					playerPropsManager.OnPause();
				}
				
				isPauseUIOn = true;
			}
		}
	}

	//换子弹
	public void OnReload ()
	{
        if (!storyController.isOver)
		{
            playerPropsManager.OnReload();
		}
	}

	//使用,鼠标按下动作
	private void OnStartFire_Mouse ()
	{
		if (!storyController.isOver)
		{
			playerPropsManager.OnStartFire();
		}
	}

	//使用,按下动作
	public void OnStartFire ()
	{
		OnStartFire_Mouse();
	}

	private void OnStopFire_Mouse ()
	{
		playerPropsManager.OnStopFire();
	}

	public void OnStopFire()
	{
		OnStopFire_Mouse();
	}

	public void OnSwipWeapon ()//切换主副武器
	{
		if (!storyController.isOver)
		{
			playerPropsManager.OnSwipWeapon();
            GameZomSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper = false;
            updateData();
		}
	}

	/// <summary>
	/// Opens the same panel as OnPause, but it neither checks nor sets isPauseUIOn and does not
	/// call playerPropsManager.OnPause.
	/// </summary>
	public void OnTutorialsPause ()
	{
		if (!storyController.isOver)
		{
			Transform pauseTransform = Instantiate(pauseUI) as Transform;
			pauseTransform.gameObject.name = "PauseUI_C";
			pauseTransform.parent = pauseUIParent;
			pauseTransform.localScale = new Vector3(1,1,1);
			pauseTransform.localPosition = new Vector3(0,0,0);
			
			pauseTransform.gameObject.SetActive(true);
			pauseTransform.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
		}
	}

	public void OnUpdateAmmo (int ammo, int max, bool isInfinity, bool hasGoldenClip)
	{
		return;
	}

	public void OnUpdateHp(float healthRate, float proofRate)
	{
		// A negative proofRate means there is no proof bar: that bar is hidden and the health bar
		// moves to local y -30. Zero or positive values leave the layout unchanged.
		if (proofRate < 0)
        {
            proofGameObject.SetActive(false);
            healthGameObject.transform.localPosition = new Vector3(healthGameObject.transform.localPosition.x, -30, 0);
		}
	}

	public void OnUpdateKillNum (int num,int sum)
	{
		return;
	}

	public void OnUpdateKillStreak (int num)
	{
		killStreakUIController.ShowKillStreak(num);
	}
    public void OnUpdateLeftHandAimState(bool isOn) 
    {
        // The pause panel has already written isLeftHandAim. The LeftRightUIController on this
        // object refreshes first, then updateData re-picks the helper sides.
        LeftRightUIController leftRightController = this.GetComponent<LeftRightUIController>();
        leftRightController.OnUpdateDate();
        updateData();
    }

	public void OnUpdateMusicState(bool isOn)
	{
		playerPropsManager.updateMusicState();
	}

	public void OnUpdateOil (float ammo, bool hasGoldenClip)
	{
	}
	
    public void OnUpdateSensitivity(float val)
    {
        playerPropsManager.OnUpdateSensitivity();
    }

    public void OnUpdateSoundState(bool isOn)
	{
		if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
		{
		}
	}

	public void OnUpdateTime (float time)
	{
		// Negative times are clamped to zero before formatting. Example: 125.7 becomes 125,
		// minString "2", secInt 5, and secString is padded to "05".
		if (time<0)
		{
			time = 0;
		}
	
		int theTime = (int)(time);
		string minString = (theTime/60).ToString();
		int secInt = theTime%60;
		string secString = secInt.ToString();
		if (secInt<10)
		{
			secString = "0"+secString;
		}

        return;
	}

	public void OnUpdateWeapon (string name)
	{
	}

	//使用物品回调
	public void OnUserItem (WeaponConfiguration.ShopItem item) 
	{
		// Each item type has its own if-block that maps it to a message name. updateData runs
		// after every use, as long as the story is not over.
		if (!storyController.isOver)
		{
			if ( item is WeaponConfiguration.HeadLargen )
			{
				itemMessageReciever.SendMessage("useHeadLargen");
			}
			if ( item is WeaponConfiguration.HealthRecover )
			{
				itemMessageReciever.SendMessage("healthRecover");
			}

			if (item is WeaponConfiguration.TimeFreeze)
			{
				itemMessageReciever.SendMessage("timeFreeze");
			}

			if (item is WeaponConfiguration.ZombieAttractTarget)
			{
				itemMessageReciever.SendMessage("throwZombieAttracTarget");
				// Using the attract item ends its tutorial hint.
				if (showZombieAttractHelper)
                {
                    showZombieAttractHelper = false;
                    updateData();
                }
			}
			if (item is WeaponConfiguration.NormalGrenade)
			{
				itemMessageReciever.SendMessage("throwNormalGrenade");
			}
			if (item is WeaponConfiguration.HighGrenade)
			{
				itemMessageReciever.SendMessage("throwHighGrenade");
			}
			if (item is WeaponConfiguration.BurnGrenade)
			{
				itemMessageReciever.SendMessage("throwBurnGrenade");
			}
			updateData();
		}
	}

	public void PlayButton1Sound()
    {
		// Each button sound plays only when isSoundOn is set, at the player's position, through
		// PlayClipAtPoint.
		if ( GameZomSetting.GetInstance().playerConfiguration.isSoundOn ) 
		{ 
		   AudioSource.PlayClipAtPoint( btn1 , playerPropsManager.transform.position); 
		}
	}
	public void PlayButton2Sound()
    {

		if ( GameZomSetting.GetInstance().playerConfiguration.isSoundOn ) 
		{ 
			AudioSource.PlayClipAtPoint( btn2 , playerPropsManager.transform.position); 
		}
	}

	public void PlayButtonBackSound( )
    {
		if ( GameZomSetting.GetInstance().playerConfiguration.isSoundOn ) 
		{ 
			AudioSource.PlayClipAtPoint( back , playerPropsManager.transform.position); 
		}
	}

	public void setStoryType (SFSM_Sniper_Zombie.StoryType type,SFSM_Sniper_Zombie.StoryEnemyType enmyType)
	{
		// Kill-count missions hide the time display. Every other story type hides the kill
		// counter.
		if (type == SFSM_Sniper_Zombie.StoryType.BY_KILL_NUM)
		{
			missionTimeObject.SetActive(false);
		}
		else
		{
			killNumObject.SetActive(false);
		}

		if (enmyType == SFSM_Sniper_Zombie.StoryEnemyType.COMMON)
		{
		}
		enemyType = enmyType;
	}

	public void setTouchDisable()
	{
	}

    public void ShowBit() 
    {
        dogBitController.ShowBit();
    }

    public void ShowClaw(bool isLeft) 
    {
        clawController.ShowClaw(isLeft);
    }

    public void ShowFailedSignObject()
    {
		// Disables the HurtFadeController found on this GameObject, not the hurtFadeController
		// field, before the sign appears.
		this.GetComponent<HurtFadeController>().enabled = false;
		foreach (GameObject go in hideUIs)
        {
		}
		failedSignObject.SetActive(true);
	}

	public void ShowHeadShot (int gold)
	{
		headShotUIController.ShowHeadShot(gold);
		// The head-shot sound starts only if it is not already playing and sound is on, so rapid
		// head shots don't restart it.
		if (!playerPropsManager.headShootSource.isPlaying)
		{
			if ( GameZomSetting.GetInstance().playerConfiguration.isSoundOn ) 
			{
				playerPropsManager.headShootSource.Play();
			}
		}
	}

	public void showMissionWords (string[] words)
	{
        // words needs at least one element, because words[0] is read for the log line.
        Debug.Log("showMissionWords:" + words.Length + " 1:" + words[0]);
        missionNotificationController.ShowNotification(words);
	}

	public void ShowNewZombieTypeController (string[] zombies)
	{
		isNewZombieTypeControllerOn = true;
		newZombieTypeController.gameObject.SetActive(true);
		newZombieTypeController.snipUIManager = this;
	}

	public void ShowSuccessSignObject()
    {
		this.GetComponent<HurtFadeController>().enabled = false;
		foreach (GameObject go in hideUIs)
        {
		}
		successSignObject.SetActive(true);
	}

	public void showWarningWord (string word)
	{
		// Each call adds a new warning instance at the origin of warningObjectParent, at unit
		// scale.
		GameObject warning = Instantiate(warningObject) as GameObject;
		warning.transform.parent = warningObjectParent;
		warning.transform.localPosition = new Vector3(0,0,0);
		warning.transform.localScale = new Vector3(1,1,1);
	}

	void Start ()
	{
        isPauseUIOn = false;
		isEndlessSniper=false;
		foreach (SnipUIItemSlot itemSlot in itemSlots)
		{
			// Makes slot presses come back to this manager before the first refresh fills the
			// slots.
			itemSlot.iUIItemSlotCallback = this;
		}
        updateData();
	}

	/// <summary>
	/// Bound to throwGrenade by updateData when the burn grenade is the configured one. The high
	/// and normal grenade methods below follow the same pattern.
	/// </summary>
	public void throwBurnGrenade ()
	{//燃烧手雷
		if (!storyController.isOver)
		{
			itemMessageReciever.SendMessage("throwBurnGrenade");
            updateData();
		}
	}

	public void throwHighGrenade ()
	{//高爆手雷
		if (!storyController.isOver)
		{
			itemMessageReciever.SendMessage("throwHighGrenade");
            updateData();
		}
	}

	public void throwNormalGrenade ()
	{//普通手雷
		if (!storyController.isOver)
		{
			itemMessageReciever.SendMessage("throwNormalGrenade");
            updateData();
		}
	}

	void Update ()
	{
		// Escape opens the pause panel, but only after the tutorials are over.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
            if (GameZomSetting.GetInstance().isTutorialsOver)
            {
                OnPause();
            }
		}

        // On a rising edge of showLuckAmmo, the notice is shown at most twice in all, counted in
        // the saved configuration. Example: with a count of 0 it shows and the count becomes 1,
        // then 2 on the next edge; after that it stays hidden.
        if (!lastShowLuckAmmo && showLuckAmmo && GameZomSetting.GetInstance().isTutorialsOver)
        {
            if (GameZomSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes < 2)
            {
                luckOfAmmoNotify.SetActive(true);
                GameZomSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes++;
            }

        }

        // On a falling edge the notice is hidden, whether or not it was shown.
        if (lastShowLuckAmmo && !showLuckAmmo)
        {
            luckOfAmmoNotify.SetActive(false);
        }
        lastShowLuckAmmo = showLuckAmmo;
		return;
	}

    void ProcessEventAboutShoot()
    {
        float offsetYFire = 80f;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (
                touch.phase == TouchPhase.Began
                  || touch.phase == TouchPhase.Stationary
                  || touch.phase == TouchPhase.Moved
                 )
            {
            }
            else
            {
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                }
            }
        }
    }

	public void updateData ()
	{
        // The switch helper needs a second weapon and the shouldShowSwitchBtnHelper flag.
        // Left-hand aim shows the right helper, the opposite of the aim helper below, where
        // left-hand aim shows the left one.
        if (GameZomSetting.GetInstance().secondWeapon != null &&
            GameZomSetting.GetInstance().playerConfiguration.shouldShowSwitchBtnHelper)
        {
            if (GameZomSetting.GetInstance().playerConfiguration.isLeftHandAim) 
            {
                switchWeaponHelperLeft.SetActive(false);
                switchWeaponHelperRight.SetActive(true);
            }
            else 
            {
                switchWeaponHelperRight.SetActive(false);
                switchWeaponHelperLeft.SetActive(true);
            }
        }
        else 
        {
            switchWeaponHelperRight.SetActive(false);
            switchWeaponHelperLeft.SetActive(false);
        }

        if (showAimHelper) 
        {
            if (GameZomSetting.GetInstance().playerConfiguration.isLeftHandAim) 
            {
                aimWeaponHelperLeft.SetActive(true);
                aimWeaponHelperRight.SetActive(false);
            }
            else 
            {
                aimWeaponHelperLeft.SetActive(false);
                aimWeaponHelperRight.SetActive(true);
            }
        }
        else 
        {
            aimWeaponHelperLeft.SetActive(false);
            aimWeaponHelperRight.SetActive(false);
        }

        // The switch button appears only when both a main and a second weapon exist.
        if (GameZomSetting.GetInstance().secondWeapon == null || GameZomSetting.GetInstance().mainWeapon == null)
        {
            switchBtn.SetActive(false);
        }
        else 
        {
            switchBtn.SetActive(true);
        }

        // The grenade id is compared with the normal, high and burn ids in turn. If none match, an
        // error is logged and throwGrenade keeps its previous binding.
        String currentGrenadeId = GameZomSetting.GetInstance().playerConfiguration.grenade.itemId;
        WeaponConfiguration.ShopItem grenadeItem = null;
        if (currentGrenadeId == GameZomSetting.GetInstance().weaponConfiguration.normalGrenade.id) 
        {
            grenadeItem = GameZomSetting.GetInstance().weaponConfiguration.normalGrenade;
            throwGrenade = throwNormalGrenade;
        }
        else if (currentGrenadeId == GameZomSetting.GetInstance().weaponConfiguration.highGrenade.id) 
        {
            grenadeItem = GameZomSetting.GetInstance().weaponConfiguration.highGrenade;
            throwGrenade = throwHighGrenade;
        }
        else if (currentGrenadeId == GameZomSetting.GetInstance().weaponConfiguration.burnGrenade.id) 
        {
            grenadeItem = GameZomSetting.GetInstance().weaponConfiguration.burnGrenade;
            throwGrenade = throwBurnGrenade;
        }
        else 
        {
            Debug.LogError("Empty grenade");
        }
        if (grenadeItem != null) 
        {
        }

        // Normal path: each configured slot with a non-empty id is shown. Its item is looked up
        // among four consumable ids, and an id that matches none gives the slot a null item.
        if (!showZombieAttractToturial)
        {
            for (int i = 0; i < GameZomSetting.GetInstance().playerConfiguration.itemSlots.Length; i++)
            {
                PlayerConfiguration.EquipSlot slot = GameZomSetting.GetInstance().playerConfiguration.itemSlots[i];
                if (slot != null && slot.itemId != null && slot.itemId.Length > 0)
                {
                    WeaponConfiguration.ShopItem item = null;
                    if (slot.itemId == GameZomSetting.GetInstance().weaponConfiguration.headLargen.id)
                    {
                        item = GameZomSetting.GetInstance().weaponConfiguration.headLargen;
                    }
                    if (slot.itemId == GameZomSetting.GetInstance().weaponConfiguration.healthRecover.id)
                    {
                        item = GameZomSetting.GetInstance().weaponConfiguration.healthRecover;
                    }
                    if (slot.itemId == GameZomSetting.GetInstance().weaponConfiguration.timeFreeze.id)
                    {
                        item = GameZomSetting.GetInstance().weaponConfiguration.timeFreeze;
                    }
                    if (slot.itemId == GameZomSetting.GetInstance().weaponConfiguration.zombieAttractTarget.id)
                    {
                        item = GameZomSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
                    }
                    itemSlots[i].gameObject.SetActive(true);
                    itemSlots[i].item = item;
                    itemSlots[i].updateData();
                    // The check is added only when the slot has none yet, so repeated refreshes
                    // don't stack copies. It gets playerPropsManager as its state source.
                    if (itemSlots[i].gameObject.GetComponent<CheckHealthRecoverBtn>() == null && item == GameZomSetting.GetInstance().weaponConfiguration.healthRecover)
                    {
                        itemSlots[i].gameObject.AddComponent<CheckHealthRecoverBtn>().iPlayerState = playerPropsManager;
                    }
                }
                else
                {
                    itemSlots[i].gameObject.SetActive(false);
                }
            }

            zombieAttractHelper.SetActive(false);
        }
        else 
        {
            // Tutorial path: only slot 0 is shown, holding the attract item. The overlay follows
            // showZombieAttractHelper.
            for (int i = 0; i < GameZomSetting.GetInstance().playerConfiguration.itemSlots.Length; i++) 
            {
                if (i == 0)
                {
                    itemSlots[i].gameObject.SetActive(true);
                    itemSlots[i].item = GameZomSetting.GetInstance().weaponConfiguration.zombieAttractTarget;
                    itemSlots[i].updateData();
                }
                else 
                {
                    itemSlots[i].gameObject.SetActive(false);
                }
                
            }
            if (showZombieAttractHelper) 
            {
                zombieAttractHelper.SetActive(true);
            }
            else 
            {
                zombieAttractHelper.SetActive(false);
            }
        }
	}
}
