using UnityEngine;

// The damage number of a hit: it rises by riseSpeed a second and goes away after lifeTime seconds.
public class FlyingDamageViewController : MonoBehaviour
{
	public float lifeTime = 0.8f;
	public float riseSpeed = 30;
	public int damage;

	public void setDamage(int damage)
	{
		this.damage = damage;
		Destroy(gameObject, lifeTime);
	}

	void Update()
	{
		transform.localPosition += Vector3.up * riseSpeed * Time.deltaTime;
	}
}
