using UnityEngine;

// Shows the kill streak sign for a streak count: the sign of that count (the last one for longer streaks) for
// showTime seconds.
public class KillStreakUIController : MonoBehaviour
{
	public GameObject[] streakSigns;
	public float showTime = 1.5f;
	public int killStreak;

	private GameObject m_shown;
	private float m_hide_time;

	public void ShowKillStreak(int num)
	{
		killStreak = num;
		if (m_shown != null)
			m_shown.SetActive(false);
		m_shown = null;
		if (streakSigns == null || streakSigns.Length == 0 || num < 1)
			return;
		m_shown = streakSigns[Mathf.Min(num, streakSigns.Length) - 1];
		if (m_shown != null)
			m_shown.SetActive(true);
		m_hide_time = Time.time + showTime;
	}

	void Update()
	{
		if (m_shown != null && Time.time > m_hide_time)
		{
			m_shown.SetActive(false);
			m_shown = null;
		}
	}
}
