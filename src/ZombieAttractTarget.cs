using UnityEngine;
using System.Collections;

// A decoy the player throws: zombies turn on it and strike it until its hp is gone; then it tells the player
// side, which sends the zombies back to the player, and goes away.
public class ZombieAttractTarget : MonoBehaviour
{
	public float hp = 100;
	public float dieDelay = 0.5f;
	public PlayerPropsManager mPlayerPropsManager;

	private bool m_is_dying = false;

	public void ApplyDamage(Damage d)
	{
		if (m_is_dying)
			return;
		hp -= d.damage;
		if (hp <= 0)
			StartCoroutine(die());
	}

	public void ApplyDamageFromLeft(Damage d)
	{
		ApplyDamage(d);
	}

	public void ApplyDamageFromRight(Damage d)
	{
		ApplyDamage(d);
	}

	public IEnumerator die()
	{
		if (m_is_dying)
			yield break;
		m_is_dying = true;
		yield return new WaitForSeconds(dieDelay);
		if (mPlayerPropsManager != null)
		{
			mPlayerPropsManager.OnZombieAttractTargetDie();
		}
		else
		{
			GameObject endless = GameObject.Find("EndlessSniperController");
			if (endless != null)
				endless.GetComponent<EndlessSniperController>().OnZombieAttractTargetDie();
		}
		Destroy(gameObject);
	}
}
