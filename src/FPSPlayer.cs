/*
 * Runs the first-person player's health, armour, hit reactions, aiming toggle, crosshair
 * visibility and item pickup, and starts the player's scene transitions. Incoming hits arrive
 * through ApplyDamage, ApplyDamageFromLeft/Right or ApplyDamageV2. Each hit drains armour before
 * hit points, plays throttled pain sounds, kicks the camera, reports to PlayerPropsManager and
 * calls Die at zero health. OnAim and FixedUpdate share the zoom timing fields and so form one
 * toggle between them. FixedUpdate also polls input each physics step for restart, crosshair
 * hiding and raycast pickups. Start must run first, because it looks up the props manager and
 * story controller that almost every other method uses.
 */
using UnityEngine;
using System.Collections;

public class FPSPlayer : MonoBehaviour
{
    /// <summary>
    /// Health pool that takes damage only while proofPoints is not above zero; at or below zero Die
    /// runs.
    /// </summary>
    public float hitPoints = 100;
    public float maximumHitPoints = 100;
    public float fadeTime;
    public int killNum;

    public GameObject weaponCameraObj;
    public GameObject weaponObj;
    public GameObject painFadeObj;
    public GameObject levelLoadFadeObj;
    public GameObject CrosshairGuiObj;
    public GameObject CrosshairGuiObjInstance;
    public Projector shadow;
    /// <summary>
    /// Running total of every damage amount taken, counted in full even when armour absorbed it.
    /// </summary>
    public float damageHasReceived;

    /// <summary>
    /// Armour that absorbs hits first. Start sets it to -1 when no bullet-proof item is equipped.
    /// </summary>
    public float proofPoints;
    /// <summary>
    /// Scale for the armour bar: the hp of the last configured bullet-proof entry, set in Start.
    /// </summary>
    public float maxmumProofPoints;
    public float currentMaxmumProofPoints;

    public Texture2D Reticle;

    public Texture2D Hand;

    public bool restarting;
    public bool zoomed;
    public Color PainColor = new Color(0.75f, 0, 0, 0.50f);
    public bool crosshairEnabled = true;
    /// <summary>
    /// Layers the pickup raycast in FixedUpdate can hit.
    /// </summary>
    public LayerMask rayMask = 0;

    /// <summary>
    /// Becomes false while zoomed. The first step after zoom ends sets it back and stamps
    /// zoomStopTime.
    /// </summary>
    bool zoomBtnState = true;

    /// <summary>
    /// Time the zoom key was last seen released. OnAim compares it with zoomStart.
    /// </summary>
    private float zoomEnd;
    /// <summary>
    /// These two flags make OnAim and the release check in FixedUpdate take turns: each one clears
    /// the other's flag, so one press and one release count once each.
    /// </summary>
    private bool zoomEndState;
    private bool zoomStartState;
    /// <summary>
    /// Starts at -2, so the first step with the key up sees zoomEnd - zoomStart above 0.4 and
    /// leaves zoomed false.
    /// </summary>
    private float zoomStart = -2;
    AudioSource[] aSources;
    public AudioClip painLittle;
    public AudioClip painBig;
    public AudioClip die;
    public AudioSource heartSource;

    /// <summary>
    /// Crosshair stays hidden until 0.2 s after this time.
    /// </summary>
    float zoomStopTime;
    PlayerPropsManager mPlayerPropsManager;
    bool isFirstUpdate;

    // Control settings
    public KeyCode moveForward;
    public KeyCode moveBack;
    public KeyCode strafeLeft;
    public KeyCode strafeRight;
    public KeyCode jump;
    public KeyCode crouch;
    public KeyCode sprint;
    public KeyCode fire;
    public KeyCode zoom;
    public KeyCode reload;
    public KeyCode fireMode;

