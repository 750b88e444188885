using UnityEngine;

// The crosshair: while the view moves its parts spread out from the centre by the move amount (up to maxSpread),
// and they close in again at closeSpeed once it stops.
public class CrossHairManager : MonoBehaviour
{
	public Transform[] parts;
	public float baseDistance = 10;
	public float maxSpread = 10;
	public float closeSpeed = 20;
	public float spread;

	private Vector3[] m_directions;
	private bool m_is_moving = false;

	public void StartMove(float amount)
	{
		m_is_moving = true;
		spread = Mathf.Clamp(amount, 0, maxSpread);
		place_parts();
	}

	public void EndMove()
	{
		m_is_moving = false;
	}

	void Update()
	{
		if (!m_is_moving && spread > 0)
		{
			spread = Mathf.Max(0, spread - closeSpeed * Time.deltaTime);
			place_parts();
		}
	}

	private void place_parts()
	{
		if (parts == null)
			return;
		if (m_directions == null || m_directions.Length != parts.Length)
		{
			m_directions = new Vector3[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				m_directions[i] = parts[i] == null ? Vector3.zero : parts[i].localPosition.normalized;
		}
		for (int i = 0; i < parts.Length; i++)
		{
			if (parts[i] != null)
				parts[i].localPosition = m_directions[i] * (baseDistance + spread);
		}
	}
}
