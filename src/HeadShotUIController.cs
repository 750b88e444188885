using UnityEngine;

// Shows the headshot sign after a headshot, with the gold it paid. The sign stays up for showTime, or for one
// shot interval (fireRate) when that is longer, so fast shots keep it up; the gold adds up while it is shown.
public class HeadShotUIController : MonoBehaviour
{
	public GameObject headShotSign;
	public float showTime = 1.0f;
	public float fireRate;
	public int gold;

	private float m_hide_time = -1;

	public void ShowHeadShot(int gold)
	{
		if (m_hide_time < 0)
			this.gold = 0;
		this.gold += gold;
		m_hide_time = Time.time + Mathf.Max(showTime, fireRate);
		if (headShotSign != null)
			headShotSign.SetActive(true);
	}

	void Update()
	{
		if (m_hide_time >= 0 && Time.time > m_hide_time)
		{
			m_hide_time = -1;
			if (headShotSign != null)
				headShotSign.SetActive(false);
		}
	}
}
