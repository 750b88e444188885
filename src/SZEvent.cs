using UnityEngine;
using System.Collections;

// One event of a story or wave state (a zombie generator, a wait). activeSZEvent starts it; it reports itself
// through OnEventDone once its work is done. After endTime seconds (when above zero) OnEventEnd runs.
public class SZEvent : MonoBehaviour
{
	public float endTime = 0;
	public bool isDone = false;
	public StaticMissionContent.Mission mission;
	public System.Action<SZEvent> OnEventDone;

	private static int m_next_id = 0;
	private int m_id = -1;

	public int _fkInstanceID
	{
		get
		{
			if (m_id < 0)
				m_id = ++m_next_id;
			return m_id;
		}
	}

	public void activeSZEvent()
	{
		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
		isDone = false;
		OnEventStart();
		if (endTime > 0)
			StartCoroutine(end_after(endTime));
	}

	private IEnumerator end_after(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		OnEventEnd();
	}

	protected virtual void OnEventStart()
	{
	}

	protected virtual void OnEventEnd()
	{
	}

	protected void Start()
	{
	}

	public void OnDrawGizmos()
	{
	}
}
