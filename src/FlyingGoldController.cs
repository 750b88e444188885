using UnityEngine;

// The money a purchase took ("-cash"): it rises by riseSpeed a second for the given time and goes away.
public class FlyingGoldController : MonoBehaviour
{
	public float riseSpeed = 40;
	public string text;

	public void startNegativeAnim(int cash, float duration)
	{
		text = "-" + cash;
		Destroy(gameObject, duration);
	}

	void Update()
	{
		transform.localPosition += Vector3.up * riseSpeed * Time.deltaTime;
	}
}
