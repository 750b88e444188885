/*
 * shift_horizontal places the widget at its from position and starts shift_coroutine. The
 * coroutine waits out the delay, then lerps to the target over m_duration seconds. Left and Right
 * lie m_distance either side of a center taken at the first call. m_end and IsShifting let
 * OnDisable snap to the target.
 */
using System.Collections;
using UnityEngine;

// Slides a widget sideways between off-screen left, center and off-screen right.
public class WidgetShifting : MonoBehaviour
{
	public enum Position
	{
		Immediate,
		Left,
		Center,
		Right,
	}

	[SerializeField] private int m_index;
	[SerializeField] private float m_distance;
	[SerializeField] private float m_duration;
	private Vector3 m_center;
	private Vector3 m_end;
	private bool m_center_known;

	public int Index
	{ get { return m_index; } }

	public bool IsShifting
	{ get; private set; }

	private Vector3 get_position(Position position)
	{
		if (!m_center_known)
		{
			m_center = transform.localPosition;
			m_center_known = true;
		}

		switch (position)
		{
		case Position.Left:
			return m_center - new Vector3(m_distance, 0f, 0f);
		case Position.Right:
			return m_center + new Vector3(m_distance, 0f, 0f);
		default:
			return m_center;
		}
	}

	// Returns the seconds until the widget rests at its destination.
	public float shift_horizontal(Position from, Position to, float delay = 0f)
	{
		Vector3 end = m_end = get_position(to);

		// Cancels any running shift; the new one restarts from the from position, not where the
		// old one stopped.
		StopAllCoroutines();
		IsShifting = false;
		NGUITools.SetActive(gameObject, true);

		// Immediate, or from equal to to with no delay, jumps at once and returns 0. The same
		// positions with a delay still wait.
		if (from == Position.Immediate || (from == to && delay <= 0f))
		{
			transform.localPosition = end;
			return 0f;
		}

		transform.localPosition = get_position(from);
		StartCoroutine(shift_coroutine(end, delay));

		return delay + m_duration;
	}

	private IEnumerator shift_coroutine(Vector3 end, float delay)
	{
		IsShifting = true;

		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		Vector3 start = transform.localPosition;

		// With m_duration 0 the loop is skipped and the widget lands at end after the delay.
		for (float time = 0f; time < m_duration; time += Time.deltaTime)
		{
			transform.localPosition = Vector3.Lerp(start, end, time / m_duration);
			yield return null;
		}

		transform.localPosition = end;
		IsShifting = false;
	}

	// A widget hidden mid-shift stops its coroutine: it lands at once.
	private void OnDisable()
	{
		if (IsShifting)
		{
			transform.localPosition = m_end;
			IsShifting = false;
		}
	}
}
