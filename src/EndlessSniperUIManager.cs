/*
 * Connects the endless sniper mode's touch and UI events to EndlessSniperController and the HUD
 * widgets. Button and callback methods pass input to the controller, but only while the run is not
 * over and, for firing and zoom, only while the scope is shown. Pause and best-wave screens are
 * instantiated from prefabs, pause the controller and share the isPauseUIOn and isBestWaveOn flags
 * so that only one opens at a time. updateData rebuilds the grenade button, the item slots and the
 * helper overlays from GameZomSetting's player configuration, and it chooses which throw method
 * the grenade delegate calls. Update watches the controller's low-ammo flag and shows or hides a
 * notification when that flag changes.
 */
using System;
using System.Collections;
using UnityEngine;

public class EndlessSniperUIManager : MonoBehaviour, IPauseCallback, IUIItemSlotCallback
{
    /// <summary>
    /// Bound by updateData to one of the three throw methods, so _throwGrenade fires whichever
    /// grenade is equipped.
    /// </summary>
    private delegate void ThrowGrenade();

    public EndlessSniperController endlessSniperController;

    public GameObject itemMessageReciever;

    public GameObject grenadeBtnObject;

    public Transform pauseUI;

    public Transform pauseUIParent;

    public GameObject healthGameObject;

    public GameObject proofGameObject;

    public GameObject killNumObject;

    public GameObject missionTimeObject;

    public GameObject warningObject;

    public Transform warningObjectParent;

    public SnipUIItemSlot[] itemSlots;

    public HurtFadeController hurtFadeController;

    public GameObject successSignObject;

    public GameObject failedSignObject;

    public GameObject[] hideUIs;

    public NewZombieTypeController newZombieTypeController;

    public HurtDirectorController hurtDirectorController;

    public HeadShotUIController headShotUIController;

    public KillStreakUIController killStreakUIController;

    public GameObject flyGoldOriginal;

    public bool hasProof;

    public CrossHairManager crossHairManager;

    /// <summary>
    /// Remains unassigned until updateData finds a matching grenade id. When no id matches, it
    /// keeps its earlier value.
    /// </summary>
    private EndlessSniperUIManager.ThrowGrenade throwGrenade;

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

    public bool showAimHelper;

    public bool showZombieAttractHelper;

    public GameObject zombieAttractHelper;

    /// <summary>
    /// Backing field for showZombieAttractToturial, whose setter also raises
    /// showZombieAttractHelper.
    /// </summary>
    private bool _showZombieAttractToturial;

    public GameObject endlessSniper;

    public bool isShowingSniper;

    public EndlessSniperReloadViewController endlessSniperReloadViewController;

    public EndlessSniperScopeViewController endlessSniperScopeViewController;

    public GameObject flyingDamage;

    public Renderer muzzleFlashSniper;

    public Renderer muzzleFlashSVD;

    public GameObject bestWave;

    public Transform bestWaveParent;

    public AudioClip btn1;

    public AudioClip btn2;

    public AudioClip back;

    /// <summary>
    /// Set by OnPause and cleared by OnContinue. It keeps Escape or the pause button from stacking
    /// a second pause screen.
    /// </summary>
    private bool isPauseUIOn;

    private bool isNewZombieTypeControllerOn;

    /// <summary>
    /// True from ShowBestWave until OnBestWaveClose, and it blocks OnPause while the best-wave
    /// screen is up.
    /// </summary>
    private bool isBestWaveOn;

    /// <summary>
    /// Filled only by OnChangeWeapon, which must run before OnBuyAmmo reads it.
    /// </summary>
    private UserWeapon currentWeapon;

    /// <summary>
    /// The showLuckAmmo value from the previous frame, which Update uses to detect rising and
    /// falling edges.
    /// </summary>
    private bool lastShowLuckAmmo;

    public bool isEndlessSniper
    {
        get;
        set;
    }

    public SFSM_Sniper_Zombie.StoryEnemyType enemyType
    {
        get;
        set;
    }

    /// <summary>
    /// Read straight from the controller on every access, so Update sees the live value each frame.
    /// </summary>
    public bool showLuckAmmo
    {
        get
        {
            return this.endlessSniperController.showLuckAmmo;
        }
    }

