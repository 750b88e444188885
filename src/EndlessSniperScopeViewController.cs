using UnityEngine;

public class EndlessSniperScopeViewController : MonoBehaviour {
	public GameObject[] guns;
	// Use this for initialization
	void Start () {
	
	}
	public void activeGun (string weaponName) {
		foreach (GameObject g in guns) {
			if(g.name == weaponName){
				g.SetActive(true);
			}else{
				g.SetActive(false);
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
