using UnityEngine;

/// <summary>
/// The world of the machine being played: rope limits, acquisition bin, spawn area and flyoff origin.
/// </summary>
public class MachineLogic : MonoBehaviour
{
	[SerializeField] private Transform m_rope_limit_near_lower_left;
	[SerializeField] private Transform m_rope_limit_far_upper_right;
	[SerializeField] private Transform m_rope_limit_bin;
	[SerializeField] private Transform m_acquisition_bin_center;
	[SerializeField] private SpawnArea m_spawn_area;
	[SerializeField] private Transform m_flyoff_origin;

	public Machine MachineReference { get; set; }

	public SpawnArea SpawnArea { get { return m_spawn_area; } set { m_spawn_area = value; } }

	public Transform FlyoffOrigin { get { return (m_flyoff_origin != null) ? m_flyoff_origin : transform; } set { m_flyoff_origin = value; } }

	public Vector3 RopeLimitNearLowerLeftPosition { get { return (m_rope_limit_near_lower_left != null) ? m_rope_limit_near_lower_left.position : transform.position; } }

	public Vector3 RopeLimitFarUpperRightPosition { get { return (m_rope_limit_far_upper_right != null) ? m_rope_limit_far_upper_right.position : transform.position; } }

	/// <summary>
	/// Where the rope stands above the bin on the XZ plane: its own marker, else the bin's center held inside the rope limits.
	/// </summary>
	public Vector2 RopeLimitBinXZ
	{
		get
		{
			if (m_rope_limit_bin != null)
			{
				return new Vector2(m_rope_limit_bin.position.x, m_rope_limit_bin.position.z);
			}
			Vector2 bin = AcquisitionBinCenterXZ;
			return new Vector2(Mathf.Clamp(bin.x, RopeLimitNearLowerLeftPosition.x, RopeLimitFarUpperRightPosition.x),
			                   Mathf.Clamp(bin.y, RopeLimitNearLowerLeftPosition.z, RopeLimitFarUpperRightPosition.z));
		}
	}

	/// <summary>
	/// The far right corner of the rope limits on the XZ plane.
	/// </summary>
	public Vector2 RopeLimitFarRightXZ { get { return new Vector2(RopeLimitFarUpperRightPosition.x, RopeLimitFarUpperRightPosition.z); } }

	public Vector2 AcquisitionBinCenterXZ
	{
		get
		{
			if (m_acquisition_bin_center != null)
			{
				return new Vector2(m_acquisition_bin_center.position.x, m_acquisition_bin_center.position.z);
			}
			if (m_spawn_area != null && m_spawn_area.BinArea != null)
			{
				Vector3 origin = m_spawn_area.transform.position;
				return new Vector2(origin.x, origin.z) + m_spawn_area.BinArea.CenterPosition;
			}
			return new Vector2(RopeLimitNearLowerLeftPosition.x, RopeLimitNearLowerLeftPosition.z);
		}
	}

	/// <summary>
	/// True when the position lies over the acquisition bin's area on the XZ plane.
	/// </summary>
	public bool is_above_bin(Vector3 position)
	{
		if (m_spawn_area == null || m_spawn_area.BinArea == null)
		{
			return Vector2.Distance(new Vector2(position.x, position.z), AcquisitionBinCenterXZ) <= 0.5f;
		}
		SpawnAreaData bin = m_spawn_area.BinArea;
		Vector3 origin = m_spawn_area.transform.position;
		float x = position.x - origin.x;
		float z = position.z - origin.z;
		return x >= bin.Left && x <= bin.Right && z >= bin.Bottom && z <= bin.Top;
	}

	private void Awake()
	{
		if (m_spawn_area == null)
		{
			m_spawn_area = GetComponentInChildren<SpawnArea>();
		}
		on_awake();
	}

	private void OnDestroy()
	{
		on_destroy();
	}

	protected virtual void on_awake()
	{
	}

	protected virtual void on_destroy()
	{
	}

	/// <summary>
	/// Plays this machine's effects for a rare loot.
	/// </summary>
	protected virtual void activate_rare_loot_effects()
	{
	}
}