    public bool showZombieAttractToturial
    {
        get
        {
            return this._showZombieAttractToturial;
        }
        // A true value also turns on the helper flag. A false value leaves the helper flag as it
        // was, so the overlay can stay up until the item is used.
        set
        {
            this._showZombieAttractToturial = value;
            if (this._showZombieAttractToturial)
            {
                this.showZombieAttractHelper = true;
            }
        }
    }

    /// <summary>
    /// Depends on updateData having assigned throwGrenade first.
    /// </summary>
    public void _throwGrenade()
    {
        if (!this.endlessSniperController.isOver)
        {
            this.throwGrenade();
        }
    }

    public void GotHurt(float angle)
    {
        this.hurtDirectorController.GotHurt(angle);
    }

    /// <summary>
    /// Turns off the sniper's colliders, clears isShowingSniper and puts the controller in
    /// non-scope mode. OnStartFire and OnUpdateFV check that flag, so firing and zoom input are
    /// ignored until showEndlessSniper runs.
    /// </summary>
    public void hideEndlessSniper()
    {
        Collider[] componentsInChildren = this.endlessSniper.GetComponentsInChildren<Collider>();
        Collider[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            Collider collider = array[i];
            collider.enabled = false;
        }
        this.isShowingSniper = false;
        this.endlessSniperController.changeToNonScopeMode();
    }

    /// <summary>
    /// Toggles between scope and non-scope mode based on isShowingSniper.
    /// </summary>
    public void OnAim()
    {
        if (this.isShowingSniper)
        {
            this.hideEndlessSniper();
        }
        else
        {
            this.showEndlessSniper();
        }
    }

    /// <summary>
    /// Resumes the controller paused by ShowBestWave and clears the flag so OnPause can open the
    /// pause screen again.
    /// </summary>
    public void OnBestWaveClose()
    {
        if (this.endlessSniperController != null)
        {
            this.endlessSniperController.OnContinue();
        }
        this.isBestWaveOn = false;
    }

    public void OnBuyAmmo()
    {
        // The purchase is tried only for a non-melee weapon, with no golden clip equipped (an
        // empty item id) and with fewer than 999 rounds in stock. buyAmmo decides whether the
        // purchase goes through.
        if (!this.currentWeapon.isMelee && GameZomSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length <= 0 && this.endlessSniperController.currentAmmo() < 999)
        {
            UnityEngine.Debug.Log("OnBuyAmmo");
            if (GameZomSetting.GetInstance().buyAmmo(this.currentWeapon))
            {
                Resource resource = this.currentWeapon.buyAmmoResource();
                // On success, a flying-gold effect plays a negative animation for the cash cost
                // taken from the weapon's buy-ammo resource, and then the controller refreshes its
                // ammo count.
                GameObject gameObject = UnityEngine.Object.Instantiate(this.flyGoldOriginal) as GameObject;
                gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                gameObject.GetComponent<FlyingGoldController>().startNegativeAnim(resource.cash, 0.5f);
                this.endlessSniperController.updateWeaponAmmo();
                if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                {
                    AudioSource.PlayClipAtPoint(Resources.Load("audio/buy_bullet") as AudioClip, this.endlessSniperController.transform.position);
                }
            }
        }
    }

    public void OnChangeFireRate(float fireRate)
    {
        this.headShotUIController.fireRate = fireRate;
    }

    public void OnChangeWeapon(string name)
    {
        this.currentWeapon = GameZomSetting.GetInstance().weaponWithName(name);
    }

    public void OnContinue()
    {
        // Cleared before the controller resumes so that a later OnPause can open a fresh pause
        // screen.
        this.isPauseUIOn = false;
        if (this.endlessSniperController != null)
        {
            this.endlessSniperController.OnContinue();
        }
    }

    public void OnExit()
    {
        this.endlessSniperController.endlessSniperSFSM.OnExit();
    }

    public void OnHurt(int hp)
    {
        this.hurtFadeController.startHurt(hp);
    }

    public void OnNoAmmo()
    {
    }

