/*
 * Drives one sniper-style weapon. Start loads damage, fire rate, spread and clip sizes from the
 * player's saved weapon record, splits the stored ammo into a loaded clip and a reserve, and picks
 * the muzzle flash renderer. Fire spends one bullet and starts startTryingFire, which casts a ray
 * at growing lengths over time and passes any hit to HitObject for damage, sounds, blood and
 * particles. The shooting and reloading flags stop a new shot or reload from starting while a
 * coroutine is still running, and every ammo change is pushed to the HUD through
 * endlessSniperController.OnUpdateAmmo.
 */
using UnityEngine;
using System.Collections;

public class EndlessSniperWeaponBehavior : MonoBehaviour 
{
	// setup fire effects and properties here
	public float			bulletSpeed = 10.0f;
	public float			range = 100.0f;
    /// <summary>
    /// Minimum time in seconds between shots, enforced at the end of startTryingFire; Start
    /// overwrites it when a saved weapon record is found.
    /// </summary>
    public float            fireRate = 0.097f;
	public float			fireAnimSpeed = 1.0f;
	public int				damage = 10;
    public LayerMask        bulletMask = 0;
	public bool				isDebug;
    public Renderer         muzzleFlash;
	public bool				isMainWeapon;
	public bool				mobileShoot;
	
	// handle particle effects and overall behavior here
	public ParticleEmitter		hitSpark;
	public ParticleEmitter		fastSmokeParticles;
	public ParticleEmitter		slowSmokeParticles;
	public GameObject[]			BulletMarkObj;
	
	public AudioClip			fireSnd;
	public AudioClip			reloadSnd;
	public AudioClip			reloadLastSnd;
	public AudioClip			noammoSnd;
	public AudioClip			readySnd;
	
	public int					bulletsPerClip = 30;
	public int					bulletsToReload = 50;
	
	public bool 				haveWeapon;
	public bool 				sprintAnimState;
	public bool					sprintState;
    private float               shotSpreadAmt;
   	public float				shotSpread;
	/// <summary>
	/// Alpha lost per second by the muzzle flash tint in Update; Start sets it to 3.5, so a flash
	/// of alpha 0.5 is gone in about 0.14 s.
	/// </summary>
	private float				muzzleFlashReduction = 6.5f;

    /// <summary>
    /// Reserve bullets outside the clip; bulletsLeft holds the bullets in the clip.
    /// </summary>
    public int                  ammo = 150;
    public int                  maxAmmo = 999;
    public int                  bulletsLeft;

	/// <summary>
	/// True from the moment Fire accepts a shot until startTryingFire has waited out fireRate; Fire
	/// and reload refuse to start while it is set.
	/// </summary>
	public bool				    shooting;
	private bool				canShoot = true;

    public Color muzzleFlashColor = new Color(1, 1, 1, 0);
	
	public float				reloadTime = 1.75f;
	public float				reloadRate = 1.0f;
	
		//aiming/mice
	private float				recoveryTime;
    private float               vertical;
    private float               horizontal;

	private bool				reloading;

    public EndlessSniperController endlessSniperController;

    public AudioClip[] hitSounds;
    public GameObject bigBloodObject;
    public GameObject midBloodObject;
    public GameObject smallBloodObject;

    /// <summary>
    /// Saved record for this weapon; its restAmmo counts clip plus reserve together and is
    /// decremented on every shot.
    /// </summary>
    private UserWeapon      userWeapon;

    private bool            hasGoldenBullet = false;
    private bool            hasGoldenClip = false;

    public bool             isThumpGun = false;
    public GameObject       thumpEffect;
    public float            thumpBurstRadius = 1.0f;
    private bool            firstGetIntoFireMode = false;

    public float            minFV;
    public float            maxFV;

    private bool            canPlayHitSound;

    private int             bulletsReloaded = 0;

    private int             bulletsNeeded;
    private BulletController bulletController;

    /// <summary>
    /// Shared parent for spawned blood effects, used to cap how many exist at once.
    /// </summary>
    private GameObject bloodParent;
    private static bool allowNoAnimation = true;