    public KeyCode holsterWeapon;
    public KeyCode selectNextWeapon;
    public KeyCode selectPreviousWeapon;
    public KeyCode selectWeapon1;
    public KeyCode selectWeapon2;
    public KeyCode selectWeapon3;
    public KeyCode selectWeapon4;
    public KeyCode selectWeapon5;
    public KeyCode selectWeapon6;
    public KeyCode selectWeapon7;
    public KeyCode selectWeapon8;
    public KeyCode selectWeapon9;
    public KeyCode selectWeapon10;
    public KeyCode use;
    public KeyCode moveObject;
    public KeyCode throwObject;
    public KeyCode showHelp;
    public KeyCode restartScene;
    public KeyCode exitGame;
    /// <summary>
    /// Lets one press of the use key pick up one item. It rearms when the key is released.
    /// </summary>
    bool pickUpBtnState = true;

    Color handColor = Color.white;
    /// <summary>
    /// Pain sounds are muted until Time.time passes this value, so rapid hits don't stack cries.
    /// </summary>
    float gotHitTimer = -1;

    public StoryController mStoryController;

    //control singt Player's visibility
    bool crosshairVisibleState = true;
    bool crosshairTextureState;
    Color reticleColor = Color.white;

    /// <summary>
    /// Damage is ignored while the current story object's SFSM_Sniper_Zombie reports isOver. Armour
    /// soaks damage first and any overflow is dropped. For example, proofPoints 10 and damage 25
    /// gives proofPoints 0 and leaves hitPoints unchanged; the next hit then lowers hitPoints.
    /// </summary>
    public void ApplyDamage(Damage d)
    {
        if (mStoryController == null || mStoryController.currentStoryGameObject == null || !mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver)
        {
            float damageAmount = d.damage;
            if (hitPoints > 0)
            {
                // Shows the hit-direction indicator for component attackers. Zombies are located
                // by their body position and others by their transform.
                if (d.target != null && d.target is Component)
                {
                    if (d.target is FSMZombieAI)
                        checkDamageSource(((FSMZombieAI)d.target).bodyPosition());
                    else
                        checkDamageSource(((Component)d.target).transform.position);

                    // Dog and flying-zombie attackers also trigger ShowBit on the props manager.
                    if (d.target is FSMDogAI || d.target is FSMFlyZombieAI)
                        mPlayerPropsManager.ShowBit();
                }

                int painKickSideAmt = 0;
                int painKickUpAmt = 0;

                if (proofPoints > 0)
                {
                    proofPoints -= damageAmount;
                    if (proofPoints < 0)
                        proofPoints = 0;
                }
                else
                {
                    hitPoints -= damageAmount;
                }
                damageHasReceived += damageAmount;



                // Health is sent as a whole percentage, e.g. 45 of 100 becomes 45.
                mPlayerPropsManager.OnHurt((int)(hitPoints / maximumHitPoints * 100));

                if (Time.time > gotHitTimer)
                {
                    // Both clips must be assigned. Otherwise no sound plays and the throttle timer
                    // is left unchanged.
                    if (painBig != null && painLittle != null)
                    {
                        // The big cry plays when health is under 40 or a single hit exceeds 30.
                        if (hitPoints < 40 || damageAmount > 30)
                        {
                            if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                                AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);

                            gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
                        }
                        else
                        {
                            if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                                AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);

                            gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
                        }
                    }
                }

                // Kick values land between -100 and 100. Small magnitudes are pushed out to ±50,
                // so 23 becomes 50 and -12 becomes -50, while 0 and 80 stay as they are.
                painKickUpAmt = Random.Range(100, -100);
                if (painKickUpAmt < 50 && painKickUpAmt > 0)
                    painKickUpAmt = 50;
                if (painKickUpAmt < 0 && painKickUpAmt > -50)
                    painKickUpAmt = -50;
                painKickSideAmt = Random.Range(70, -70);
                if (painKickSideAmt < 50 && painKickSideAmt > 0)
                    painKickSideAmt = 50;
                if (painKickSideAmt < 0 && painKickSideAmt > -50)
                    painKickSideAmt = -50;

                Quaternion painKickRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));

                // The kick targets 36% and 8% of the way from the current camera rotation toward
                // the offset rotation.
                Camera.main.GetComponent<CameraKick>().StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.36f), Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.08f));

                if (hitPoints <= 0)
                {
                    Die();
                }

                // Armour is reported as a ratio of maxmumProofPoints.
                mPlayerPropsManager.OnUpdateHP((float)hitPoints / (float)maximumHitPoints, (float)proofPoints / (float)maxmumProofPoints);

                // The heartbeat loops only while the player is alive and below 30% health. It
                // stops in every other case, including death.
                if (hitPoints / maximumHitPoints < .3f && hitPoints > 0)
                {
                    if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                        heartSource.Play();
                }
                else
                    heartSource.Stop();
            }
        }
    }

    /// <summary>
    /// A zoomed player takes the plain hit reaction. Otherwise the directional kick from the left
    /// is used.
    /// </summary>
    public void ApplyDamageFromLeft(Damage d)
    {
        if (!zoomed)
        {
            ApplyDamageV2(d, true);
        }
        else
        {
            ApplyDamage(d);
        }
    }

    public void ApplyDamageFromRight(Damage d)
    {
        if (!zoomed)
        {
            ApplyDamageV2(d, false);
        }
        else
        {
            ApplyDamage(d);
        }
    }

    /// <summary>
    /// Same flow as ApplyDamage, without ShowBit for dogs and flyers. The random kick computed
    /// first is replaced by one whose side sign depends on which side the attack came from.
    /// </summary>
    public void ApplyDamageV2(Damage d, bool isLeftAttack)
    {
        if (mStoryController == null || mStoryController.currentStoryGameObject == null || !mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver)
        {
            float damageAmount = d.damage;
            if (hitPoints > 0)
            {
                if (d.target != null && d.target is Component)
                {
                    if (d.target is FSMZombieAI)
                        checkDamageSource(((FSMZombieAI)d.target).bodyPosition());
                    else
                        checkDamageSource(((Component)d.target).transform.position);
                }

                int painKickSideAmt = 0;
                int painKickUpAmt = 0;

                if (proofPoints > 0)
                {
                    proofPoints -= damageAmount;
                    if (proofPoints < 0)
                        proofPoints = 0;
                }
                else
                {
                    hitPoints -= damageAmount;
                }
                damageHasReceived += damageAmount;



                mPlayerPropsManager.OnHurt((int)(hitPoints / maximumHitPoints * 100));

                if (Time.time > gotHitTimer)
                {
                    if (painBig != null && painLittle != null)
                    {
                        if (hitPoints < 40 || damageAmount > 30)
                        {
                            if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                                AudioSource.PlayClipAtPoint(painBig, Camera.main.transform.position);

                            gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
                        }
                        else
                        {
                            if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                                AudioSource.PlayClipAtPoint(painLittle, Camera.main.transform.position);

                            gotHitTimer = Time.time + Random.Range(0.5f, 0.75f);
                        }
                    }
                }

                painKickUpAmt = Random.Range(100, -100);
                if (painKickUpAmt < 50 && painKickUpAmt > 0)
                    painKickUpAmt = 50;
                if (painKickUpAmt < 0 && painKickUpAmt > -50)
                    painKickUpAmt = -50;
                painKickSideAmt = Random.Range(70, -70);
                if (painKickSideAmt < 50 && painKickSideAmt > 0)
                    painKickSideAmt = 50;
                if (painKickSideAmt < 0 && painKickSideAmt > -50)
                    painKickSideAmt = -50;


                // Both branches give an up amount from 0 to -50 and a side amount of magnitude
                // 50–70. The side is positive for right attacks and negative for left ones.
                if (!isLeftAttack)
                {
                    painKickUpAmt = Random.Range(0, -50);
                    painKickSideAmt = Random.Range(70, 50);
                }
                else
                {
                    painKickUpAmt = Random.Range(0, -50);
                    painKickSideAmt = Random.Range(-70, -50);
                }

                Quaternion painKickRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));

                Camera.main.GetComponent<CameraKick>().StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.36f), Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.08f));

                if (hitPoints <= 0)
                {
                    Die();
                }

                mPlayerPropsManager.OnUpdateHP((float)hitPoints / (float)maximumHitPoints, (float)proofPoints / (float)maxmumProofPoints);

                if (hitPoints / maximumHitPoints < .3f && hitPoints > 0)
                {
                    if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                        heartSource.Play();
                }
                else
                    heartSource.Stop();
            }
        }
    }

    /// <summary>
    /// Turns a world hit position into a screen-plane angle for PlayerPropsManager.GotHurt. Sources
    /// within 20 degrees of the view centre on both axes get no indicator.
    /// </summary>
    void checkDamageSource(Vector3 v)
    {
        // Direction to the source in camera-local space, where +z is straight ahead.
        Vector3 dir = Camera.main.transform.InverseTransformDirection(v - Camera.main.transform.position);

        Vector3 rot = Quaternion.FromToRotation(dir, new Vector3(0, 0, 1)).eulerAngles;
        // Folds the Euler angles into 0–180, so the check measures how far off-centre the source
        // is on each axis.
        if (rot.x > 180)
            rot.x = 360 - rot.x;
        if (rot.y > 180)
            rot.y = 360 - rot.y;

        //to fix the error of the camera damage
        if (rot.x > 20 || rot.y > 20)
        {
            Quaternion rot1 = Quaternion.FromToRotation(dir, new Vector3(1, 0, 0));
            // Measures the angle between left and the direction's screen projection, mirrors it to
            // 0–360 below centre, then shifts by 90 and negates. Right gives 180 → 90 → -90. Above
            // gives 90 → 0. Left gives 0 → 90. Below gives 90 → 270 → -180.
            float angle1 = Vector3.Angle(Vector3.left, new Vector3(dir.x, dir.y, 0));
            if (dir.y < 0)
                angle1 = 360 - angle1;
            angle1 -= 90;
            angle1 = -angle1;

            Debug.Log("checkDamageSource:" + dir);
            mPlayerPropsManager.GotHurt(angle1);
        }
        Debug.DrawLine(v, Camera.main.transform.position, Color.blue, 3);
    }

    /// <summary>
    /// The death sequence plays the death sound, spawns the fade object, sends OnPlayerDie to the
    /// StoryController object and starts the camera death animation.
    /// </summary>
    void Die()
    {
        if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
            AudioSource.PlayClipAtPoint(die, Camera.main.transform.position);


        var clone = Instantiate(levelLoadFadeObj) as GameObject;

        GameObject.Find("StoryController").SendMessage("OnPlayerDie");

        // Moves the shadow projector off the player's camera onto the camera's parent.
        shadow.transform.parent = Camera.main.transform.parent;

        foreach (MonoBehaviour script in transform.parent.transform.gameObject.GetComponentsInChildren<MonoBehaviour>())
        {
            MonoBehaviour m = script as MonoBehaviour;

        }

        StartCoroutine(playDieAnime());

    }

    /// <summary>
    /// Runs at the 100 Hz physics rate set in Start, so keys are polled per physics step rather
    /// than per frame.
    /// </summary>
    void FixedUpdate()
    {

        // Components are fetched every step. The current weapon is the entry at childNum in
        // PlayerWeapons.weaponOrder.
        Ironsights irons = GetComponent<Ironsights>();
        FPSRigidBodyWalker walker = GetComponent<FPSRigidBodyWalker>();
        PlayerWeapons playerWeapons = weaponObj.GetComponent<PlayerWeapons>();
        WeaponBehavior wb = playerWeapons.weaponOrder[playerWeapons.childNum].GetComponent<WeaponBehavior>();


        // Restart fades to black and loads the level, then disables every MonoBehaviour under the
        // player's parent, including this one. Later steps stop running.
        if (Input.GetKey(restartScene))
        {
            var clone = Instantiate(levelLoadFadeObj) as GameObject;
            clone.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, fadeTime, false);
            shadow.transform.parent = Camera.main.transform.parent;

            restarting = true;

            foreach (MonoBehaviour script in transform.parent.transform.gameObject.GetComponentsInChildren<MonoBehaviour>())
            {
                MonoBehaviour m = script as MonoBehaviour;
                if (m != null)
                    m.enabled = false;
            }
        }

        //for fix the effect of scene over

        if (mPlayerPropsManager.lockUserBehaviour)
        {
            // While user input is locked, the zoom is dropped on every step.
            zoomed = false;
        }


        //change zoom as toggle 
        if (!Input.GetKey(zoom) && !zoomEndState)
        {
            zoomEnd = Time.time;
            zoomEndState = true;
            zoomStartState = false;
            if (zoomEnd - zoomStart > 0.4f)
            {
                zoomed = false;
            }
        }

        if (zoomed)
        {
            zoomBtnState = false;
        }
        else
        {
            if (!zoomBtnState)
            {
                zoomStopTime = Time.time;
                zoomBtnState = true;
            }
        }
        // Hides the crosshair while reloading or zoomed, but only for an armed weapon with no
        // melee swing delay.
        if (irons.reloading || zoomed)
        {
            if (wb.meleeSwingDelay == 0 && !wb.unarmed)
            {
                if (crosshairVisibleState)
                {
                    crosshairVisibleState = false;
                    mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // The reload counts as finished when the clip is full or the last reload's duration
            // has passed since it started.
            if ((wb.bulletsPerClip != wb.bulletsToReload && wb.reloadLastStartTime + wb.reloadLastTime < Time.time) || wb.bulletsPerClip == wb.bulletsToReload)
            {
                // Brings the crosshair back only after the zoom has been off for 0.2 s. The object
                // is activated only while the story object exists and is not over.
                if (crosshairVisibleState == false && zoomStopTime + 0.2f < Time.time)
                {
                    crosshairVisibleState = true;

                    //for fix the effect of scene over
                    if (mStoryController != null && mStoryController.currentStoryGameObject != null
                        && !mStoryController.currentStoryGameObject.GetComponent<SFSM_Sniper_Zombie>().isOver)
                    {

                        mPlayerPropsManager.snipUIManager.crossHairManager.gameObject.SetActive(true);
                    }

                }
            }
        }

        if (!Input.GetKey(use))
        {
            pickUpBtnState = true;
        }

        // Pickup is allowed only when not reloading, not on the last reload, not switching
        // weapons, not able to run, and 0.4 s after sprinting stopped.
        if ((!irons.reloading && !wb.lastReload && !playerWeapons.switching) && ((!walker.canRun && walker.sprintStopTime + 0.4f < Time.time)))
        {


            // The start point cancels out, so this is just five times the camera's forward vector.
            // Only its direction is used.
            Vector3 rayEndPoint = Camera.main.transform.position + Camera.main.transform.forward * 5 - Camera.main.transform.position;
            RaycastHit hit;
            // Pickups are found within 2 units along the view on rayMask layers.
            if (Physics.Raycast(Camera.main.transform.position, rayEndPoint.normalized, out hit, 2, rayMask))
            {
                if (hit.collider.gameObject.tag == "PickUp")
                {
                    if (pickUpBtnState && Input.GetKey(use))
                    {
                        // The first hit object or one of its ancestors receives PickUpItem. Having
                        // no receiver is not an error.
                        hit.collider.SendMessageUpwards("PickUpItem", SendMessageOptions.DontRequireReceiver);
                        pickUpBtnState = false;
                    }

                    if (crosshairTextureState)
                    {
                    }
                }
                else
                {
                    if (crosshairTextureState)
                    {
                    }
                }

            }
            else
            {
                if (crosshairTextureState)
                {
                }
            }
        }
        else
        {
            if (crosshairTextureState)
            {
            }
        }
    }

    /// <summary>
    /// Exact float comparison, so any fractional healing shortfall counts as not full.
    /// </summary>
    public bool IsHpFull()
    {
        return hitPoints == maximumHitPoints;
    }

    /// <summary>
    /// Nothing happens in protect mode or after death. Healing is capped at the maximum, e.g. 90 +
    /// 25 becomes 100. mStoryController must already be assigned by Start.
    /// </summary>
    public void HealPlayer(float healAmt)
    {
        if (!mStoryController.isProtectMode)
        {
            //Buddha Mode

            if (hitPoints > 0)
            {
                if (hitPoints + healAmt > maximumHitPoints)
                {
                    hitPoints = maximumHitPoints;
                }
                else
                {
                    hitPoints += healAmt;
                }

                mPlayerPropsManager.OnUpdateHP((float)hitPoints / (float)maximumHitPoints, (float)proofPoints / (float)maxmumProofPoints);
                if (hitPoints / maximumHitPoints < .3f && hitPoints > 0)
                {
                    if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                        heartSource.Play();
                }
                else
                    heartSource.Stop();
            }
        }
    }

    /// <summary>
    /// Called on aim press and ignored while input is locked. Because zoomEnd is always an earlier
    /// time stamp, zoomEnd - zoomStart is never positive. Each fresh press therefore flips zoomed.
    /// </summary>
    public void OnAim()
    {
        if (!mPlayerPropsManager.lockUserBehaviour)
        {
            Debug.Log("OnAim");
            if (!zoomStartState)
            {
                zoomStart = Time.time;
                zoomStartState = true;
                zoomEndState = false;
                if (zoomEnd - zoomStart < 0.4f)
                {
                    if (!zoomed)
                    {
                        zoomed = true;
                    }
                    else
                    {
                        zoomed = false;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Resets any running pain kick and throws the camera toward a random offset of 50–100 per
    /// axis, going 36% and 58% of the way. After 0.5 s it freezes the view by disabling the kick
    /// and mouse look.
    /// </summary>
    IEnumerator playDieAnime()
    {
        Camera.main.GetComponent<CameraKick>().enabled = true;
        Camera.main.GetComponent<CameraKick>().endPainKick();

        int painKickUpAmt = 0;
        int painKickSideAmt = 0;

        painKickUpAmt = Random.Range(100, -100);
        if (painKickUpAmt < 50 && painKickUpAmt > 0)
            painKickUpAmt = 50;
        if (painKickUpAmt < 0 && painKickUpAmt > -50)
            painKickUpAmt = -50;
        painKickSideAmt = Random.Range(100, -100);
        if (painKickSideAmt < 50 && painKickSideAmt > 0)
            painKickSideAmt = 50;
        if (painKickSideAmt < 0 && painKickSideAmt > -50)
            painKickSideAmt = -50;

        Quaternion painKickRotation = Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles - new Vector3(painKickUpAmt, painKickSideAmt, 0));

        Camera.main.GetComponent<CameraKick>().StartPainKick(Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.36f), Quaternion.Slerp(Camera.main.transform.localRotation, painKickRotation, 0.58f));
        yield return new WaitForSeconds(0.5f);
        Camera.main.GetComponent<CameraKick>().enabled = false;


        Camera.main.transform.parent.GetComponent<SmoothMouseLook>().enabled = false;


        float r = Random.Range(0, 2) == 0 ? -1 : 1;

        yield return new WaitForSeconds(0.5f);

        Debug.Log("Die Anime:" + Camera.main.gameObject.name);
    }

    // This is the show fail visual effect

    public void ShowFailEffect()
    {
        var clone = Instantiate(levelLoadFadeObj) as GameObject;

        clone.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 8f, false);
    }

    public void ShowSuccessEffect()
    {
        var clone = Instantiate(levelLoadFadeObj) as GameObject;

        clone.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, 1.5f, false);
    }

    /// <summary>
    /// Looks up the props manager on the parent and the scene object named StoryController. It then
    /// resolves equipped armour, sets global timing and layer collision rules, fades the scene in
    /// and pushes the first health values to the UI.
    /// </summary>
    void Start()
    {
        mPlayerPropsManager = gameObject.transform.parent.gameObject.GetComponent<PlayerPropsManager>();
        mStoryController = GameObject.Find("StoryController").GetComponent<StoryController>();
        damageHasReceived = 0;
        proofPoints = -1;
        maxmumProofPoints = GameZomSetting.GetInstance().weaponConfiguration.bulletProofs[GameZomSetting.GetInstance().weaponConfiguration.bulletProofs.Length - 1].hp;
        string bulletProofID = GameZomSetting.GetInstance().playerConfiguration.bulletProof.itemId;
        // An empty item id means no armour. With duplicate ids, the last matching entry wins.
        if (bulletProofID.Length > 0)
        {
            WeaponConfiguration.BulletProof[] bulletProofs = GameZomSetting.GetInstance().weaponConfiguration.bulletProofs;
            for (int i = 0; i < bulletProofs.Length; i++)
            {
                if (bulletProofs[i].id == bulletProofID)
                {
                    proofPoints = bulletProofs[i].hp;
                }
            }
        }


        if (proofPoints > 0)
        {
            currentMaxmumProofPoints = proofPoints;
        }
        else
        {
            currentMaxmumProofPoints = 0;
        }

        // Gives 100 physics steps per second. Frame delta is capped at one third of a second.
        Time.fixedDeltaTime = 0.01f;
        Time.maximumDeltaTime = 0.3333333f;

        Physics.IgnoreLayerCollision(11, 12);
        Physics.IgnoreLayerCollision(12, 12);
        Physics.IgnoreLayerCollision(11, 9);
        Physics.IgnoreLayerCollision(8, 13);
        Physics.IgnoreLayerCollision(8, 12);
        Physics.IgnoreLayerCollision(8, 11);
        Physics.IgnoreLayerCollision(8, 10);
        Physics.IgnoreLayerCollision(8, 9);
        Physics.IgnoreLayerCollision(8, 21);

        // The final true argument selects the fade-in variant, unlike the restart and result
        // fades.
        var clone = Instantiate(levelLoadFadeObj) as GameObject;
        clone.GetComponent<LevelLoadFade>().FadeAndLoadLevel(Color.black, fadeTime, true);

        if (crosshairEnabled)
        {
            reticleColor.a = 0.25f;
        }
        else
        {
            reticleColor.a = 0.0f;
        }

        Debug.Log("isProtectMode:" + mStoryController.isProtectMode);
        //ui below
        mPlayerPropsManager.OnUpdateHP((float)hitPoints / (float)maximumHitPoints, (float)proofPoints / (float)maxmumProofPoints);
        if (hitPoints / maximumHitPoints < .3f && hitPoints > 0)
        {
            if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                heartSource.Play();
        }
        else
            heartSource.Stop();
    }

    /// <summary>
    /// Pushes the current health and armour ratios to the UI after they have been changed from
    /// outside this class.
    /// </summary>
    public void updateHitPoint()
    {
        mPlayerPropsManager.OnUpdateHP((float)hitPoints / (float)maximumHitPoints, (float)proofPoints / (float)maxmumProofPoints);
    }

    void UpdateReticle(bool reticleType)
    {
       
    }
}
