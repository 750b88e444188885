using UnityEngine;

// Splashes blood over the screen on close hits: a copy of bloodOriginal at a random place under bloodParent,
// gone after lifeTime seconds; at most maxSplashes at once.
public class SplashBloodController : MonoBehaviour
{
	public GameObject bloodOriginal;
	public Transform bloodParent;
	public Vector2 range = new Vector2(200, 120);
	public float lifeTime = 1.5f;
	public int maxSplashes = 6;

	public void SplashBlood()
	{
		if (bloodOriginal == null)
			return;
		Transform parent = bloodParent != null ? bloodParent : transform;
		if (parent.childCount >= maxSplashes)
			return;
		GameObject blood = Instantiate(bloodOriginal) as GameObject;
		blood.transform.parent = parent;
		blood.transform.localScale = Vector3.one;
		blood.transform.localPosition = new Vector3(Random.Range(-range.x, range.x), Random.Range(-range.y, range.y), 0);
		blood.SetActive(true);
		Destroy(blood, lifeTime);
	}
}
