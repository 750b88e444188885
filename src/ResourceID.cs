using System;
using UnityEngine;

/// <summary>
/// Names a loadable resource by number; ResourceRecords turns the ID into its Resources path.
/// </summary>
[Serializable]
public class ResourceID
{
	[SerializeField] private int m_id;

	public int ID { get { return m_id; } set { m_id = value; } }

	public ResourceID() { }

	public ResourceID(ResourceID other)
	{
		m_id = (other != null) ? other.m_id : 0;
	}

	public ResourceID(int id)
	{
		m_id = id;
	}

	public override string ToString() { return m_id.ToString(); }
}
