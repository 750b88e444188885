using UnityEngine;

public class AutoFormatterSettings : MonoBehaviour 
{
	/// <summary>
	/// auto zero out z values to 0
	/// </summary>
	[SerializeField]
	private bool m_zero_out_z = false;
	public bool ZeroOutZ
	{
		get { return m_zero_out_z; }
	}

	/// <summary>
	/// scales all unparented gameobjects to 1
	/// </summary>
	[SerializeField]
	private bool m_scale_to_one = false;
	public bool ScaleToOne
	{
		get { return m_scale_to_one; }
	}

	/// <summary>
	/// rounds off values to 2 decimals when scaling to one
	/// </summary>
	[SerializeField]
	private bool m_scale_rounding = false;
	public bool ScaleRounding
	{
		get { return m_scale_rounding; }
	}
}
