/*
 * Drives the endless sniper mission panel, where the player picks one of two sniper weapons and
 * starts the mode. The choice is stored as endlessSniperWeaponIndex in the player configuration.
 * Starting loads the endless_sniper level only once a weapon is picked and the player level has
 * reached unlockLv. The weapon info buttons hand the chosen weapon to
 * LevelController.transmitObject, open the weapon manager through gameEntry and destroy this
 * panel.
 */
using UnityEngine;
using System.Collections;

public class EndlessSniperMissionViewController : MonoBehaviour {
	public GameEntry gameEntry;
	public GameObject helper;
	public EndlessSniperMissionWaveRewardViewController[] rewards;
	public GameObject startBtn;
	public UIWeaponStarController ws1;
	public UIWeaponStarController ws2;
	/// <summary>
	/// Player level needed to select a weapon or start; below it, the selection and start buttons
	/// do nothing.
	/// </summary>
	private int unlockLv = 3;

	IEnumerator hideHelper () {
		yield return new WaitForSeconds (1.0f);
		helper.SetActive (false);
	}
	// Use this for initialization
	void Start () {
	
	}
	public void OnClose(){
		GameObject.Destroy (this.gameObject);
	}
	public void OnLeftWeaponInfo(){
		LevelController.GetInstance ().transmitObject = GameZomSetting.GetInstance ().weaponWithName ("Sniper");
		gameEntry.OnWeaponManager();
		GameObject.Destroy (this.gameObject);
	}
	public void OnRightWeaponInfo(){
		LevelController.GetInstance ().transmitObject = GameZomSetting.GetInstance ().weaponWithName ("SVD");
		gameEntry.OnWeaponManager();
		GameObject.Destroy (this.gameObject);
	}
	public void OnSelectSniper(){
		// Index 1 stands for Sniper and is stored only if the weapon is owned and the level gate
		// passes.
		if (GameZomSetting.GetInstance ().weaponWithName ("Sniper").hasWeapon ()&&GameZomSetting.GetInstance().playerConfiguration.GetLevel()>=unlockLv) {
			GameZomSetting.GetInstance ().playerConfiguration.endlessSniperWeaponIndex = 1;
			updateData();
		}
	}
	public void OnSelectSVD(){
		if (GameZomSetting.GetInstance ().weaponWithName ("SVD").hasWeapon ()&&GameZomSetting.GetInstance().playerConfiguration.GetLevel()>=unlockLv) {
			GameZomSetting.GetInstance ().playerConfiguration.endlessSniperWeaponIndex = 2;
			updateData();
		}
	}
	public void OnStart(){
		if(GameZomSetting.GetInstance().playerConfiguration.GetLevel()>=unlockLv){
			// Index 0 means no weapon has been chosen yet, so the helper is shown instead of
			// loading the level.
			if (GameZomSetting.GetInstance ().playerConfiguration.endlessSniperWeaponIndex != 0) {
				LevelController.GetInstance ().loadLevelWithLoadingScen ("endless_sniper");
			}else{
				ShowHelper ();
			}
		}
	}
	private void ShowHelper () {
		// Returning early while the helper is visible keeps a second hideHelper coroutine from
		// stacking.
		if (!helper.activeSelf) {
			helper.SetActive (true);
			StartCoroutine (hideHelper ());
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void updateData(){
	}
}
