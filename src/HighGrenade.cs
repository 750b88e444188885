/*
 * Grenade that, after its first collision, plays an explosion sound and effect, hides its mesh and
 * damages every Zombie-tagged object within radius, then destroys itself two seconds later.
 * OnCollisionEnter chooses between an immediate burst and a one-second-delayed one. Start
 * overwrites radius and damage from the weapon settings before any collision, so the inspector
 * values are only defaults.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HighGrenade : MonoBehaviour {
	public GameObject particleObject;
	private bool hasBursted;
	public float radius=5;
	public int damage=50;
	public static float throwRange=20f;

	private void burst(){
        if (GameZomSetting.GetInstance().playerConfiguration.isSoundOn)
        {
            AudioSource.PlayClipAtPoint(Resources.Load("audio/" + "explode", typeof(AudioClip)) as AudioClip, transform.position);
        }
        Camera.main.gameObject.SendMessage("grenadeBoom");
        GameObject particles = Instantiate (particleObject, transform.position, Quaternion.identity) as GameObject;
        Destroy (particles, 3f);
        particles.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
		GetComponent<MeshRenderer> ().enabled = false;

        // Zombies are filtered in two passes using only x and z, so height is ignored. The first
        // pass is a quick square test and the second is the exact circle.
        List<GameObject> zombies = new List<GameObject> (GameObject.FindGameObjectsWithTag ("Zombie"));
		List<GameObject> tooFar = new List<GameObject> ();

		Vector3 pos = transform.position;
		foreach (GameObject zombie in zombies) {
			if (Mathf.Abs (zombie.transform.position.x - pos.x) > radius || Mathf.Abs(zombie.transform.position.z-pos.z)>radius) {
				tooFar.Add (zombie);
			}
		}
		foreach (GameObject zombie in tooFar) {
			zombies.Remove (zombie);
		}
		Vector2 po = new Vector2 (transform.position.x, transform.position.z);

		foreach (GameObject zombie in zombies) {
			Vector2 z = new Vector2 (zombie.transform.position.x, zombie.transform.position.z);
			if (Vector2.Distance (po, z) > radius) {
				tooFar.Add (zombie);
			}
		}
		foreach (GameObject zombie in tooFar) {
			zombies.Remove (zombie);
		}
		foreach(GameObject zombie in zombies){
			Vector2 z = new Vector2 (zombie.transform.position.x, zombie.transform.position.z);
			float distance = Vector2.Distance (po, z);
			// Damage rises from half at the centre to full at the edge. With damage 50, radius 5
			// and distance 2.5 it is 50 * (0.25 + 0.5) = 37.5. Each zombie needs an OnExplode
			// receiver, because SendMessage logs an error by default when none exists.
			zombie.SendMessage ("OnExplode", damage * (distance / radius * 0.5f + 0.5f));
		}

		StartCoroutine (destroySelf ());
	}

	IEnumerator delayBurst(float sec){
		yield return new WaitForSeconds(sec);
		burst ();
	}

	IEnumerator destroySelf(){
		yield return new WaitForSeconds(2);

		Destroy (gameObject);
	}


	void OnCollisionEnter(Collision c){
		if (!hasBursted) {
			if (c.collider.gameObject.layer == LayerMask.NameToLayer ("Zombie")) {
				burst ();
			} else {
				StartCoroutine (delayBurst (1f));
			}
		}
		// This is set after any collision, so only the first contact chooses the burst timing and
		// later contacts are ignored.
		hasBursted = true;
	}

	// Use this for initialization
	void Start () {
		hasBursted = false;
        radius = (float)GameZomSetting.GetInstance().weaponConfiguration.highGrenade.range;
        damage = GameZomSetting.GetInstance().weaponConfiguration.highGrenade.damage;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
