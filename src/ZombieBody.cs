using UnityEngine;

// The body collider of a zombie: a shot that hits it is passed on to the zombie as a body hit.
public class ZombieBody : MonoBehaviour
{
	public GameObject zombieAI;

	public void ApplyDamage(float damage)
	{
		if (zombieAI == null)
			zombieAI = GetComponentInParent<FSMZombieAI>().gameObject;
		zombieAI.SendMessage("OnBodyAttacked", damage);
	}
}
