/*
 * Runs the player's consumable items and connects input, weapons, UI and zombies. IPlayerState
 * calls are forwarded to PlayerWeapons, SnipUIManager, SmoothMouseLook or FPSPlayer. The
 * IZombieEnvironment members expose shared state such as zombieMotionSpeed, headLargenRate and the
 * current attract target, with callback actions announcing changes. Each item method requires 0.5
 * s since lastUseItemTime and, for all but throwSelfDestructTarget, a pack entry in GameZomSetting
 * with a positive count. It then applies its effect, decrements the count and saves. Timed effects
 * end through coroutines, and Update eases headLargenRate toward its current goal.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using static UserPack;

public class PlayerPropsManager : MonoBehaviour,IPlayerState,IZombieEnvironment {
	/// <summary>
	/// Distance in world units that findEmptyPosition probes ahead of the player, and the placement
	/// distance when the probe hits nothing.
	/// </summary>
	private const float THROW_ZOMBIE_TARGET_START_DISTANCE = 8.0f;
	private const float THROW_ZOMBIE_TARGET_ANGLE = 20.0f;
	/// <summary>
	/// Amount passed to FPSPlayer.HealPlayer for each health item used.
	/// </summary>
	public int healthRecoverPoint=100;
	/// <summary>
	/// Seconds the head-largen effect stays on before recoverZombieHeadLarger clears isHeadLarge.
	/// </summary>
	public float headLargenTime=10.0f;
	/// <summary>
	/// Seconds zombies stay slowed after timeFreeze before recoverZombieMotionSpeed restores speed
	/// 1.
	/// </summary>
	public float timeFreezeDuration=10.0f;
	/// <summary>
	/// While true, Update grows headLargenRate toward 1.7, and useHeadLargen refuses to start again
	/// until it is cleared.
	/// </summary>
	public bool isHeadLarge;
	/// <summary>
	/// Invoked on every assignment to lockUserBehaviour, including the false set in Start.
	/// </summary>
	public Action lockUserBehaviourHandle;
	public ScoreViewController scoreViewController;
	public SmoothMouseLook smoothMouseLook;
	public PlayerWeapons playerWeapons;
	public FPSPlayer fPSPlayer;
	public SnipUIManager snipUIManager;
	public bool continueLerpView;
	/// <summary>
	/// Inspector switch: when set, the next Update shows the success effect and resets it.
	/// </summary>
	public bool debugSuccess = false;
	/// <summary>
	/// Shared cooldown stamp for every item action; each needs at least 0.5 s of Time.time since
	/// the last successful use.
	/// </summary>
	public float lastUseItemTime=0.0f;
	public AudioSource audioSource;

	public AudioClip addHpAudio;
	public AudioClip timeFreezeAudio;
	public AudioClip headLargenAudio;
	public AudioClip zombieAttractTargetAudio;

	public AudioSource musicSource;
	public AudioSource missionEffectSource;
	public AudioSource headShootSource;

	public AudioClip[] scenMusic;

	public GameObject hitSparkEffect;
	public GameObject smallbloodEffect;
	public GameObject middlebloddEffect;
	public GameObject bigbloodEffect;
	/// <summary>
	/// Resolved in Start from the child FPSPlayer; used as the grenade spawn origin and for HP
	/// queries.
	/// </summary>
	FPSPlayer player;
	private GameZomSetting setting;

	private float lastBurnTime=0f;
	private float lastAtmTime;
	/// <summary>
	/// Returns true at most once per 2 s and stamps the time on success. With the last stamp at
	/// 10.0, a call at 11.5 gives false, and a call at 12.1 gives true and moves the stamp to 12.1.
	/// </summary>
	public bool canGetBurnSound(){
		if(Time.time - lastBurnTime > 2.0f) {
			lastBurnTime = Time.time;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Same throttle with a 5 s gap; lastAtmTime starts at 0, so the first true needs Time.time
	/// above 5.
	/// </summary>
	public bool canAtmSound(){
		if(Time.time - lastAtmTime > 5.0f) {
			lastAtmTime = Time.time;
			return true;
		}
		return false;
	}
	public int currentAmmo(){
		return playerWeapons.currentAmmo();
	}

	/// <summary>
	/// Picks a spot ahead of the player for the attract targets. It casts along the player's
	/// flattened forward, up to 8 units, against the World Collision layer, and returns the hit
	/// point or else the point 8 units along that direction.
	/// </summary>
	private Vector3 findEmptyPosition(){
		RaycastHit hit;
		float raycastDistance = THROW_ZOMBIE_TARGET_START_DISTANCE;
		FPSPlayer fPSPlayer = transform.GetComponentInChildren<FPSPlayer>();

		Vector3 direction = fPSPlayer.transform.rotation*new Vector3(0.0f,0.0f,1.0f);
		// Zeroing y drops the vertical part without renormalizing, so with a pitched rotation the
		// fallback point lands closer than 8 units while the raycast range stays 8.
		direction.y = 0.0f;
		Debug.Log("director:"+direction);
		Ray ray = new Ray(fPSPlayer.transform.position, direction);
		if(Physics.Raycast(ray, out hit,raycastDistance ,1<<LayerMask.NameToLayer("World Collision"))){
			Vector3 pos = hit.point;
			Debug.Log("HERE11111");
			return pos;
		}else{
			Vector3 pos = fPSPlayer.transform.position+direction*THROW_ZOMBIE_TARGET_START_DISTANCE;
			Debug.Log("HERE22222");
			return pos;
		}
	}

	public int getDamageReceiveRate(){
		// Damage received as a percentage of hit points plus proof points, truncated to int; with
		// floating-point fields, 50 received against 100 + 100 gives 25.
		return (int)(player.damageHasReceived /(player.maximumHitPoints+player.currentMaxmumProofPoints)  *100.0f);
	}

	public int getHp(){
		return (int)player.hitPoints;
	}
	public void GotHurt(float angle){
		snipUIManager.GotHurt(angle);
	}

	public void healthRecover() {
		// Gate: the shared 0.5 s cooldown and a health-recover pack entry with a positive count.
		if(Time.time - lastUseItemTime >= 0.5f  && setting.GetPackItem (setting.weaponConfiguration.healthRecover.id) != null && setting.GetPackItem (setting.weaponConfiguration.healthRecover.id).num > 0) {
			FPSPlayer fPSPlayer = transform.GetComponentInChildren<FPSPlayer>();
			// Returning when HP is full leaves the item count and the cooldown stamp untouched.
			if(fPSPlayer.IsHpFull() == true){
				return;
			}
			if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
			audioSource.PlayOneShot(addHpAudio);
			lastUseItemTime = Time.time;
			fPSPlayer.HealPlayer(healthRecoverPoint);
			// The count is decremented on the pack entry and persisted at once with save.
			PackItem packItem = setting.GetPackItem (setting.weaponConfiguration.healthRecover.id);
			packItem.num--;
			setting.save ();
		}

	}

	/// <summary>
	/// Returns true if any Zombie-tagged object lies within 0.5 on both x and z of the point; the
	/// Vector2's y is compared with world z. Objects outside that box are collected first and
	/// removed afterward, and whatever remains decides the result.
	/// </summary>
	private bool isPositionInZombieRange(Vector2 position){
		float range = 0.5f;
		GameObject[] zombieObjs = GameObject.FindGameObjectsWithTag ("Zombie");
		Debug.Log ("Checking zombies:" + zombieObjs.Length);
		List<GameObject> findZombies = new List<GameObject> (zombieObjs);
		List<GameObject> findZombies2 = new List<GameObject> ();
		foreach (GameObject zombieObj in findZombies) {
			Vector3 zomPos = zombieObj.transform.position;
			if (Mathf.Abs (zomPos.x - position.x) > range || Mathf.Abs (zombieObj.transform.position.z - position.y) > range) {
				findZombies2.Add(zombieObj);
			}
		}
		foreach (GameObject zombieObj in findZombies2) {
			findZombies.Remove(zombieObj);
		}
		return findZombies.Count > 0;
	}

	#region IPlayerState implementation
	public void OnAim ()
	{
		fPSPlayer.OnAim ();
	}

	public void OnChangeWeapon (string name)
	{
		snipUIManager.OnChangeWeapon (name);

	}

	public void OnContinue ()
	{
		// Restores normal time and a music volume of 0.8, undoing OnPause.
		Time.timeScale = 1f;
		musicSource.volume = 0.8f;
	}


	public void OnGameExit ()
	{
		playerWeapons.saveWeaponAmmo();

	}


	public void OnHurt (int hp)
	{
		snipUIManager.OnHurt (hp);
	}

	public void OnPause ()
	{
		Debug.Log("OnPause:" + Time.timeScale + ",gameobject name=="+gameObject.name);
		// A time scale of 0 stops Time.time, so item cooldowns and the WaitForSeconds timers in
		// the coroutines also stand still while paused.
		Time.timeScale = 0f;
		musicSource.volume = 0f;
	}

	public void OnReload ()
	{
		playerWeapons.OnReload ();
	}

	public void OnStartFire ()
	{


		playerWeapons.OnStartFire ();
	}

	public void OnStopFire ()
	{
		playerWeapons.OnStopFire ();

	}

	public void OnSwipWeapon ()
	{
		playerWeapons.OnSwapWeapon ();
	}
	public void OnUpdateAmmo (int ammo, int max,bool isInfinity,bool hasGoldenClip)
	{
		if (snipUIManager != null) {
			snipUIManager.OnUpdateAmmo (ammo, max,isInfinity,hasGoldenClip);
		}
	}

	public void OnUpdateHP (float healthRate,float proofRate)
	{
		if (snipUIManager != null) {
			snipUIManager.OnUpdateHp (healthRate,proofRate);
		}
	}
	public void OnUpdateOil (float ammo,bool hasGoldenClip)
	{
		if (snipUIManager != null) {
			snipUIManager.OnUpdateOil (ammo,hasGoldenClip);
		}
	}

	public void OnUpdateSensitivity ()
	{

		smoothMouseLook.OnUpdateSensitivity ();

	}

	public void OnUpdateWeapon (string name)
	{
		if (snipUIManager != null) {
			snipUIManager.OnUpdateWeapon (name);
		}
	}
	public void OnUpdateWeaponFireRate (float fireRate)
	{
		Debug.Log ("updateWeaponFireRate:" + fireRate );

	
		if (snipUIManager != null) {
			snipUIManager.OnChangeFireRate (fireRate);
		}
	}

	#endregion

	#region IZombieEnvironment implementation

	public System.Action updatezombieMotionSpeedHandle { get; set; }
	public System.Action updateZombieTargetHandle { get; set; }

	public string enemyTag { get; set; }

	public float zombieMotionSpeed { get; set; }

	public float headLargenRate{ get; set; }
	/// <summary>
	/// The setter fires lockUserBehaviourHandle on every assignment, even when the value does not
	/// change.
	/// </summary>
	public bool lockUserBehaviour {
		get {
			return _lockUserBehaviour;
		}
		set {
			_lockUserBehaviour = value;
			if (lockUserBehaviourHandle != null) {
				lockUserBehaviourHandle ();
			}
		}
	}
	private bool _lockUserBehaviour;
	/// <summary>
	/// Reports this object's transform position; assignments have no effect.
	/// </summary>
	public Vector3 position {
		get {
			return transform.position;
		}
		set {
            
		}
	}

	public bool showLuckAmmo {
		get {
			return playerWeapons.showLuckAmmo;
		}
	}

	/// <summary>
	/// Only one attract target exists at a time: both throw methods require this to be null, and
	/// OnZombieAttractTargetDie clears it.
	/// </summary>
	public ZombieAttractTarget zombieAttractTarget{ get; set;}
	#endregion

	/// <summary>
	/// Clearing the reference lets a new target be thrown, and the handler tells listeners the
	/// target has changed.
	/// </summary>
	public void OnZombieAttractTargetDie ()
	{
		zombieAttractTarget = null;
		if (updateZombieTargetHandle != null) {
			updateZombieTargetHandle ();
		}
	}

	private void playFailSound(){
		if (musicSource.volume > 0f) {
		}
		if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn) {
			// The clip is loaded from Resources on each call.
			missionEffectSource.PlayOneShot (Resources.Load("audio/fail", typeof(AudioClip)) as AudioClip);
		}
	}
	private void playSuccessSound(){
		if (musicSource.volume > 0f) {
		}
		if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn) {
			missionEffectSource.PlayOneShot (Resources.Load("audio/success", typeof(AudioClip)) as AudioClip);
		}
	}


	/// <summary>
	/// Waits headLargenTime in scaled time, then clears the flag so Update shrinks heads back.
	/// </summary>
	private IEnumerator recoverZombieHeadLarger(){
		yield return new WaitForSeconds(headLargenTime);
		isHeadLarge = false;
	}

	/// <summary>
	/// Restores normal speed and notifies listeners so they re-read zombieMotionSpeed.
	/// </summary>
	private IEnumerator recoverZombieMotionSpeed(){
		yield return new WaitForSeconds(timeFreezeDuration);
		zombieMotionSpeed = 1.0f;
		if (updatezombieMotionSpeedHandle != null) {
			updatezombieMotionSpeedHandle ();
		}
	} 

	public void setHealthText(float hp){


	}

	public void ShowBit(){
		snipUIManager.ShowBit ();
	}
	public void ShowClaw (bool isLeft)
	{
		snipUIManager.ShowClaw (isLeft);
	}
	public void ShowFailEffect ()
	{
		snipUIManager.setTouchDisable ();
		snipUIManager.ShowFailedSignObject ();
		snipUIManager.crossHairManager.gameObject.SetActive (false);
		playerWeapons.hideWeaponAnimational ();
		playFailSound ();
	}
	public void showMissionWords (string[] words)
	{
		snipUIManager.showMissionWords (words);
	}
	public void ShowSuccessEffect ()
	{
		snipUIManager.setTouchDisable ();
		snipUIManager.ShowSuccessSignObject ();
		snipUIManager.crossHairManager.gameObject.SetActive (false);
		playerWeapons.hideWeaponAnimational ();
		playSuccessSound ();
	}
	public void showWarningWord (string word)
	{
		snipUIManager.showWarningWord (word);
	}

	public void SplashBlood(){
		this.snipUIManager.GetComponent<SplashBloodController> ().SplashBlood ();
	}

	// Use this for initialization
	void Start () {
		// Initial shared state: normal zombie speed, head scale 1 and no lock; the lock assignment
		// already triggers lockUserBehaviourHandle.
		zombieMotionSpeed = 1.0f;
		
		setting =GameZomSetting.GetInstance();
		headLargenRate = 1.0f;
		isHeadLarge = false;
		lockUserBehaviour = false;
		player = transform.GetComponentInChildren<FPSPlayer>() ;
		lastUseItemTime = 0.0f;
		// The first call may start whatever clip the source already has. After a random scene clip
		// is assigned, the second call plays it if the source is not playing. Random.Range with
		// ints excludes the upper bound, so any index of scenMusic can be chosen, and the array
		// needs at least one clip.
		updateMusicState ();
		musicSource.clip = scenMusic [UnityEngine.Random.Range (0, scenMusic.Length)];
		updateMusicState ();
	}
		
	/// <summary>
	/// Spawns a burn grenade one unit right and one unit up in the player's local frame, with a
	/// random rotation. It then pushes the grenade toward a zombie hit by a forward ray from the
	/// FPS Weapons object, or applies a fixed arc force when the ray hits nothing.
	/// </summary>
	public void throwBurnGrenade(){
		if(Time.time - lastUseItemTime >= 0.5f  && setting.GetPackItem (setting.weaponConfiguration.burnGrenade.id) != null && setting.GetPackItem (setting.weaponConfiguration.burnGrenade.id).num > 0) {
			lastUseItemTime = Time.time;
			PackItem packItem = setting.GetPackItem (setting.weaponConfiguration.burnGrenade.id);
			packItem.num--;
			setting.save ();
			GameObject grenade = (GameObject)Instantiate (Resources.Load ("Prefabs/grenades_3"), player.transform.position + player.transform.rotation * new Vector3 (1.0f, 1.0f, 0.0f), UnityEngine.Random.rotation);
			grenade.GetComponent<BurnGrenade>().damage=setting.weaponConfiguration.normalGrenade.damage;
			grenade.SetActive (true);
			GameObject sniper = GameObject.Find ("FPS Weapons");
			if (sniper == null) {
				Debug.LogError ("cannot find BoxColliderect");
			}
			Ray ray = new Ray (sniper.transform.position, sniper.transform.rotation * new Vector3 (0.0f, 0.0f, Grenade.throwRange));
			RaycastHit hitinfo;
			if (Physics.Raycast (ray, out hitinfo, Grenade.throwRange, 1 << LayerMask.NameToLayer ("Zombie"))) {
				Vector3 grenadePosition = grenade.transform.position;
				Vector3 destPosition = hitinfo.collider.gameObject.transform.position;
				// Each axis is -100*(grenade-dest)/0.5, which is 200 per unit of offset, with 250
				// added upward. A zombie 3 units further along x gives an x force of 600.
				grenade.GetComponent<Rigidbody> ().AddForceAtPosition (new Vector3 (-100 * (grenadePosition.x - destPosition.x) / 0.5f, 500 * 0.5f - 100 * (grenadePosition.y - destPosition.y) / 0.5f, -100 * (grenadePosition.z - destPosition.z) / 0.5f), grenadePosition);
			} else {
				Vector3 endF = new Vector3 (0.0f, 300, 2000f);
				// Traced with a weapon height of 0: t = 0.3 + sqrt(9 + 100)/10 ≈ 1.344, so endF.x
				// ≈ -37.2 before endF is rotated into the weapon's frame.
				float t = endF.y * 0.001f + Mathf.Sqrt (Mathf.Pow ((0.01f * endF.y), 2) + 20 * (5.0f + sniper.transform.position.y)) / 10;

				endF.x = -1.0f / t / 0.02f;
				Vector3 rF = sniper.transform.rotation * endF;
				Debug.Log ("orignalF :" + endF.x + " " + t);
				grenade.GetComponent<Rigidbody> ().AddForce (rF);
			}

		}
	}

	/// <summary>
	/// Same flow as throwBurnGrenade, using the high grenade prefab, pack entry and damage.
	/// </summary>
	public void throwHighGrenade(){
		if(Time.time - lastUseItemTime >= 0.5f  && setting.GetPackItem (setting.weaponConfiguration.highGrenade.id) != null && setting.GetPackItem (setting.weaponConfiguration.highGrenade.id).num > 0) {
			lastUseItemTime = Time.time;
			PackItem packItem = setting.GetPackItem (setting.weaponConfiguration.highGrenade.id);
			packItem.num--;
			setting.save ();
			GameObject grenade = (GameObject)Instantiate (Resources.Load ("Prefabs/grenades_2"), player.transform.position + player.transform.rotation * new Vector3 (1.0f, 1.0f, 0.0f), UnityEngine.Random.rotation);
			grenade.GetComponent<HighGrenade>().damage=setting.weaponConfiguration.highGrenade.damage;
			grenade.SetActive (true);
			GameObject sniper = GameObject.Find ("FPS Weapons");
			if (sniper == null) {
				Debug.LogError ("cannot find BoxColliderect");
			}

			Ray ray = new Ray (sniper.transform.position, sniper.transform.rotation * new Vector3 (0.0f, 0.0f, Grenade.throwRange));
			RaycastHit hitinfo;
			if (Physics.Raycast (ray, out hitinfo, Grenade.throwRange, 1 << LayerMask.NameToLayer ("Zombie"))) {
				Vector3 grenadePosition = grenade.transform.position;
				Vector3 destPosition = hitinfo.collider.gameObject.transform.position;
				grenade.GetComponent<Rigidbody> ().AddForceAtPosition (new Vector3 (-100 * (grenadePosition.x - destPosition.x) / 0.5f, 500 * 0.5f - 100 * (grenadePosition.y - destPosition.y) / 0.5f, -100 * (grenadePosition.z - destPosition.z) / 0.5f), grenadePosition);
			} else {
				Vector3 endF = new Vector3 (0.0f, 300, 2000f);
				float t = endF.y * 0.001f + Mathf.Sqrt (Mathf.Pow ((0.01f * endF.y), 2) + 20 * (5.0f + sniper.transform.position.y)) / 10;

				endF.x = -1.0f / t / 0.02f;
				Vector3 rF = sniper.transform.rotation * endF;
				Debug.Log ("orignalF :" + endF.x + " " + t);
				grenade.GetComponent<Rigidbody> ().AddForce (rF);
			}

		}
	}

	/// <summary>
	/// Same throw flow, but it is also blocked while lockUserBehaviour is true, and it uses
	/// stronger forces in both branches.
	/// </summary>
	public void throwNormalGrenade(){
		if (Time.time - lastUseItemTime >= 0.5f && lockUserBehaviour == false) {
			GameZomSetting setting =	GameZomSetting.GetInstance ();
			if(setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id) != null && setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id).num > 0){
				lastUseItemTime = Time.time;
				PackItem packItem = setting.GetPackItem(setting.weaponConfiguration.normalGrenade.id);
				packItem.num--;
				setting.save ();
				GameObject grenade = (GameObject)Instantiate (Resources.Load ("Prefabs/grenades_1"), player.transform.position + player.transform.rotation * new Vector3 (1.0f, 1.0f, 0.0f), UnityEngine.Random.rotation);
				grenade.GetComponent<Grenade>().damage=setting.weaponConfiguration.normalGrenade.damage;
				grenade.SetActive (true);
				GameObject sniper = GameObject.Find ("FPS Weapons");
				if (sniper == null) {
					Debug.LogError ("cannot find BoxColliderect");
				}
				Ray ray = new Ray (sniper.transform.position, sniper.transform.rotation * new Vector3 (0.0f, 0.0f, Grenade.throwRange));
				Debug.DrawRay(sniper.transform.position, sniper.transform.rotation * new Vector3 (0.0f, 0.0f, Grenade.throwRange),Color.blue,5);
				RaycastHit hitinfo;
				if (Physics.Raycast (ray, out hitinfo, Grenade.throwRange, 1 << LayerMask.NameToLayer ("Zombie"))) {
					Vector3 grenadePosition = grenade.transform.position;
					Vector3 destPosition = hitinfo.collider.gameObject.transform.position;
					// The hit-branch gain is 300 per unit of offset with 400 added upward; a
					// target 2 units below the grenade gives a y force of 400 - 600 = -200.
					grenade.GetComponent<Rigidbody> ().AddForceAtPosition (new Vector3 (-150 * (grenadePosition.x - destPosition.x) / 0.5f, 800 * 0.5f - 150 * (grenadePosition.y - destPosition.y) / 0.5f, -150 * (grenadePosition.z - destPosition.z) / 0.5f), grenadePosition);
				} else {
					Vector3 endF = new Vector3 (0.0f, 30, 2000f);
					// With endF.y at 30 and a weapon height of 0: t = 0.03 + sqrt(0.09 + 100)/10 ≈
					// 1.030, so endF.x ≈ -48.5.
					float t = endF.y * 0.001f + Mathf.Sqrt (Mathf.Pow ((0.01f * endF.y), 2) + 20 * (5.0f + sniper.transform.position.y)) / 10;

					endF.x = -1.0f / t / 0.02f;
					Vector3 rF = sniper.transform.rotation * endF;
					Debug.Log ("orignalF :" + endF.x + " " + t);
					grenade.GetComponent<Rigidbody> ().AddForce (rF);
				}

			}

		}
	}

	/// <summary>
	/// Places a self-destruct target at findEmptyPosition, 0.3 below this object's height. It takes
	/// no pack item but shares the cooldown, lock and single-target rules.
	/// </summary>
	public void throwSelfDestructTarget(){

		if (lockUserBehaviour == false&& Time.time - lastUseItemTime >= 0.5f&&zombieAttractTarget == null ) {
			lastUseItemTime = Time.time;
			Vector3 pos = findEmptyPosition ();
			Debug.Log ("Find SelfDestructTarget:" + pos.x + " " + pos.y);

			Vector3 zombieAttractTargetPos = new Vector3 (pos.x, transform.position.y - 0.3f, pos.z);
			// LookRotation of the horizontal vector from the target back to this object turns the
			// prefab to face the player.
			GameObject zombieAttractTargetObj = (GameObject)Instantiate (Resources.Load ("Prefabs/SelfDestructTarget"), zombieAttractTargetPos, Quaternion.LookRotation (new Vector3 ( - zombieAttractTargetPos.x + transform.position.x,  0,  - zombieAttractTargetPos.z + transform.position.z)));
			zombieAttractTargetObj.SetActive (true);

			zombieAttractTarget = zombieAttractTargetObj.GetComponent<ZombieAttractTarget> ();
			zombieAttractTarget.mPlayerPropsManager = this;

			// Announced after the reference is set, so listeners reading zombieAttractTarget see
			// the new object.
			if (updateZombieTargetHandle != null) {
				updateZombieTargetHandle ();
			}

		}
	}

	public void throwZombieAttracTarget(){
		// Besides the usual gates, it waits until 1 s after level load and requires that no target
		// is active.
		if (Time.time - lastUseItemTime >= 0.5f && Time.timeSinceLevelLoad >= 1.0f && lockUserBehaviour == false&& zombieAttractTarget == null && setting.GetPackItem (setting.weaponConfiguration.zombieAttractTarget.id) != null && setting.GetPackItem (setting.weaponConfiguration.zombieAttractTarget.id).num > 0) {
			if(GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
				audioSource.PlayOneShot (zombieAttractTargetAudio);

			lastUseItemTime = Time.time;
			Vector3 pos = findEmptyPosition ();
			Debug.Log ("Find throwZombieAttracTarget:" + pos.x + " " + pos.y);

			Vector3 zombieAttractTargetPos = pos;

				// Drops a ray straight down from the found point onto World Collision, up to
				// Grenade.throwRange, and lifts the target 0.1 above the hit. If nothing is below,
				// the found point is used as is.
				Ray ray = new Ray (zombieAttractTargetPos, new Vector3(0f,-1f,0f));
				RaycastHit hitInfo;
			if (Physics.Raycast (ray, out hitInfo, Grenade.throwRange, 1 << LayerMask.NameToLayer ("World Collision"))) {
				zombieAttractTargetPos = hitInfo.point+ new Vector3(0f,0.1f,0f);
			}
			
			GameObject zombieAttractTargetObj = (GameObject)Instantiate (Resources.Load ("Prefabs/ZombieAttractTarget"), zombieAttractTargetPos, Quaternion.LookRotation (new Vector3 ( - zombieAttractTargetPos.x + transform.position.x,  0,  - zombieAttractTargetPos.z + transform.position.z)));
			zombieAttractTargetObj.SetActive (true);

			zombieAttractTarget = zombieAttractTargetObj.GetComponent<ZombieAttractTarget> ();
			zombieAttractTarget.mPlayerPropsManager = this;

			if (updateZombieTargetHandle != null) {
				updateZombieTargetHandle ();
			}

				// The pack item is consumed only after the target has been spawned and announced.
				PackItem packItem = setting.GetPackItem (setting.weaponConfiguration.zombieAttractTarget.id);
				packItem.num--;
				setting.save ();
		}
	}

	public void timeFreeze(){
		// The zombieMotionSpeed >= 1 condition keeps a second freeze from starting while one is
		// active.
		if (Time.time - lastUseItemTime >= 0.5f && lockUserBehaviour == false && setting.GetPackItem (setting.weaponConfiguration.timeFreeze.id) != null && setting.GetPackItem (setting.weaponConfiguration.timeFreeze.id).num > 0 && zombieMotionSpeed >= 1.0f) {
			if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
				audioSource.PlayOneShot (timeFreezeAudio);
			lastUseItemTime = Time.time;
			// Zombies run at 0.4 of normal speed until the coroutine restores 1.0; listeners are
			// told right away.
			zombieMotionSpeed = 0.4f;
			StartCoroutine (recoverZombieMotionSpeed ());
			if (updatezombieMotionSpeedHandle != null) {
				updatezombieMotionSpeedHandle ();
			}
			PackItem packItem = setting.GetPackItem (setting.weaponConfiguration.timeFreeze.id);
			packItem.num--;
			setting.save ();
		}
	} 
	// Update is called once per frame
	void Update () {
		if(!lockUserBehaviour){
		}

		if (isHeadLarge) {
			// MoveTowards at 1 per second: from 1.0 the rate reaches 1.7 in about 0.7 s, and it
			// returns to 1.0 just as fast once isHeadLarge clears.
			headLargenRate = Mathf.MoveTowards (headLargenRate, 1.7f, Time.deltaTime*1f);
		} else if(headLargenRate != 1.0f){
			headLargenRate = Mathf.MoveTowards (headLargenRate, 1.0f, Time.deltaTime*1f);
		}

		if (debugSuccess) {

			ShowSuccessEffect ();
			debugSuccess = false;
		}
	}

	/// <summary>
	/// With music on, playback keeps running and a playing clip is not restarted; with music off,
	/// it stops.
	/// </summary>
	public void updateMusicState ()
	{
		if(GameZomSetting.GetInstance().playerConfiguration.isMusicOn){
			if (musicSource.isPlaying == false) {
				musicSource.Play ();
			}
		}else{
			musicSource.Stop ();
		}
	}

	public void updateWeaponAmmo(){
		playerWeapons.updateWeaponAmmo ();
	}
	public void useHeadLargen(){
		// Requiring isHeadLarge to be false keeps the effect from stacking or restarting its
		// timer.
		if (Time.time - lastUseItemTime >= 0.5f && lockUserBehaviour == false && isHeadLarge==false && setting.GetPackItem (setting.weaponConfiguration.headLargen.id) != null && setting.GetPackItem (setting.weaponConfiguration.headLargen.id).num > 0) {
			if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
				audioSource.PlayOneShot (headLargenAudio);
			lastUseItemTime = Time.time;
			// The coroutine clears isHeadLarge after headLargenTime, while Update makes the
			// gradual scale change.
			StartCoroutine (recoverZombieHeadLarger ());
			isHeadLarge = true;
			PackItem packItem = setting.GetPackItem (setting.weaponConfiguration.headLargen.id);
			packItem.num--;
			setting.save ();
		}
	}



}
