/*
 * Shows the reload overlay g and its background bg for the given duration, waiting seven equal
 * slices of duration/7 before hiding both. startReload stops any running reload first, so a new
 * call restarts the timer.
 */
using UnityEngine;
using System.Collections;

public class EndlessSniperReloadViewController : MonoBehaviour {
	public GameObject g;
	public GameObject bg;
	public bool test;
	private float duration;

	IEnumerator	reload(){
		bg.SetActive(true);
		g.SetActive(true);
		float clipTime = duration / 7.0f;
		yield return new WaitForSeconds (clipTime);
		for (int i = 0; i < 6; i++) {
			yield return new WaitForSeconds(clipTime);
		}
		g.SetActive(false);
		bg.SetActive(false);
	}
	// Use this for initialization
	void Start () {
	
	}
	public void startReload (float duration) {
		this.duration = duration;
		StopAllCoroutines ();
		StartCoroutine (reload ());
	}
	void Update () {
		if (test) {
			startReload(2.0f);
			test = false;
		}
	}
}
