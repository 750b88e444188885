/*
 * Serializable weighted entry pairing a number of objects dropped with its selection weight.
 */
using System;
using UnityEngine;

[Serializable]
public class MagnetEffectDropData : IWeightedObject
{
	[SerializeField] private int m_objects_dropped = 0;
	[SerializeField] private int m_weight = 0;

	public int ObjectsDropped
	{
		get
		{
			return m_objects_dropped;
		}
	}
	public int Weight
	{
		get
		{
			return m_weight;
		}
	}
}
