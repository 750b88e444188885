/*
 * Plain data record of public fields with no logic, so strings start null and priority starts
 * zero.
 */
using UnityEngine;

public class AdProvider
{
	public string m_provider;
	public int m_priority;
	public string m_placement_id;
	public string m_params;
}
