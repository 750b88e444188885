/*
 * Records the scene time when the component starts; the other fields are only declared here.
 */
using UnityEngine;

public class GamePanelUILoading : MonoBehaviour {
	public GameObject[] gs;
	public float process;
	public float lastCheckRate;
	public float rate;
	
	private float startTime;
	void Start () {
		startTime = Time.time;
	}
	void Update () {
	}
}
