// Stand-in for the FPS kit's CameraKick (the camera's kick on pain and its shake on blasts and footsteps).
using UnityEngine;

public class CameraKick : MonoBehaviour
{
	public float returnSpeed = 4f;
	public float shakeFade = 1f;

	private Quaternion m_return_rotation;
	private bool m_kicking = false;
	private float m_shake = 0f;
	private Vector3 m_rest_position;
	private bool m_rest_known = false;

	// Jumps to the kick rotation, then eases to the return rotation.
	public void StartPainKick(Quaternion kickRotation, Quaternion returnRotation)
	{
		transform.localRotation = kickRotation;
		m_return_rotation = returnRotation;
		m_kicking = true;
	}

	public void endPainKick()
	{
		m_kicking = false;
	}

	public void boom(float amount)
	{
		m_shake = Mathf.Max(m_shake, amount);
	}

	public void grenadeBoom()
	{
		boom(0.2f);
	}

	void Update()
	{
		if (m_kicking)
		{
			transform.localRotation = Quaternion.Slerp(transform.localRotation, m_return_rotation, Time.deltaTime * returnSpeed);
			if (Quaternion.Angle(transform.localRotation, m_return_rotation) < 0.01f)
				m_kicking = false;
		}
		if (!m_rest_known)
		{
			m_rest_position = transform.localPosition;
			m_rest_known = true;
		}
		if (m_shake > 0f)
		{
			m_shake = Mathf.Max(0f, m_shake - shakeFade * Time.deltaTime);
			transform.localPosition = m_rest_position + Random.insideUnitSphere * m_shake;
		}
	}
}
