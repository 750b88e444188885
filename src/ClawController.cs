using UnityEngine;

// Shows claw marks on the side of the screen a strike came from, for showTime seconds.
public class ClawController : MonoBehaviour
{
	public GameObject leftClaw;
	public GameObject rightClaw;
	public float showTime = 1.0f;

	private float m_hide_time = -1;

	public void ShowClaw(bool isLeft)
	{
		m_hide_time = Time.time + showTime;
		if (leftClaw != null)
			leftClaw.SetActive(isLeft);
		if (rightClaw != null)
			rightClaw.SetActive(!isLeft);
	}

	void Update()
	{
		if (m_hide_time >= 0 && Time.time > m_hide_time)
		{
			m_hide_time = -1;
			if (leftClaw != null)
				leftClaw.SetActive(false);
			if (rightClaw != null)
				rightClaw.SetActive(false);
		}
	}
}
