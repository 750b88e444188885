using UnityEngine;

public class EndlessSniperStoryController : MonoBehaviour {
	public GameObject storyObject;
	// Use this for initialization
	void Start () {
		if(GameZomSetting.GetInstance().playerConfiguration.isNotNewToScopeMode){
			storyObject.SetActive(true);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