    void Start()
    {
        // Reuses one scene-wide holder, creating it only when no other weapon has made it yet.
        bloodParent = GameObject.Find("bloodParent");
        if(bloodParent == null)
        {
            bloodParent = new GameObject("bloodParent");
        }
        // A golden bullet or golden clip counts as equipped when its saved item id is non-empty.
        if(GameZomSetting.GetInstance().playerConfiguration.goldenBullet.itemId.Length > 0)
        {
            hasGoldenBullet = true;
        }
        else
        {
            hasGoldenBullet = false;
        }

        if(GameZomSetting.GetInstance().playerConfiguration.goldenClip.itemId.Length > 0)
        {
            hasGoldenClip = true;
        }
        else
        {
            hasGoldenClip = false;
        }

        userWeapon = GameZomSetting.GetInstance().weaponWithName(gameObject.name);
        if(userWeapon != null)
        {
            damage = userWeapon.damage;
            // Scales the animation speed by minfireRate / fireRate, e.g. 1.0 * 0.5 / 1.0 gives 0.5
            // for a weapon firing at twice its minimum interval.
            fireAnimSpeed = fireAnimSpeed * (float)userWeapon.minfireRate / (float)userWeapon.fireRate;
            fireRate = (float)userWeapon.fireRate;
            Debug.Log("Setup Weapon:"+userWeapon.name);
            shotSpread = (float)userWeapon.acc;
            reloadRate = (float)userWeapon.reloadRate;
            if(userWeapon.ammo > 0)
            {
                // Splits the saved total into a full clip and a reserve: clip 5 with restAmmo 12
                // gives bulletsLeft 5 and ammo 7, while restAmmo 3 gives bulletsLeft 3 and ammo 0.
                bulletsPerClip = userWeapon.ammo;
                ammo = userWeapon.restAmmo;
                // With a golden clip the reserve is set to 999 before the clip is taken out, so a
                // clip of 5 leaves 994.
                if(hasGoldenClip)
                {
                    ammo = 999;
                }
                if(ammo >= bulletsPerClip)
                {
                    bulletsLeft = bulletsPerClip;
                    ammo -= bulletsPerClip;
                }
                else
                {
                    bulletsLeft = ammo;
                    ammo = 0;
                }
                bulletsToReload = bulletsPerClip;
            }
            
            // Only the saved main or second weapon is marked as owned; a second weapon counts as
            // main when no main weapon is set.
            if(userWeapon == GameZomSetting.GetInstance().mainWeapon)
            {
                haveWeapon = true;
                isMainWeapon = true;
            }
            else if(userWeapon == GameZomSetting.GetInstance().secondWeapon)
            {
                haveWeapon = true;
                isMainWeapon = false;
                if(GameZomSetting.GetInstance().mainWeapon == null)
                {
                    isMainWeapon = true;
                }
            }
            else
            {
                haveWeapon = false;
                isMainWeapon = false;
            }
        }
        else
        {
            Debug.Log("Cannot find weapon:"+gameObject.name);
        }
        // Debug mode makes the weapon owned and main whatever the saved data says.
        if(isDebug)
        {
            haveWeapon = true;
            isMainWeapon = true;
        }
        // The flash renderer is chosen by this object's name, so other names keep whatever was
        // assigned in the inspector.
        if(gameObject.name=="Sniper")
        {
            muzzleFlash = endlessSniperController.endlessSniperUIManager.muzzleFlashSniper;
        }
        else if(gameObject.name == "SVD")
        {
            muzzleFlash = endlessSniperController.endlessSniperUIManager.muzzleFlashSVD;
        }
	
        if(muzzleFlash != null)
        {
            muzzleFlash.enabled = false;
            // Keeps the material's starting tint so MuzzFlash and Update can change only its
            // alpha.
            muzzleFlashColor = muzzleFlash.GetComponent<Renderer>().material.GetColor("_TintColor");
        }
		
		bulletsLeft		= Mathf.Clamp(bulletsLeft, 0, bulletsPerClip);
		muzzleFlashReduction = 3.5f;

        shotSpreadAmt = shotSpread;

        // Clamped after the golden-clip override, so a reserve of 999 is also bounded by maxAmmo.
        ammo = Mathf.Clamp(ammo, 0, maxAmmo);
        bulletsToReload = Mathf.Clamp(bulletsToReload, 0, bulletsPerClip);
        
        GameObject bulletControllerObject = null;

        // Every weapon shares one BulletController object, created here with an added component if
        // the scene has none.
        bulletControllerObject = GameObject.Find("BulletController");

        if(bulletControllerObject == null)
        {
            bulletControllerObject = new GameObject("BulletController");
            bulletControllerObject.transform.position = new Vector3(0.0f,0.0f,0.0f);
            bulletControllerObject.transform.rotation = Quaternion.identity;
            bulletControllerObject.AddComponent<BulletController>();
        }
            
        bulletController = bulletControllerObject.GetComponent<BulletController>();

        // The weapon named electricSaw does not report ammo to the HUD at start.
        if(gameObject.name!="electricSaw")   endlessSniperController.OnUpdateAmmo(bulletsLeft, ammo, false, hasGoldenClip);
    }

