using System;
using UnityEngine;

/// <summary>
/// Names a loadable resource; ResourceRecords turns the ID into its Resources path.
/// </summary>
[Serializable]
public class ResourceID
{
	[SerializeField] private string m_id;

	public string ID { get { return m_id; } set { m_id = value; } }

	public ResourceID() { }

	public ResourceID(ResourceID other)
	{
		m_id = (other != null) ? other.m_id : null;
	}

	public ResourceID(string id)
	{
		m_id = id;
	}

	public bool IsValid { get { return !string.IsNullOrEmpty(m_id); } }

	public override string ToString() { return m_id ?? string.Empty; }
}
