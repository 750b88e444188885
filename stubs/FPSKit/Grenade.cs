// Stand-in for the FPS kit's Grenade (a thrown grenade: a fuse after its first contact, then a blast that hits
// every object tagged "Zombie" within its radius).
using System.Collections;
using UnityEngine;

public class Grenade : MonoBehaviour
{
	public static float throwRange = 20f;
	public int damage = 50;
	public float radius = 5f;
	public float fuseTime = 1f;

	private bool m_armed = false;

	void OnCollisionEnter(Collision c)
	{
		if (m_armed)
			return;
		m_armed = true;
		StartCoroutine(explode_after(fuseTime));
	}

	private IEnumerator explode_after(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		foreach (GameObject zombie in GameObject.FindGameObjectsWithTag("Zombie"))
		{
			if (Vector3.Distance(zombie.transform.position, transform.position) <= radius)
				hit(zombie);
		}
		Destroy(gameObject);
	}

	protected virtual void hit(GameObject zombie)
	{
		zombie.SendMessage("OnExplode", (float)damage, SendMessageOptions.DontRequireReceiver);
	}
}
