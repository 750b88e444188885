/*
 * Runs the player side of an endless sniper mode in Unity. It tracks health and armor, takes hits
 * from enemies, uses pack items, throws grenades and controls the scope field of view. Start picks
 * the weapon and armor from the saved GameZomSetting configuration and fades the scene in. After
 * that, the damage methods, item methods and UI callbacks change shared fields such as hitPoints,
 * proofPoints, zombieMotionSpeed and isHeadLarge, and forward the results to
 * EndlessSniperUIManager. Item methods share one cooldown timestamp and write the pack count back
 * through setting.save after each use. Two coroutines restore time-limited item effects, and
 * Update eases headLargenRate toward its target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndlessSniperController : MonoBehaviour, IPlayerState,IStoryController,IZombieEnvironment
{
	public float fadeTime;

	/// <summary>
	/// Distance in world units that findEmptyPosition probes ahead of the player, and also the
	/// fallback distance when the probe hits nothing.
	/// </summary>
	private const float THROW_ZOMBIE_TARGET_START_DISTANCE = 8;
	/// <summary>
	/// Threshold in degrees used by checkDamageSource: a hit whose direction is further than this
	/// from the camera's forward axis, on either folded Euler axis, shows a directional hurt
	/// indicator.
	/// </summary>
	private const float THROW_ZOMBIE_TARGET_ANGLE = 20f;


	public EndlessSniperUIManager endlessSniperUIManager;

	public EndlessSniperSFSM endlessSniperSFSM;

	public float hitPoints = 100;

	public float damageHasReceived = 0;

	public float maximumHitPoints = 100;

	/// <summary>
	/// Armor pool that soaks damage before hitPoints. Start sets it to -1 when no armor is
	/// equipped, so the "&gt; 0" tests send damage straight to health.
	/// </summary>
	public float proofPoints = 0;

	/// <summary>
	/// Hit points of the last bulletProofs entry, set in Start. It is the denominator for the armor
	/// bar rate sent to the UI.
	/// </summary>
	public float maxmumProofPoints = 0;
	/// <summary>
	/// Hit points of the equipped armor, or 0 when none is equipped. It is added to
	/// maximumHitPoints in getDamageReceiveRate.
	/// </summary>
	public float currentMaxmumProofPoints = 0;


	public int healthRecoverPoint = 100;


	public float nonScopeFV;

	public float fvRate;

	public AudioSource audioSource;



	public AudioClip addHpAudio;


	public AudioClip timeFreezeAudio;
	public float timeFreezeDuration = 10;


	public AudioClip headLargenAudio;
	public float headLargenTime = 10;

	public AudioClip zombieAttractTargetAudio;


	public AudioSource musicSource;

	public AudioSource missionEffectSource;
	public AudioSource headShootSource;
	/// <summary>
	/// Timestamps that rate-limit canAtmSound and canGetBurnSound. Starting at 0 means the first
	/// call succeeds once game time passes the limit.
	/// </summary>
	private float lastAtmTime = 0;
	private float lastBurnTime = 0;
	/// <summary>
	/// Shared cooldown stamp for every item and grenade method. Using any one of them blocks all of
	/// them for 0.5 seconds.
	/// </summary>
	public float lastUseItemTime;


	public EndlessSniperCameraKickBack endlessSniperCameraKickBack;

	public bool isHeadLarge = false;


	public AudioSource heartSource;
	public Color PainColor = new Color(0.75f, 0, 0, 0.5f);
	public AudioClip painLittle;
	public AudioClip painBig;
	public AudioClip die;
	/// <summary>
	/// Game time before which no new pain sound plays. It starts at -1 so the first hit can play
	/// one.
	/// </summary>
	float gotHitTimer = -1.0f;


	public GameObject levelLoadFadeObj;


	public EndlessSniperWeaponBehavior [] endlessSniperWeaponBehaviors;
	public EndlessSniperWeaponBehavior currentEndlessSniperWeaponBehavior;


	public AudioClip[] scenMusic;


	public UserWeapon weapon;


	private EndlessSniperCameraController endlessSniperCameraController;

	/// <summary>
	/// Last zoom rate from OnUpdateFV. changeToScopeMode reuses it to restore the same zoom after
	/// leaving non-scope mode.
	/// </summary>
	private float currentFv = 0;


	public GameObject testObject;


	GameZomSetting setting;



	/// <summary>
	/// Shows the head-shot popup with the gold amount, then passes the same amount to the state
	/// machine.
	/// </summary>
	public void addHeadShot(int gold){
		endlessSniperUIManager.ShowHeadShot(gold);
		endlessSniperSFSM.addHeadShot(gold);
	}

	/// <summary>
	/// Main hit handler. When the player is alive, it locates the source for the hurt indicator and
	/// subtracts damage from armor first, otherwise from health. It plays a throttled pain sound,
	/// triggers Die at zero, refreshes both bars and toggles the heartbeat. Because this method,
	/// ApplyDamageV2 and HealPlayer each require hitPoints &gt; 0, no changes happen inside this
	/// class after death, and Die runs once.
	/// </summary>
	public void ApplyDamage(Damage d) 
	{
		float damage=d.damage;
		if (hitPoints > 0) 
		{
			// Zombies report bodyPosition() as the source. Other components use their transform,
			// and a null or non-component target skips the indicator.
			if(d.target!=null&&d.target is Component)
			{
				if(d.target is FSMZombieAI)
				{
					checkDamageSource(((FSMZombieAI)d.target).bodyPosition());
				}
				else
				{
					checkDamageSource(((Component)d.target).transform.position);
				}

				// Only these two attacker types trigger ShowBit. ApplyDamageV2 does not call it.
				if(d.target is FSMDogAI ||d.target is FSMFlyZombieAI){
					ShowBit();
				}

			}

			int painKickUpAmt = 0;
			int painKickSideAmt = 0;
			
			// Armor overflow is not carried over. With 10 armor and 25 damage, armor drops to 0
			// and health is unchanged. damageHasReceived still counts the full 25.
			if (proofPoints > 0) {
				proofPoints -= damage;
				if (proofPoints < 0) { 
					proofPoints = 0;
				}
			} else {
				hitPoints -= damage;
			}
			damageHasReceived += damage;
			
			// Sends health as an integer percentage taken after the subtraction: 45 of 100 gives
			// 45. Armor is not included.
			OnHurt ((int)(hitPoints / maximumHitPoints * 100));
			
			// At most one pain clip plays per 0.5–0.75 s window, and only when both clips are
			// assigned. The loud clip is chosen when remaining health is under 40 or a single hit
			// exceeds 30.
			if (Time.time > gotHitTimer && 
			    painBig != null && 
			    painLittle != null) {
				
				if (hitPoints < 40 || damage > 30) {
					if (GameZomSetting.GetInstance ().playerConfiguration.isSoundOn) {
						AudioSource.PlayClipAtPoint (painBig, Camera.main.transform.position);
					}
					gotHitTimer = Time.time + UnityEngine.Random.Range (0.5f, 0.75f);
				} else {
					if (GameZomSetting.GetInstance ().playerConfiguration.isSoundOn) {
						AudioSource.PlayClipAtPoint (painLittle, Camera.main.transform.position);		
					}
					gotHitTimer = Time.time + UnityEngine.Random.Range (0.5f, 0.75f);
				}
			}
			
			painKickUpAmt = UnityEngine.Random.Range(100,-100);
			if(painKickUpAmt<50&&painKickUpAmt>0){
				painKickUpAmt = 50;
			}
			if(painKickUpAmt<0&&painKickUpAmt>-50){
				painKickUpAmt = -50;
			}
			
			painKickSideAmt = UnityEngine.Random.Range(70,-70);
			if(painKickSideAmt<50&&painKickSideAmt>0){
				painKickSideAmt = 50;
			}
			if(painKickSideAmt<0&&painKickSideAmt>-50){
				painKickSideAmt = -50;
			}
			
			// Die runs before the bar update, so the UI still receives the final zero-health rate
			// afterward.
			if (hitPoints <= 0) {
				Die ();
			}
			OnUpdateHP(hitPoints / maximumHitPoints,proofPoints / maxmumProofPoints);
			
			// The heartbeat loops only while alive and under 30% health. At zero health or 30% and
			// above, it is stopped.
			if (hitPoints / maximumHitPoints < 0.3f&&hitPoints>0) {
				if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn){
					heartSource.Play();
				}
				
				
			} else {
				heartSource.Stop();
			}



		}
	}



	public void ApplyDamageFromLeft(Damage d) 
	{ 
		ApplyDamageV2 (d, true);
	}
	
	public void ApplyDamageFromRight(Damage d) 
	{ 
		ApplyDamageV2 (d, false);
	}

	/// <summary>
	/// Same health and armor flow as ApplyDamage, reached through ApplyDamageFromLeft and
	/// ApplyDamageFromRight. This path has no ShowBit call.
	/// </summary>
	public void ApplyDamageV2(Damage d,bool isLeftAttack) 
	{
		float damage=d.damage;
		if (hitPoints > 0)
		{
			if(d.target!=null&&d.target is Component)
			{
				if(d.target is FSMZombieAI)
				{
					checkDamageSource(((FSMZombieAI)d.target).bodyPosition());
				}
				else
				{
					checkDamageSource(((Component)d.target).transform.position);
				}

			}

			int painKickUpAmt = 0;
			int painKickSideAmt = 0;
			
			if (proofPoints > 0) {
				proofPoints -= damage;
				if (proofPoints < 0) { 
					proofPoints = 0;
				}
			} else {
				hitPoints -= damage;
			}
			damageHasReceived += damage;
			
			OnHurt ((int)(hitPoints / maximumHitPoints * 100));
			
			if (Time.time > gotHitTimer && 
			    painBig != null && 
			    painLittle != null) {
				
				if (hitPoints < 40 || damage > 30) {
					if (GameZomSetting.GetInstance ().playerConfiguration.isSoundOn) {
						AudioSource.PlayClipAtPoint (painBig, Camera.main.transform.position);
					}
					gotHitTimer = Time.time + UnityEngine.Random.Range (0.5f, 0.75f);
				} else {
					if (GameZomSetting.GetInstance ().playerConfiguration.isSoundOn) {
						AudioSource.PlayClipAtPoint (painLittle, Camera.main.transform.position);		
					}
					gotHitTimer = Time.time + UnityEngine.Random.Range (0.5f, 0.75f);
				}
			}
			
			painKickUpAmt = UnityEngine.Random.Range(100,-100);
			if(painKickUpAmt<50&&painKickUpAmt>0){
				painKickUpAmt = 50;
			}
			if(painKickUpAmt<0&&painKickUpAmt>-50){
				painKickUpAmt = -50;
			}
			
			painKickSideAmt = UnityEngine.Random.Range(70,-70);
			if(painKickSideAmt<50&&painKickSideAmt>0){
				painKickSideAmt = 50;
			}
			if(painKickSideAmt<0&&painKickSideAmt>-50){
				painKickSideAmt = -50;
			}

			if(isLeftAttack == false) {

				painKickUpAmt = UnityEngine.Random.Range(0, -50);
				painKickSideAmt = UnityEngine.Random.Range(70, 50);
				
			} else {

				painKickUpAmt = UnityEngine.Random.Range(0, -50);
				painKickSideAmt = UnityEngine.Random.Range(-70, -50);
				
			}
			
			if (hitPoints <= 0) {
				Die ();
			}
			OnUpdateHP(hitPoints / maximumHitPoints,proofPoints / maxmumProofPoints);
			
			if (hitPoints / maximumHitPoints < 0.3f&&hitPoints>0) {
				if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn){
					heartSource.Play();
				}
				
				
			} else {
				heartSource.Stop();
			}
		}
	}

	/// <summary>
	/// Returns true at most once every 5 seconds and records the time only when it does, so callers
	/// can gate a sound by calling it.
	/// </summary>
	public bool canAtmSound(){
		if(Time.time-lastAtmTime>5){
			lastAtmTime = Time.time;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same pattern as canAtmSound with a 2 second window.
	/// </summary>
	public bool canGetBurnSound(){
		if(Time.time-lastBurnTime>2){
			lastBurnTime = Time.time;
			return true;
		}
		return false;
	}

	public void changeToNonScopeMode(){
		endlessSniperCameraKickBack.fov = nonScopeFV;
		if(endlessSniperCameraController!=null){
			endlessSniperCameraController.fvRate=0;
		}

	}


	/// <summary>
	/// Restores the zoom stored by OnUpdateFV. Mathf.Lerp clamps the rate to 0–1, so with minFV 10,
	/// maxFV 30 and rate 0.25, the FOV becomes 15.
	/// </summary>
	public void changeToScopeMode(){
		float newFV = Mathf.Lerp(currentEndlessSniperWeaponBehavior.minFV,currentEndlessSniperWeaponBehavior.maxFV,currentFv);
		endlessSniperCameraKickBack.fov=newFV;
		if(endlessSniperCameraController!=null){
			endlessSniperCameraController.fvRate= currentFv;
		}
	}


	/// <summary>
	/// Works out where a hit came from relative to the camera and sends the UI a screen angle when
	/// the source is off-center.
	/// </summary>
	private void checkDamageSource(Vector3 v){
		Vector3 v1 = Camera.main.transform.InverseTransformDirection (v-Camera.main.transform.position);


		// Rotation from the source direction onto camera forward. Its x and y Euler angles are
		// folded into 0–180 so they measure deviation regardless of side.
		Vector3 damageDirection =Quaternion.FromToRotation(v1, new Vector3(0,0,1)).eulerAngles;

		if(damageDirection.x>180){
			damageDirection.x =360 - damageDirection.x ;
		}
		
		if(damageDirection.y>180){
			damageDirection.y =360 - damageDirection.y ;
		}

		// Sources within 20 degrees on both axes count as in front and show no indicator.
		if(damageDirection.x>THROW_ZOMBIE_TARGET_ANGLE||damageDirection.y>THROW_ZOMBIE_TARGET_ANGLE){
			Quaternion q = Quaternion.FromToRotation(v1, new Vector3(1,0,0));
			
			// The angle is measured from local left in the camera's x/y plane, mirrored to 180–360
			// when the source is below, then shifted by 90 and negated. Above gives 0, right gives
			// -90, left gives 90 and below gives -180.
			float angle = Vector3.Angle(Vector3.left, new Vector3(v1.x,v1.y,0));
			if(v1.y<0){
				angle = 360 - angle;
			}
			angle-=90f;
			angle = -angle;

			Debug.Log("checkDamageSource:"+v1);

			GotHurt(angle);
		}

		Debug.DrawLine(v,Camera.main.transform.position,Color.blue,3);
	}
	
	/// <summary>
	/// Orders vectors by y only, ascending. zombieEularOutFOV uses it to sort by yaw.
	/// </summary>
	public static int compareVector3(Vector3 v1,Vector3 v2){
		return v1.y.CompareTo(v2.y);
	}
	
	public int currentAmmo (){
		return currentEndlessSniperWeaponBehavior.ammo;
	}
	
	/// <summary>
	/// Plays the death clip when sound is on and spawns a fade object. It tells the object named
	/// "Story" that the mission failed, starts the death coroutine and hides the sniper UI.
	/// </summary>
	private void Die (){
		if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn){
			AudioSource.PlayClipAtPoint (die, Camera.main.transform.position);
		}
		
		GameObject levelLoadFadeObj2 = Instantiate (levelLoadFadeObj) as GameObject;
		
		// GameObject.Find returns null when no object has this name, so the scene needs a "Story"
		// object for the SendMessage call.
		GameObject sceneConfig = GameObject.Find ("Story");
		sceneConfig.SendMessage ("OnMissionFailed");
		
		StartCoroutine (playDieAnime ());

		endlessSniperUIManager.hideEndlessSniper();
	}
	
	/// <summary>
	/// Finds a point ahead of the player. It is the first "World Collision" surface within 8 units
	/// along the horizontal facing, or the point 8 units out when nothing is hit.
	/// </summary>
	private Vector3 findEmptyPosition(){
		
		Vector3 freePosition;
		
		float flyPointDistance=THROW_ZOMBIE_TARGET_START_DISTANCE;
		FPSPlayer fpsPlayer = GetComponentInChildren<FPSPlayer> ();
		
		Vector3 director = fpsPlayer.transform.rotation * new Vector3 (0, 0, 1);
		
		// The vertical part is dropped so the probe runs level even when the player looks up or
		// down.
		director.y = 0;

		Debug.Log("director:"+ director);
		Ray ray = new Ray (fpsPlayer.transform.position, director);
		
		RaycastHit hit;
		
		// A bit mask with only the "World Collision" layer set, so the raycast ignores every other
		// layer.
		int layerMask=1<< LayerMask.NameToLayer("World Collision");
		
		if (Physics.Raycast (ray,out hit, flyPointDistance, layerMask)) {
			freePosition=hit.point;

			Debug.Log("HERE11111");
			return freePosition;
		}
		
		freePosition = fpsPlayer.transform.position + (director*THROW_ZOMBIE_TARGET_START_DISTANCE);

		Debug.Log("HERE22222");
		return freePosition;
	}


	public void Fire(){
		if (currentEndlessSniperWeaponBehavior != null) {
			currentEndlessSniperWeaponBehavior.Fire ();
		}
	}
	
	/// <summary>
	/// Damage taken as a percentage of health plus equipped armor. With 100 health, 50 armor and 75
	/// damage received, it returns 50. The cast truncates the fraction.
	/// </summary>
	public int getDamageReceiveRate (){
		return (int)(damageHasReceived / (maximumHitPoints + currentMaxmumProofPoints) * 100);
	}
	
	
	public int getHp(){
		return (int)hitPoints;
	}
	
	public float goldRate(){
		return 1;
	}
	
	public void GotHurt(float angle){
		endlessSniperUIManager.GotHurt(angle);
	}
	
	/// <summary>
	/// Exact float equality works because HealPlayer clamps to maximumHitPoints rather than
	/// overshooting.
	/// </summary>
	public bool IsHpFull (){
		if (hitPoints == maximumHitPoints) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Adds health only while alive and caps it at the maximum: 40 plus 100 with a maximum of 100
	/// gives 100. It then refreshes the bars and heartbeat like the damage path.
	/// </summary>
	public void HealPlayer(float healAmt){
		if (hitPoints > 0) 
		{ 
			if ((hitPoints + healAmt) > maximumHitPoints) { 
				hitPoints = maximumHitPoints; 
			} else {
				hitPoints += healAmt;
			}
			OnUpdateHP(hitPoints / maximumHitPoints,proofPoints / maxmumProofPoints);
			
			if (hitPoints / maximumHitPoints < 0.3f&&hitPoints>0) {
				if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn){
					heartSource.Play();
				}
				
				
			} else {
				heartSource.Stop();
			}
		}
	}
	
	
	/// <summary>
	/// Uses one health item when the shared 0.5 s cooldown has passed and the pack holds at least
	/// one.
	/// </summary>
	public void healthRecover(){
		if (Time.time - lastUseItemTime >= 0.5f) {
			
			if(setting.GetPackItem(setting.weaponConfiguration.healthRecover.id)!=null&&
			   setting.GetPackItem(setting.weaponConfiguration.healthRecover.id).num>0){
				
				// At full health it returns before the cooldown stamp or count changes, so the
				// item is not spent.
				if(IsHpFull()){
					return;
				}
				
				if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn){
					audioSource.PlayOneShot(addHpAudio);
				}
				
				lastUseItemTime = Time.time;
				
				// Heals first, then decrements the pack entry and saves it, so the stored count
				// matches the use.
				HealPlayer(healthRecoverPoint);
				
				
				UserPack.PackItem p = setting.GetPackItem (setting.weaponConfiguration.healthRecover.id);
				p.num--;
				
				setting.save ();
			}
		}
		
	}
	
	/// <summary>
	/// Reports whether any "Zombie"-tagged object lies within 0.5 units of the point on both the x
	/// and z axes, which is a square rather than a circle. The vector's y holds the world z.
	/// </summary>
	private bool isPositionInZombieRange(Vector2 position){
		float radius=0.5f;
		
		GameObject [] zombieGameObjects=GameObject.FindGameObjectsWithTag("Zombie");
		
		Debug.Log("Checking zombies:"+zombieGameObjects.Length);
		
		List<GameObject> zombieListA=new List<GameObject>(zombieGameObjects);
		
		List<GameObject> cleanedList=new List<GameObject>();
		
		foreach(GameObject gameObject in zombieListA){
			Vector3 zombiePosition=gameObject.transform.position;
			
			// Zombies outside the square are collected here and removed from the copy afterward,
			// leaving only the nearby ones to count.
			if(Mathf.Abs(zombiePosition.x-position.x)>radius || Mathf.Abs( gameObject.transform.position.z-position.y)>radius){
				cleanedList.Add(gameObject);
			}
		}
		
		foreach(GameObject gameObject in cleanedList){
			zombieListA.Remove(gameObject);
		}
		
		return zombieListA.Count>0;
	}
	
	public void OnAim (){
	}
	
	
	
	/// <summary>
	/// Undoes OnPause: normal time scale and music back at 0.8 volume.
	/// </summary>
	public void OnContinue (){
		Time.timeScale = 1;
		musicSource.volume = 0.8f ;
	}
	
	public void OnGameExit (){
		currentEndlessSniperWeaponBehavior.saveWeaponAmmo ();

	}
	
	public void OnHurt (int hp){

		endlessSniperUIManager.OnHurt (hp);

	}

	/// <summary>
	/// Time scale 0 freezes physics and scaled timers, including the WaitForSeconds item-recovery
	/// coroutines, and the music is muted rather than stopped.
	/// </summary>
	public void OnPause (){

		Debug.Log("OnPause:" + Time.timeScale);
		Time.timeScale = 0;
		musicSource.volume = 0f ;

	}
	
	public void OnReload (){
		currentEndlessSniperWeaponBehavior.reload ();
	}
	
	
	public void OnReloadUI(float duration){

		endlessSniperUIManager.OnReloadUI(duration);

	}



	
	public void OnStartFire (){
		Fire ();
	}

	public void OnStartReloading(float time){

	}
	
	public void OnStopFire (){
	}
	
	public void OnUpdateAmmo (int ammo,int max,bool isInfinity ,bool hasGoldenClip){
		endlessSniperUIManager.OnUpdateAmmo(ammo,max,isInfinity,hasGoldenClip);
	}
	
	/// <summary>
	/// Applies a zoom rate straight to the main camera. The FOV is lerped between the weapon's
	/// minFV and maxFV, the kick-back and camera controller are synced, and the rate is stored for
	/// changeToScopeMode.
	/// </summary>
	public void OnUpdateFV (float fv){

		this.currentFv = fv;

		Camera.main.fieldOfView = Mathf.Lerp (currentEndlessSniperWeaponBehavior.minFV, currentEndlessSniperWeaponBehavior.maxFV,currentFv);

		endlessSniperCameraKickBack.fov = Camera.main.fieldOfView;

		if(endlessSniperCameraController!=null){
			endlessSniperCameraController.fvRate=currentFv;
		}

	}
	
	
	public void OnUpdateHP (float healthRate,float proofRate){
		endlessSniperUIManager.OnUpdateHp(healthRate,proofRate);
	}
	
	public void OnUpdateWave (int wave){
		endlessSniperUIManager.updateWave(wave);
	}
	/// <summary>
	/// Callback fired when the attract target dies, so listeners can pick a new target.
	/// </summary>
	public System.Action updateZombieTargetHandle { get; set; }
	
	/// <summary>
	/// Clears the target before notifying, so listeners see null when they read
	/// zombieAttractTarget.
	/// </summary>
	public void OnZombieAttractTargetDie (){
		zombieAttractTarget = null;
		if(updateZombieTargetHandle!=null){
			updateZombieTargetHandle();
		}
	}

	IEnumerator playDieAnime(){
		int painKickUpAmt=0;
		int painKickSideAmt=0;	
		
		painKickUpAmt = UnityEngine.Random.Range(100,-100);
		if(painKickUpAmt<50&&painKickUpAmt>0){
			painKickUpAmt = 50;
		}
		if(painKickUpAmt<0&&painKickUpAmt>-50){
			painKickUpAmt = -50;
		}
		
		
		painKickSideAmt = UnityEngine.Random.Range(100,-100);
		if(painKickSideAmt<50&&painKickSideAmt>0){
			painKickSideAmt = 50;
		}
		if(painKickSideAmt<0&&painKickSideAmt>-50){
			painKickSideAmt = -50;
		}
		
		Quaternion painKickRotation;
		painKickRotation =Quaternion.Euler(Camera.main.transform.localRotation.eulerAngles-(new Vector3(painKickUpAmt,painKickSideAmt,0)));
		
		yield return new WaitForSeconds (0.5f);
		yield return new WaitForSeconds (0.5f);
		Debug.Log ("Die Anime:" + Camera.main.gameObject.name);
	}
	
	private void playFailSound(){
		
		if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn){
			missionEffectSource.PlayOneShot(Resources.Load("audio/fail",typeof(AudioClip)) as AudioClip);
		}

	}
	
	/// <summary>
	/// Ends the head-enlarge effect after headLargenTime seconds of scaled time. Update then eases
	/// the rate back to 1.
	/// </summary>
	IEnumerator recoverZombieHeadLarger(){
		
		yield return new WaitForSeconds(headLargenTime);
		
		isHeadLarge = false;
	}
	
	/// <summary>
	/// Ends the slow-down after timeFreezeDuration, resets speed to 1 and notifies listeners as
	/// timeFreeze did.
	/// </summary>
	IEnumerator recoverZombieMotionSpeed(){
		
		yield return new WaitForSeconds(timeFreezeDuration);
		
		zombieMotionSpeed = 1;
		
		if(updatezombieMotionSpeedHandle!=null){
			updatezombieMotionSpeedHandle();
		}
	}
	
	public void ShowBit(){
		endlessSniperUIManager.ShowBit();
	}
	
	public void ShowFailEffect (){
		
	}
	
	public void showWarningWord(string word){
		endlessSniperUIManager.showWarningWord(word);
	}
	
	
	public void SplashBlood (){
		endlessSniperUIManager.GetComponent<SplashBloodController>().SplashBlood();
	}
	
	/// <summary>
	/// Builds the run. It picks the weapon, resolves armor, fades in, resets counters and effects,
	/// starts random music, activates the matching weapon object and pushes the first HP, ammo and
	/// FOV state to the UI.
	/// </summary>
	void Start()
	{
		string weaponIdentey = "Sniper";
		
		// Index 2 selects "SVD". Any other value keeps "Sniper".
		if (GameZomSetting.GetInstance().playerConfiguration.endlessSniperWeaponIndex == 2 ) {
			weaponIdentey = "SVD";
		}
		
		weapon = GameZomSetting.GetInstance ().weaponWithName (weaponIdentey);
		
		
		// -1 marks "no armor" until an id match below replaces it.
		proofPoints = -1;
		
		maxmumProofPoints = GameZomSetting.GetInstance ().weaponConfiguration.bulletProofs [GameZomSetting.GetInstance ().weaponConfiguration.bulletProofs.Length - 1].hp;
		
		string proofId=GameZomSetting.GetInstance().playerConfiguration.bulletProof.itemId;
		
		if(proofId.Length>0){
			
			// Every entry is checked, so with duplicate ids the last match wins.
			foreach(WeaponConfiguration.BulletProof proof in GameZomSetting.GetInstance().weaponConfiguration.bulletProofs){
				
				if(proof.id==proofId){
					proofPoints=proof.hp;
				}
			}
		}
		
		if (proofPoints > 0) {
			currentMaxmumProofPoints=proofPoints;
		} else {
			currentMaxmumProofPoints=0;
		}
		
		GameObject levelLoadFadeObj2 = Instantiate (levelLoadFadeObj) as GameObject;
		LevelLoadFade levelLoadFade=levelLoadFadeObj2.GetComponent<LevelLoadFade> ();
		
		levelLoadFade.FadeAndLoadLevel (Color.black,fadeTime,true);

		
		damageHasReceived = 0;
		
		zombieMotionSpeed = 1;
		
		headLargenRate = 1;
		endlessSniperCameraController = GetComponent<EndlessSniperCameraController>();
		setting = GameZomSetting.GetInstance ();
		
		isHeadLarge = false;
		
		audioSource = GetComponent<AudioSource> ();
		
		// The integer Random.Range excludes its upper bound, so any track index from 0 to Length-1
		// can be chosen.
		musicSource.clip=scenMusic[UnityEngine.Random.Range(0,scenMusic.Length)];

		updateMusicState ();


		// Only behaviors whose GameObject name equals the weapon name stay active. If none match,
		// currentEndlessSniperWeaponBehavior keeps its previous value.
		foreach (EndlessSniperWeaponBehavior wb in endlessSniperWeaponBehaviors) {

			if(wb.gameObject.name==weapon.name){
				currentEndlessSniperWeaponBehavior = wb;

				wb.gameObject.SetActive(true);
				Debug.Log("active weapon:"+weapon.name);
			}else{
				wb.gameObject.SetActive(false);
			}
		}

		
		endlessSniperUIManager.OnChangeWeapon (weapon.name);
		
		// With no armor, the armor rate is -1 divided by maxmumProofPoints.
		OnUpdateHP(hitPoints / maximumHitPoints,proofPoints / maxmumProofPoints);
		
		Camera.main.fieldOfView= nonScopeFV;


		endlessSniperCameraKickBack.fov = Camera.main.fieldOfView;

		endlessSniperUIManager.updateData ();
	}
	
	/// <summary>
	/// Spawns a burn grenade from the pack, subject to the shared cooldown and a nonzero count.
	/// </summary>
	public void throwBurnGrenade(){
		if (Time.time - lastUseItemTime >= 0.5f) {
			if(setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id)!=null&&
			   setting.GetPackItem(setting.weaponConfiguration.burnGrenade.id).num>0){
				
				lastUseItemTime = Time.time;
				
				
				
				// The item is spent and saved before the grenade is created.
				UserPack.PackItem p = setting.GetPackItem (setting.weaponConfiguration.burnGrenade.id);
				p.num--;
				
				setting.save ();
				
				
				// Spawns 1 unit right and 1 up in the player's frame, with a random spin.
				GameObject grenadeInstance = ( GameObject )Instantiate(Resources.Load( "Prefabs/grenades_3" ) , transform.position+transform.rotation*new Vector3(1,1,0), UnityEngine.Random.rotation ) ;
				grenadeInstance.GetComponent<BurnGrenade>().damage = setting.weaponConfiguration.normalGrenade.damage;
				grenadeInstance.SetActive(true);
				
				
				GameObject gameObject2=GameObject.Find("FPS Weapons");
				
				if(gameObject2==null){
					Debug.LogError("cannot find BoxColliderect");
				}
				
				Vector3 v1=new Vector3(0,300,2000);
				
				// Flight time from the launch height of the "FPS Weapons" object. With y force 300
				// at height 0, it is 0.3 plus sqrt(9 + 100)/10, or about 1.344.
				float time=v1.y*0.001f+Mathf.Sqrt(Mathf.Pow(0.01f*v1.y, 2)+(2*10f*(5+gameObject2.transform.position.y)))/10f;
				
				// Sideways force from the flight time: -1 / 1.344 / 0.02 is about -37.2.
				v1.x=-1/time/0.02f;
				
				// The local force is turned into the aim direction of the "FPS Weapons" object
				// before being applied.
				Vector3 f=gameObject2.transform.rotation*v1;
				
				Debug.Log("orignalF :"+v1.x+" "+time);
				
				grenadeInstance.GetComponent<Rigidbody>().AddForce(f);
			}
		}
		
	}
	
	public void throwHighGrenade(){
		
		if (Time.time - lastUseItemTime >= 0.5f) {
			
			if(setting.GetPackItem(setting.weaponConfiguration.highGrenade.id)!=null&&
			   setting.GetPackItem(setting.weaponConfiguration.highGrenade.id).num>0){
				
				lastUseItemTime = Time.time;
				
				UserPack.PackItem p = setting.GetPackItem (setting.weaponConfiguration.highGrenade.id);
				p.num--;
				
				setting.save ();
				
				
				GameObject grenadeInstance = ( GameObject )Instantiate(Resources.Load( "Prefabs/grenades_2" ) , transform.position+transform.rotation*new Vector3(1,1,0), UnityEngine.Random.rotation ) ;
				grenadeInstance.GetComponent<HighGrenade>().damage = setting.weaponConfiguration.highGrenade.damage;
				grenadeInstance.SetActive(true);

				GameObject gameObject2=GameObject.Find("FPS Weapons");
				
				if(gameObject2==null){
					Debug.LogError("cannot find BoxColliderect");
				}

				Vector3 v1=new Vector3(0,300,2000);
				
				float time=v1.y*0.001f+Mathf.Sqrt(Mathf.Pow(0.01f*v1.y, 2)+(2*10f*(5+gameObject2.transform.position.y)))/10f;
				
				v1.x=-1/time/0.02f;
				
				Vector3 f=gameObject2.transform.rotation*v1;
				
				Debug.Log("orignalF :"+v1.x+" "+time);
				
				grenadeInstance.GetComponent<Rigidbody>().AddForce(f);
			}
		}
		
	}
	
	/// <summary>
	/// Same throw as the other grenades but with y force 30. At height 0 the time is about 0.03 +
	/// 1.0004 = 1.03, giving an x force near -48.5. The lockUserBehaviour check passes because that
	/// property returns false.
	/// </summary>
	public void throwNormalGrenade(){

		if (Time.time - lastUseItemTime >= 0.5f &&
		    !lockUserBehaviour) {
			
			if(setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id)!=null&&
			   setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id).num>0){
				
				lastUseItemTime = Time.time;
				
				UserPack.PackItem p = setting.GetPackItem (setting.weaponConfiguration.normalGrenade.id);
				p.num--;
				
				setting.save ();
				
				
				GameObject grenadeInstance = ( GameObject )Instantiate(Resources.Load( "Prefabs/grenades_1" ) , transform.position+transform.rotation*new Vector3(1,1,0), UnityEngine.Random.rotation ) ;
				grenadeInstance.GetComponent<Grenade>().damage = setting.weaponConfiguration.normalGrenade.damage;
				grenadeInstance.SetActive(true);
				
				
				GameObject gameObject2=GameObject.Find("FPS Weapons");
				
				if(gameObject2==null){
					Debug.LogError("cannot find BoxColliderect");
				}
				
				Vector3 v1=new Vector3(0,30,2000);
				
				float time=v1.y*0.001f+Mathf.Sqrt(Mathf.Pow(0.01f*v1.y, 2)+(2*10f*(5+gameObject2.transform.position.y)))/10f;
				
				v1.x=-1/time/0.02f;
				
				Vector3 f=gameObject2.transform.rotation*v1;
				
				Debug.Log("orignalF :"+v1.x+" "+time);
				grenadeInstance.GetComponent<Rigidbody>().AddForce(f);
				
			}
		}
		
	}
	
	public void throwSelfDestructTarget(){
	
		

	}
	
	/// <summary>
	/// Slows zombies to 0.4 speed for timeFreezeDuration seconds. The speed &gt;= 1 condition
	/// blocks a second freeze until recoverZombieMotionSpeed resets it.
	/// </summary>
	public void timeFreeze(){
		
		if (Time.time - lastUseItemTime >= 0.5f &&
		    !lockUserBehaviour &&
		    setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id)!=null&&
		    setting.GetPackItem(setting.weaponConfiguration.timeFreeze.id).num>0&&
		    zombieMotionSpeed>=1) {
			
			if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn){
				audioSource.PlayOneShot(timeFreezeAudio);
			}
			
			lastUseItemTime = Time.time;
			
			zombieMotionSpeed = 0.4f;
			
			StartCoroutine(recoverZombieMotionSpeed());
			
			if(updatezombieMotionSpeedHandle!=null){
				updatezombieMotionSpeedHandle();
			}
			
			
			UserPack.PackItem p = setting.GetPackItem (setting.weaponConfiguration.timeFreeze.id);
			p.num--;
			
			setting.save ();
		}
	}
	
	void Update()
	{
		// Moves the head scale toward 1.7 while enlarged, or 1.0 otherwise, at 1 unit per second,
		// so a full change takes about 0.7 seconds.
		headLargenRate = Mathf.MoveTowards (headLargenRate, isHeadLarge ? 1.7f : 1.0f, Time.deltaTime*1f);
	}
	
	/// <summary>
	/// Starts the music only when it is enabled and not already playing, so repeated calls do not
	/// restart the track.
	/// </summary>
	public void updateMusicState(){
		
		if(GameZomSetting.GetInstance().playerConfiguration.isMusicOn){
			if(!musicSource.isPlaying){
				musicSource.Play();
			}
		}else{
			musicSource.Stop();
		}
	}
	
	public void updateWeaponAmmo(){
		currentEndlessSniperWeaponBehavior.updateWeaponAmmo ();
	}
	

	/// <summary>
	/// The !isHeadLarge condition blocks stacking. The effect ends through recoverZombieHeadLarger.
	/// </summary>
	public void useHeadLargen(){
		
		if (Time.time - lastUseItemTime >= 0.5f &&
		    !lockUserBehaviour &&
		    !isHeadLarge&&
		    setting.GetPackItem(setting.weaponConfiguration.headLargen.id)!=null&&
		    setting.GetPackItem(setting.weaponConfiguration.headLargen.id).num>0) {
			if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn){
				audioSource.PlayOneShot(headLargenAudio);
			}
			
			lastUseItemTime = Time.time;
			
			// The coroutine waits before resetting the flag, so starting it before setting
			// isHeadLarge is fine.
			StartCoroutine(recoverZombieHeadLarger());
			
			isHeadLarge = true;
			
			UserPack.PackItem p = setting.GetPackItem (setting.weaponConfiguration.headLargen.id);
			p.num--;
			
			setting.save ();
		}
	}
	
	
	
	/// <summary>
	/// Returns the yaw and pitch offsets of live zombies, sorted by yaw, when every live zombie is
	/// outside the view band. It returns null as soon as one is inside.
	/// </summary>
	public Vector3[] zombieEularOutFOV(){
		List<GameObject> zombieA=new List<GameObject>(GameObject.FindGameObjectsWithTag("Zombie"));
		
		List<Vector3> outTargets=new List<Vector3>();
		
		foreach(GameObject zombieGO in zombieA){
			
			// Every "Zombie"-tagged object must carry FSMZombieAI for this check.
			if(zombieGO.GetComponent<FSMZombieAI>().isLive==false){
				continue;
			}
			
			Quaternion q=Quaternion.FromToRotation(zombieGO.transform.position-Camera.main.transform.position, Camera.main.transform.rotation*new Vector3(0,0,1));
			
			Vector3 es=q.eulerAngles;
			
			// Yaw between FOV-5 and 360-FOV+5 counts as outside. With FOV 40, that band is 35 to
			// 325 degrees.
			if(es.y>=Camera.main.fieldOfView-5){
				if(q.eulerAngles.y<=360-Camera.main.fieldOfView+5){
					outTargets.Add(q.eulerAngles);
				}else{
					return null;
				}
				
			}else{
				return null;
			}
		}
		
		outTargets.Sort (new System.Comparison<Vector3> (compareVector3));
		
		return outTargets.ToArray();
	}
	

	/// <summary>
	/// The getter returns false and the setter does nothing, so every item check on this flag
	/// passes.
	/// </summary>
	public bool lockUserBehaviour {
		get{
			return false;
		}
		set{
		}
	}

	public ZombieAttractTarget zombieAttractTarget { get; set; }
	
	public float zombieMotionSpeed { get; set; }

	/// <summary>
	/// True once health reaches zero or below. Armor is not considered.
	/// </summary>
	public bool isOver{

		get{
			return hitPoints<=0;
		}
	}

	public GameObject currentStoryGameObject{
		get{
			
			return null;
		}
	}

	/// <summary>
	/// Fixed "Player" tag. Assignments are ignored.
	/// </summary>
	public string enemyTag {
		get{
			return "Player";
		}
		set{
		}
	}

	/// <summary>
	/// Reads the live transform position. Assignments are ignored.
	/// </summary>
	public Vector3 position {
		get{
			return transform.position;
		}
		set{
		}
	}

	public System.Action updatezombieMotionSpeedHandle { get; set; }

	public float headLargenRate { get; set; }

	public bool showLuckAmmo{
		get{
			return currentEndlessSniperWeaponBehavior.showLuckAmmo;
		}
	}
}
