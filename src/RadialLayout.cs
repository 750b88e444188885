/*
 * Rebuilds this object's children from the first child as a template. It destroys the others,
 * clones the template until m_count exist, then names each child. Each child is reset and rotated
 * around Z in equal steps, and its collider's layer is optionally set.
 */
using UnityEngine;

public class RadialLayout : MonoBehaviour
{
	[Range(4f, 90f)]
	[SerializeField]
	private int m_count;

	[SerializeField]
	private string m_prefix;

	[SerializeField]
	private string m_collision_layer;

	[SerializeField]
	private bool m_clockwise;

	private Transform m_transform;

	public void editor_refresh()
	{
		if (null == m_transform)
		{
			m_transform = base.transform;
		}
		int childCount = m_transform.childCount;
		for (int i = 1; i < childCount; i++)
		{
			// Index 1 is always removed because DestroyImmediate shifts later children down at
			// once.
			Object.DestroyImmediate(m_transform.GetChild(1).gameObject);
		}
		for (int j = 1; j < m_count; j++)
		{
			GameHelper.clone(m_transform.GetChild(0), true);
		}
		for (int k = 0; k < m_count; k++)
		{
			Transform transform = m_transform.GetChild(k).transform;
			// The "00" format pads the index, so child 3 becomes prefix + "03".
			transform.name = m_prefix + k.ToString("00");
			transform.localPosition = MathHelper.VECTOR3_ZERO;
			transform.localScale = MathHelper.VECTOR3_ONE;
			transform.rotation = MathHelper.QUATERNION_IDENTITY;
			// With 8 children each step is 45 degrees: child 3 sits at 135, or -135 when
			// m_clockwise is set.
			transform.Rotate(0f, 0f, (float)k * 360f / (float)m_transform.childCount * (m_clockwise ? -1f : 1f));
			if (!string.IsNullOrEmpty(m_collision_layer))
			{
				Collider componentInChildren = transform.GetComponentInChildren<Collider>();
				if ((bool)componentInChildren)
				{
					componentInChildren.gameObject.layer = LayerMask.NameToLayer(m_collision_layer);
				}
			}
		}
	}
}