    /// <summary>
    /// The pause screen is placed at z -15, in front of the HUD. The best-wave screen uses -25. The
    /// pause screen's callback is pointed back here so that its continue and exit buttons reach
    /// OnContinue and OnExit.
    /// </summary>
    public void OnPause()
    {
        if (!this.isBestWaveOn && !this.isPauseUIOn)
        {
            Transform transform = UnityEngine.Object.Instantiate(this.pauseUI) as Transform;
            transform.gameObject.name = "PauseUI_C";
            transform.parent = this.pauseUIParent;
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localPosition = new Vector3(0f, 0f, -15f);
            transform.gameObject.SetActive(true);
            transform.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
            if (this.endlessSniperController != null)
            {
                this.endlessSniperController.OnPause();
            }
            this.isPauseUIOn = true;
        }
    }

    public void OnReload()
    {
        if (!this.endlessSniperController.isOver)
        {
            this.endlessSniperController.OnReload();
        }
    }

    public void OnReloadUI(float duration)
    {
        base.StartCoroutine(this.reloadUI(duration));
    }

    public void OnStartFire()
    {
        if (this.isShowingSniper)
        {
            this.endlessSniperController.OnStartFire();
        }
    }

    public void OnStopFire()
    {
        this.endlessSniperController.OnStopFire();
    }

    public void OnSwipWeapon()
    {
    }

    /// <summary>
    /// Opens the same pause prefab at z 0. Unlike OnPause, it does not pause the controller, does
    /// not set isPauseUIOn and does not check the best-wave flag.
    /// </summary>
    public void OnTutorialsPause()
    {
        if (!this.endlessSniperController.isOver)
        {
            Transform transform = UnityEngine.Object.Instantiate(this.pauseUI) as Transform;
            transform.gameObject.name = "PauseUI_C";
            transform.parent = this.pauseUIParent;
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.localPosition = new Vector3(0f, 0f, 0f);
            transform.gameObject.SetActive(true);
            transform.gameObject.GetComponent<SnipUIPauseManager>().iPauseCallback = this;
        }
    }

    public void OnUpdateAmmo(int ammo, int max, bool isInfinity, bool hasGoldenClip)
    {
        // The maximum is capped at 999, the same ceiling OnBuyAmmo checks.
        if (max > 999)
        {
            max = 999;
        }
        if (!isInfinity)
        {
            if (!hasGoldenClip)
            {
            }
        }
    }

    public void OnUpdateFV(float val)
    {
        if (this.isShowingSniper)
        {
            this.endlessSniperController.OnUpdateFV(val);
        }
    }

    public void OnUpdateHp(float healthRate, float proofRate)
    {
        // A zero rate becomes 1e-6, which is positive, so an empty proof bar stays visible. Only a
        // negative proofRate hides the proof bar and moves the health bar down to y -30.
        if (proofRate == 0f)
        {
            proofRate = 1E-06f;
        }
        if (healthRate == 0f)
        {
            healthRate = 1E-06f;
        }
        if (proofRate < 0f)
        {
            this.proofGameObject.SetActive(false);
            this.healthGameObject.transform.localPosition = new Vector3(this.healthGameObject.transform.localPosition.x, -30f, 0f);
        }
    }

    public void OnUpdateKillNum(int num, int sum)
    {
    }

    public void OnUpdateKillNumWithNoAnim(int num, int sum)
    {
    }

    public void OnUpdateKillStreak(int num)
    {
        this.killStreakUIController.ShowKillStreak(num);
    }

    public void OnUpdateLeftHandAimState(bool isOn)
    {
        base.GetComponent<LeftRightUIController>().OnUpdateDate();
        this.updateData();
    }

    public void OnUpdateMusicState(bool isOn)
    {
        this.endlessSniperController.updateMusicState();
    }

    public void OnUpdateOil(float ammo, bool hasGoldenClip)
    {
    }

    public void OnUpdateSensitivity(float val)
    {
    }

    public void OnUpdateSoundState(bool isOn)
    {
        if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
        {
        }
    }

    public void OnUpdateTime(float time)
    {
    }

    public void OnUpdateWeapon(string name)
    {
    }

