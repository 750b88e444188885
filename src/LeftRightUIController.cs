using UnityEngine;

// Mirrors the aim-side controls for left-handed aiming: each listed control sits at its laid-out x for right-hand
// aim and at the mirrored x when playerConfiguration.isLeftHandAim is set.
public class LeftRightUIController : MonoBehaviour
{
	public Transform[] mirroredControls;

	private Vector3[] m_right_positions;

	void Start()
	{
		OnUpdateDate();
	}

	public void OnUpdateDate()
	{
		if (mirroredControls == null)
			return;
		if (m_right_positions == null)
		{
			m_right_positions = new Vector3[mirroredControls.Length];
			for (int i = 0; i < mirroredControls.Length; i++)
				m_right_positions[i] = mirroredControls[i] == null ? Vector3.zero : mirroredControls[i].localPosition;
		}
		bool left = GameZomSetting.GetInstance().playerConfiguration.isLeftHandAim;
		for (int i = 0; i < mirroredControls.Length; i++)
		{
			if (mirroredControls[i] == null)
				continue;
			Vector3 p = m_right_positions[i];
			mirroredControls[i].localPosition = new Vector3(left ? -p.x : p.x, p.y, p.z);
		}
	}
}