    void Update()
    {
        if(muzzleFlash != null)
        { 
            // Fades an active flash by lowering the tint alpha each frame and hides the renderer
            // once alpha reaches zero, so each flash lasts only a fraction of a second.
            if(muzzleFlash.enabled)
            {
                if(muzzleFlashColor.a > 0.0f)
                { 
                    muzzleFlashColor.a -= muzzleFlashReduction * Time.deltaTime;
                    muzzleFlash.GetComponent<Renderer>().material.SetColor("_TintColor", muzzleFlashColor);
                }
                else
                {
                    muzzleFlash.enabled = false;
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the reserve from the saved total minus what is already loaded, e.g. restAmmo 20
    /// with 5 loaded leaves 15; it clamps at zero and starts a reload if the clip is empty.
    /// </summary>
    public void updateWeaponAmmo()
    {
        if(userWeapon != null && userWeapon.ammo > 0)
        {
            bulletsPerClip = userWeapon.ammo;
            ammo = userWeapon.restAmmo - bulletsLeft;
            if(ammo < 0)    ammo = 0;
            if(hasGoldenClip)   ammo = 999;
            if(bulletsLeft<=0)  reload();
            bulletsToReload = bulletsPerClip;
        }
        endlessSniperController.OnUpdateAmmo(bulletsLeft, ammo, false, hasGoldenClip);
    }
	
	/// <summary>
	/// Only colliders on layers 10 and 16 get smoke and sparks; each emitter is moved to the hit
	/// point and turned so its up axis follows the surface normal.
	/// </summary>
	public void ImpactEffects(RaycastHit hit)
	{
		if(hit.collider.gameObject.layer == 10 || hit.collider.gameObject.layer == 16)
		{
			if(fastSmokeParticles != null)
			{
				fastSmokeParticles.transform.position = hit.point;
				fastSmokeParticles.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				fastSmokeParticles.Emit();
			}
			
			if(hitSpark != null)
			{
				// The spark is pushed 0.075 units out along the normal, off the surface.
				hitSpark.transform.position = hit.point + hit.normal * 0.075f;
				hitSpark.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				hitSpark.Emit();
			}
			
			if(slowSmokeParticles != null)
			{
				slowSmokeParticles.transform.position = hit.point;
				slowSmokeParticles.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				slowSmokeParticles.Emit();
			}
		}
	}

    public void HitObject(RaycastHit hit, Vector3 direction)
    {
        // Colliders tagged ZombieEnemy are skipped entirely: no damage, sound or effects.
        if(hit.collider.gameObject.tag != "ZombieEnemy")
        {
            float targetDamage = damage;
            if(hasGoldenBullet)
            {
                // A golden bullet multiplies damage by 1.3, so 10 becomes 13.
                targetDamage *= 1.3f;
            }
            hit.collider.SendMessage("ApplyDamage", targetDamage, SendMessageOptions.DontRequireReceiver);

            if(hit.collider.gameObject.tag == "ZombieHead")
            {
                // Head hits display twice the sent damage, e.g. 13 is shown as 26, while
                // ApplyDamage receives 13.
                endlessSniperController.endlessSniperUIManager.ShowDamage((int)(2*targetDamage));
            }
            else if(hit.collider.gameObject.tag == "ZombieBody")
            {
                endlessSniperController.endlessSniperUIManager.ShowDamage((int)targetDamage);
            }

            //Play a hit sound
            if(hit.collider != null && hit.collider.gameObject.layer == 10 && GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                AudioSource.PlayClipAtPoint((Resources.Load("audio/hit_wall", typeof(AudioClip))) as AudioClip, transform.position);
            }
            // Shield tags take precedence over the layer 21 checks below, so a shield hit plays
            // only the metal sound.
            if(hit.collider != null && hit.collider.gameObject.tag == "Shield")
            {
                if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                {
                    AudioSource.PlayClipAtPoint((Resources.Load("audio/hit_metal", typeof(AudioClip))) as AudioClip, transform.position);
                }
            }
            else if(hit.collider != null && hit.collider.gameObject.layer == 21)
            {
                if(hit.collider.gameObject.tag == "ZombieHead")
                {
                    if(gameObject.name != "electricSaw")
                    {
                        if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                        {
                            AudioSource.PlayClipAtPoint((Resources.Load("audio/head_shot", typeof(AudioClip))) as AudioClip, transform.position);
                        }
                    }
                    else
                    {
                        if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                        {
                            // Only the electricSaw weapon picks a random clip from hitSounds for
                            // head hits; hitSounds must then be non-empty.
                            AudioSource.PlayClipAtPoint(hitSounds[Random.Range(0, hitSounds.Length)], transform.position);
                        }
                    }
                }
                else
                {
                    if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
                    {
                        AudioSource.PlayClipAtPoint((Resources.Load("audio/hit_body", typeof(AudioClip))) as AudioClip, transform.position);
                    }
                }

                GameObject bloodObject = null;
                // New blood is spawned only while the holder has at most three children, and each
                // copy is destroyed after one second, which keeps the count small.
                if(bloodParent.transform.GetChildCount() <= 3)
                {
                    bloodObject = Instantiate(bigBloodObject, hit.point, 
                        Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject;
                    bloodObject.transform.parent = bloodParent.transform;
                    Destroy(bloodObject, 1.0f);
                }

                // Hits closer than 4 units splash blood on the screen: three splashes for a head,
                // otherwise a one-in-three chance of one, since Random.Range(0, 3) returns 0, 1 or
                // 2.
                if(hit.distance < 4)
                {   
                    if(hit.collider.gameObject.tag == "ZombieHead")
                    {
                        endlessSniperController.SplashBlood();
                        endlessSniperController.SplashBlood();
                        endlessSniperController.SplashBlood();
                    }
                    else if(Random.Range(0, 3) == 0)
                    {
                        endlessSniperController.SplashBlood();
                    }
                }
            }

            // ImpactEffects repeats its own layer check, so layer 21 hits reach it but emit
            // nothing there.
            if(hit.collider.gameObject.layer == 10 || hit.collider.gameObject.layer == 21 || hit.collider.gameObject.layer == 16)
            {
                GunEjectTracers(hit, new Vector3(0,0,0));

                //play gunstrikedirt fx
                ImpactEffects(hit);
            }

        }
        
    }

    public void GunEjectTracers(RaycastHit hit, Vector3 director)
    {
    }

	/// <summary>
	/// Gives each flash a random roll and a starting alpha of 0.4 to 0.5; the new alpha reaches the
	/// material on the next Update.
	/// </summary>
	private void MuzzFlash()
	{
        if(muzzleFlash != null)
        {
            muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
            muzzleFlash.enabled = true;

            muzzleFlashColor.a = Random.Range(0.4f, 0.5f);
        }
	}

    /// <summary>
    /// Casts one immediate 10000-unit ray from the camera, unlike Fire, which steps the ray over
    /// time.
    /// </summary>
    public void OnHitSomething(Vector3 direction)
    {
        RaycastHit hit;
        float range = 10000.0f;

        if (Physics.Raycast(Camera.main.transform.position, direction, out hit, range, bulletMask))
        {
            HitObject(hit, direction);
        }
    }

    /// <summary>
    /// With both clip and reserve empty only the no-ammo sound plays; an empty clip with reserve
    /// left does nothing here, because reloading happens in startTryingFire or through reload.
    /// </summary>
    public void Fire()
    {
        //if no ammo
        if (ammo <= 0 && bulletsLeft <= 0)
        {
            //play no ammo sound
            AudioSource otherfx = endlessSniperController.audioSource;
            otherfx.volume = 1;
            otherfx.pitch = 1;
            if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                // PlayOneShot scales by the source volume, so passing 1/volume (and 0.9/volume
                // below) fixes the heard level at 1 and 0.9.
                otherfx.PlayOneShot(noammoSnd, 1/otherfx.volume);
            }
            return;
        }
        else if (bulletsLeft > 0 && !shooting && !reloading)
        {
            //deplete ammo and raycast
            shooting = true;
            bulletsLeft -= 1;
            // Keeps the saved total in step with each shot, so saveWeaponAmmo and updateWeaponAmmo
            // see the same count.
            if(userWeapon != null)  userWeapon.restAmmo -= 1;
            endlessSniperController.OnUpdateAmmo(bulletsLeft, ammo, false, hasGoldenClip);


            AudioSource otherfx1 = endlessSniperController.audioSource;
            // Pitch varies slightly per shot and follows Time.timeScale, so slowed time lowers the
            // sound.
            otherfx1.pitch = Random.Range(0.96f*Time.timeScale, 1.0f*Time.timeScale);
            if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
            {
                otherfx1.PlayOneShot(fireSnd, 0.9f/otherfx1.volume);
            }

            Debug.Log("StartCoroutine:"+gameObject.activeSelf);
            MuzzFlash();
            StartCoroutine(startTryingFire());
        }
    }
    /// <summary>
    /// Runs one shot as a bullet in flight: it tests a longer ray every 0.2 s, applies the first
    /// hit, then holds shooting until fireRate has passed and reloads an empty clip.
    /// </summary>
    IEnumerator startTryingFire()
    {
        // This local 0.001 hides the field of the same name, so each offset below stays within
        // ±0.001 whatever shotSpread is.
        float shotSpreadAmt = 0.001f;
        float fireVariationX = ((1.0f - (2.0f * Random.value)) * shotSpreadAmt);
        float fireVariationY = ((1.0f - (2.0f * Random.value)) * shotSpreadAmt);
        float fireVariationZ = 1;
        
        // The offset vector has z = 1 and Vector3.forward adds another 1, so the local aim is (x,
        // y, 2) before normalizing.
        Vector3 direction = Camera.main.transform.TransformDirection(
            new Vector3(fireVariationX, fireVariationY, fireVariationZ) + Vector3.forward);

        Debug.DrawRay(Camera.main.transform.position, direction*100.0f, Color.green, 2);

        float timeAlreadyPass= 0;
        // Steps at 0.1, 0.3, 0.5, 0.7 and 0.9 s: five casts at most.
        for(float time = 0.1f; time < 1.0f; time+=0.2f)
        {
            Vector3 v = direction.normalized * bulletSpeed;
            float sx = v.x*time;
            // The vertical term adds 0.5 * 10 * t² to the travelled distance; for a level shot at
            // speed 10, t = 0.1 gives about 1.0 unit and t = 0.9 gives sqrt(81 + 16.4) ≈ 9.87.
            float sy = v.y*time + 0.5f*10*time*time;
            float sz = v.z*time;
            Vector3 realDirection = new Vector3(sx,sy,sz);
            
            // Only the length of the computed path is used; each cast still starts at the camera
            // along the same direction.
            float range = realDirection.magnitude;
            RaycastHit hit;
            if(Physics.Raycast(Camera.main.transform.position, direction, out hit, range, bulletMask))
            {
                HitObject(hit, direction);
            Debug.Log("HitObject:"+time);
                break;
            }
            else
            {
                timeAlreadyPass += 0.2f;
                yield return new WaitForSeconds(0.2f);
            }
        }
        Debug.Log("startTryingFire:"+timeAlreadyPass+" "+fireRate);
        // If all five casts miss, 1.0 s has already passed and no extra wait follows; a hit on the
        // first cast waits the full fireRate.
        if(timeAlreadyPass < fireRate)
        {
            yield return new WaitForSeconds(fireRate - timeAlreadyPass);
        }
        shooting = false;
        // shooting is cleared first because reload refuses to start while it is set.
        if(bulletsLeft<=0)  reload();
    }

    /// <summary>
    /// Coroutines stop when the object is deactivated, so both flags are cleared here to avoid a
    /// weapon stuck mid-shot or mid-reload after switching back.
    /// </summary>
    private void OnEnable()
    {
        firstGetIntoFireMode = true;
        shooting = false;
        reloading = false;
        endlessSniperController.OnUpdateAmmo(bulletsLeft, ammo, false, hasGoldenClip);
    }

    /// <summary>
    /// True when both the clip and the reserve are empty.
    /// </summary>
    public bool showLuckAmmo
    {
        get
        {
            return ammo <= 0 && bulletsLeft <= 0;
        }
    }

    /// <summary>
    /// Sets reloading at once, then after reloadTime moves bullets from the reserve into the clip
    /// and clears the flag.
    /// </summary>
    IEnumerator startReload()
    {
        endlessSniperController.OnReloadUI(reloadTime);
        reloading = true;
        endlessSniperController.OnStartReloading(reloadTime);

        AudioSource otherfx = endlessSniperController.audioSource;
        otherfx.volume = 1;
        otherfx.pitch = 1 * Time.timeScale;
        if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            otherfx.PlayOneShot(reloadSnd, 1/otherfx.volume);
        }
        

        yield return new WaitForSeconds(reloadTime);

        //fill mag amount
        bulletsNeeded = bulletsPerClip - bulletsLeft;
        // Example: clip 5, 0 loaded, reserve 3 gives bulletsLeft 3 and reserve 0; with reserve 10
        // it gives a full clip and reserve 5.
        if (ammo < bulletsNeeded)
        {
           bulletsLeft += ammo;
           ammo = 0;
        }
        else
        {
            ammo -= bulletsNeeded;
            bulletsLeft = bulletsPerClip;
        }

        // A golden clip refills the reserve to 999 after every reload, bypassing the maxAmmo clamp
        // used in Start.
        if(hasGoldenClip)
        {
            ammo = 999;
        }

        reloading = false;
        endlessSniperController.OnUpdateAmmo(bulletsLeft, ammo, false, hasGoldenClip);
    }

	/// <summary>
	/// Reloads only with reserve left, a clip that is not full, and no shot or reload in progress.
	/// </summary>
	public void reload(){
        if (ammo > 0 && bulletsLeft != bulletsPerClip && !shooting && !reloading)
        {
            StartCoroutine(startReload());
		}
    }

    /// <summary>
    /// Writes clip plus reserve back as restAmmo, matching how Start and updateWeaponAmmo split it,
    /// then saves all settings.
    /// </summary>
    public void saveWeaponAmmo()
    {
        UserWeapon _userWeapon = GameZomSetting.GetInstance().weaponWithName(gameObject.name);

        if(_userWeapon != null)
        {
            _userWeapon.restAmmo = bulletsLeft+ammo;
        }

        GameZomSetting.GetInstance().save();
    }
}