    public void OnUserItem(WeaponConfiguration.ShopItem item)
    {
        // Each item is checked by its runtime type, and each match calls the named method through
        // SendMessage on itemMessageReciever's GameObject.
        if (item is WeaponConfiguration.HeadLargen)
        {
            this.itemMessageReciever.SendMessage("useHeadLargen");
        }
        if (item is WeaponConfiguration.HealthRecover)
        {
            this.itemMessageReciever.SendMessage("healthRecover");
        }
        if (item is WeaponConfiguration.TimeFreeze)
        {
            this.itemMessageReciever.SendMessage("timeFreeze");
        }
        if (item is WeaponConfiguration.ZombieAttractTarget)
        {
            this.itemMessageReciever.SendMessage("throwZombieAttracTarget");
            // Using the attract item ends its tutorial hint. The helper flag is cleared before
            // updateData so the overlay gets hidden.
            if (this.showZombieAttractHelper)
            {
                this.showZombieAttractHelper = false;
                this.updateData();
            }
        }
        if (item is WeaponConfiguration.NormalGrenade)
        {
            this.itemMessageReciever.SendMessage("throwNormalGrenade");
        }
        if (item is WeaponConfiguration.HighGrenade)
        {
            this.itemMessageReciever.SendMessage("throwHighGrenade");
        }
        if (item is WeaponConfiguration.BurnGrenade)
        {
            this.itemMessageReciever.SendMessage("throwBurnGrenade");
        }
        // Refreshes the slots and grenade button after any use, so changed item counts or slots
        // show up.
        this.updateData();
    }

