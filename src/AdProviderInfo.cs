/*
 * Pairs a name with a string-keyed map of identifiers.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdProviderInfo
{
	public string m_name = string.Empty;
	public Dictionary<string, string> m_ids;

	/// <summary>
	/// Creates m_ids here, so a new instance starts with an empty map rather than null.
	/// </summary>
	public AdProviderInfo ()
	{
		m_name = string.Empty;
		m_ids = new Dictionary<string, string>();
	}
}
