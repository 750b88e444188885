using UnityEngine;

public class EndlessSniperMissionWaveRewardViewController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void updateData(int wave,Resource resource,int exp){
	}
}