    public void PlayButton1Sound()
    {
        if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(this.btn1, this.endlessSniperController.transform.position);
        }
    }

    public void PlayButton2Sound()
    {
        if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(this.btn2, this.endlessSniperController.transform.position);
        }
    }

    public void PlayButtonBackSound()
    {
        if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(this.back, this.endlessSniperController.transform.position);
        }
    }

    /// <summary>
    /// Saves whether the scope was up before hiding it, so that after the reload delay the scope
    /// comes back only if it was shown. For example, a reload started in non-scope mode leaves the
    /// view in non-scope mode.
    /// </summary>
    private IEnumerator reloadUI(float duration)
    {
        bool isShowing = this.isShowingSniper;
        if (isShowing)
        {
            this.hideEndlessSniper();
        }
        this.endlessSniperReloadViewController.startReload(duration);
        yield return new WaitForSeconds(duration);
        if (isShowing)
        {
            this.showEndlessSniper();
        }
        yield break;
    }

    public void setStoryType(SFSM_Sniper_Zombie.StoryType type, SFSM_Sniper_Zombie.StoryEnemyType enmyType)
    {
        // Only the enemy type is kept. The story type is not used.
        this.enemyType = enmyType;
    }

    public void setTouchDisable()
    {
    }

    /// <summary>
    /// The flag is set first, so OnPause cannot open on top of this screen. The view controller
    /// gets the wave, reward and exp, plus a back reference for OnBestWaveClose, before updateData
    /// draws them. Then the controller is paused.
    /// </summary>
    public void ShowBestWave(int wave, Resource resource, int exp)
    {
        this.isBestWaveOn = true;
        GameObject gameObject = UnityEngine.Object.Instantiate(this.bestWave) as GameObject;
        gameObject.gameObject.name = "bestWave_C";
        gameObject.transform.parent = this.bestWaveParent;
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        gameObject.transform.localPosition = new Vector3(0f, 0f, -25f);
        gameObject.SetActive(true);
        gameObject.GetComponent<EndlessSniperBestWaveViewController>().wave = wave;
        gameObject.GetComponent<EndlessSniperBestWaveViewController>().resource = resource;
        gameObject.GetComponent<EndlessSniperBestWaveViewController>().exp = exp;
        gameObject.GetComponent<EndlessSniperBestWaveViewController>().endlessSniperUIManager = this;
        gameObject.GetComponent<EndlessSniperBestWaveViewController>().updateData();
        if (this.endlessSniperController != null)
        {
            this.endlessSniperController.OnPause();
        }
    }

    public void ShowBit()
    {
        this.dogBitController.ShowBit();
    }

    public void ShowClaw(bool isLeft)
    {
        this.clawController.ShowClaw(isLeft);
    }

    public void ShowDamage(int damage)
    {
        // Random.Range with int arguments excludes the upper bound. The shown value rises by 0 to
        // 9, and the popup lands at x 21 to 30 and y 11 to 20. For example, a damage of 100 can
        // show anywhere from 100 to 109.
        damage += UnityEngine.Random.Range(0, 10);
        GameObject gameObject = UnityEngine.Object.Instantiate(this.flyingDamage) as GameObject;
        gameObject.transform.parent = this.warningObjectParent;
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        gameObject.transform.localPosition = new Vector3((float)(26 + UnityEngine.Random.Range(-5, 5)), (float)(16 + UnityEngine.Random.Range(-5, 5)), 0f);
        gameObject.GetComponent<FlyingDamageViewController>().setDamage(damage);
    }

    /// <summary>
    /// The counterpart of hideEndlessSniper. It turns the colliders back on, sets the flag and
    /// switches the controller into scope mode.
    /// </summary>
    public void showEndlessSniper()
    {
        Collider[] componentsInChildren = this.endlessSniper.GetComponentsInChildren<Collider>();
        Collider[] array = componentsInChildren;
        for (int i = 0; i < array.Length; i++)
        {
            Collider collider = array[i];
            collider.enabled = true;
        }
        this.isShowingSniper = true;
        this.endlessSniperController.changeToScopeMode();
    }

    /// <summary>
    /// Waits half a second before entering scope mode.
    /// </summary>
    private IEnumerator showEndlessSniperDelay()
    {
        yield return new WaitForSeconds(0.5f);
        this.showEndlessSniper();
        yield break;
    }

    public void ShowFailedSignObject()
    {
        // Turns off the hurt fade on this GameObject so that it does not play over the result
        // sign.
        base.GetComponent<HurtFadeController>().enabled = false;
        GameObject[] array = this.hideUIs;
        for (int i = 0; i < array.Length; i++)
        {
            GameObject gameObject = array[i];
        }
        this.failedSignObject.SetActive(true);
    }

    public void ShowHeadShot(int gold)
    {
        this.headShotUIController.ShowHeadShot(gold);
        // The head-shot sound starts only if it is not already playing, so that rapid head shots
        // do not restart it.
        if (!this.endlessSniperController.headShootSource.isPlaying && GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            this.endlessSniperController.headShootSource.Play();
        }
    }

    public void showMissionWords(string[] words)
    {
        // The log reads words[0], so the array must hold at least one entry.
        UnityEngine.Debug.Log(string.Concat(new object[]
        {
            "showMissionWords:",
            words.Length,
            " 1:",
            words[0]
        }));
        this.missionNotificationController.ShowNotification(words);
    }

    public void ShowSuccessSignObject()
    {
        base.GetComponent<HurtFadeController>().enabled = false;
        GameObject[] array = this.hideUIs;
        for (int i = 0; i < array.Length; i++)
        {
            GameObject gameObject = array[i];
        }
        this.successSignObject.SetActive(true);
    }

    public void showWarningWord(string word)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(this.warningObject) as GameObject;
        gameObject.transform.parent = this.warningObjectParent;
        gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
        gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        gameObject.GetComponent<MissionWarningWord>().SetWord(word);
    }

    private void Start()
    {
        // Resets the stored best endless wave to 0 every time this scene starts.
        GameZomSetting.GetInstance().playerConfiguration.maxEndlessSniperWave = 0;
        this.isPauseUIOn = false;
        this.isEndlessSniper = true;
        this.isShowingSniper = true;
        this.setStoryType(SFSM_Sniper_Zombie.StoryType.KillAll, SFSM_Sniper_Zombie.StoryEnemyType.Player);
        this.isShowingSniper = false;
        // Registers this manager with every item slot so that slot taps come back through
        // OnUserItem.
        foreach (SnipUIItemSlot itemSlot in this.itemSlots)
        {
            itemSlot.iUIItemSlotCallback = this;
        }
        // Players who have already seen scope mode enter it automatically after a 0.5-second
        // delay. New players start in non-scope mode.
        if (GameZomSetting.GetInstance().playerConfiguration.isNotNewToScopeMode)
        {
            base.StartCoroutine(this.showEndlessSniperDelay());
        }
    }

    /// <summary>
    /// Each throw method is ignored after the run ends. After sending the message, each one calls
    /// updateData so the grenade button reflects what remains.
    /// </summary>
    public void throwBurnGrenade()
    {
        if (!this.endlessSniperController.isOver)
        {
            this.itemMessageReciever.SendMessage("throwBurnGrenade");
            this.updateData();
        }
    }

    public void throwHighGrenade()
    {
        if (!this.endlessSniperController.isOver)
        {
            this.itemMessageReciever.SendMessage("throwHighGrenade");
            this.updateData();
        }
    }

    public void throwNormalGrenade()
    {
        if (!this.endlessSniperController.isOver)
        {
            this.itemMessageReciever.SendMessage("throwNormalGrenade");
            this.updateData();
        }
    }

    private void Update()
    {
        // Escape opens the pause screen only once the tutorials are finished.
        if (Input.GetKeyUp(KeyCode.Escape) && GameZomSetting.GetInstance().isTutorialsOver)
        {
            this.OnPause();
        }
        // On the frame the low-ammo flag turns on, and only after the tutorials, the notification
        // appears, at most twice in total. The counter goes up each time: showings 0 and 1
        // display, and from then on the counter reads 2 and stays hidden.
        if (!this.lastShowLuckAmmo && this.showLuckAmmo)
        {
            if (GameZomSetting.GetInstance().isTutorialsOver)
            {
                if (GameZomSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes < 2)
                {
                    this.luckOfAmmoNotify.SetActive(true);
                    GameZomSetting.GetInstance().playerConfiguration.luckOfAmmoNotifyShowedTimes++;
                }
            }
        }
        // When the flag turns off, the notification is hidden again, whether or not it was shown.
        if (this.lastShowLuckAmmo && !this.showLuckAmmo)
        {
            this.luckOfAmmoNotify.SetActive(false);
        }
        this.lastShowLuckAmmo = this.showLuckAmmo;
    }

    public void updateData()
    {
        // Shows the current gun's model in the scope view. The switch and aim helper overlays and
        // the switch button are always turned off here.
        this.endlessSniperScopeViewController.activeGun(this.endlessSniperController.weapon.name);
        this.switchWeaponHelperRight.SetActive(false);
        this.switchWeaponHelperLeft.SetActive(false);
        this.aimWeaponHelperLeft.SetActive(false);
        this.aimWeaponHelperRight.SetActive(false);
        this.switchBtn.SetActive(false);
        // The equipped grenade id is compared with the three known grenade ids. The first match
        // chooses both the shop item and the delegate target. No match logs an error, hides the
        // grenade button and leaves the delegate unchanged.
        string itemId = GameZomSetting.GetInstance().playerConfiguration.grenade.itemId;
        WeaponConfiguration.ShopItem shopItem = null;
        if (itemId == GameZomSetting.GetInstance().weaponConfiguration.normalGrenade.id)
        {
            shopItem = GameZomSetting.GetInstance().weaponConfiguration.normalGrenade;
            this.throwGrenade = this.throwNormalGrenade;
        }
        else if (itemId == GameZomSetting.GetInstance().weaponConfiguration.highGrenade.id)
        {
            shopItem = GameZomSetting.GetInstance().weaponConfiguration.highGrenade;
            this.throwGrenade = this.throwHighGrenade;
        }
        else if (itemId == GameZomSetting.GetInstance().weaponConfiguration.burnGrenade.id)
        {
            shopItem = GameZomSetting.GetInstance().weaponConfiguration.burnGrenade;
            this.throwGrenade = this.throwBurnGrenade;
        }
        else
        {
            UnityEngine.Debug.LogError("Empty grenade");
        }
        if (shopItem != null)
        {
            this.grenadeBtnObject.SetActive(true);
        }
        else
        {
            this.grenadeBtnObject.SetActive(false);
        }
        // While the zombie-attract tutorial is off, each configured slot is copied into the UI
        // slot with the same index. This requires itemSlots to have at least as many entries as
        // the configuration. A slot with an empty item id is hidden.
        if (!this.showZombieAttractToturial)
        {
            for (int i = 0; i < GameZomSetting.GetInstance().playerConfiguration.itemSlots.Length; i++)
            {
                string slotItemId = GameZomSetting.GetInstance().playerConfiguration.itemSlots[i].itemId;
                this.itemSlots[i].gameObject.SetActive(slotItemId.Length > 0);
                this.itemSlots[i].item = GameZomSetting.GetInstance().GetItemWithId(slotItemId);
                this.itemSlots[i].updateData();
            }
            this.zombieAttractHelper.SetActive(false);
        }
        else
        {
            // During the tutorial the slots are not refreshed, and the helper overlay follows
            // showZombieAttractHelper.
            if (this.showZombieAttractHelper)
            {
                this.zombieAttractHelper.SetActive(true);
            }
            else
            {
                this.zombieAttractHelper.SetActive(false);
            }
        }
    }

    public void updateWave(int wave)
    {
    }
}
