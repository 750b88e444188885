using UnityEngine;

// Shows the bite marks over the screen for showTime seconds when a dog or a flyer strikes the player.
public class DogBitController : MonoBehaviour
{
	public GameObject bitObject;
	public float showTime = 1.0f;

	private float m_hide_time = -1;

	public void ShowBit()
	{
		m_hide_time = Time.time + showTime;
		if (bitObject != null)
			bitObject.SetActive(true);
	}

	void Update()
	{
		if (m_hide_time >= 0 && Time.time > m_hide_time)
		{
			m_hide_time = -1;
			if (bitObject != null)
				bitObject.SetActive(false);
		}
	}
}
