/*
 * Pairs a resource type with a signed change amount. Both are persisted under two keys built from
 * a caller-given base key with "::Type" and "::Amount" appended.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerResourceChangeData
{
	[SerializeField] private PlayerResourceType m_type;
	[SerializeField] private int m_change_amount;
	
	public int ChangeAmount
	{
		get { return m_change_amount; }
		private set { m_change_amount = value; }
	}

	public PlayerResourceType ResourceType
	{
		get { return m_type; }
		private set { m_type = value; }
	}
	
	public PlayerResourceChangeData()
	{
	}

	public PlayerResourceChangeData(string save_key)
	{
		load(save_key);
	}

	public PlayerResourceChangeData(PlayerResourceType resource_type, int change_amount)
	{
		ResourceType = resource_type;
		ChangeAmount = change_amount;
	}

	public string get_change_amount_save_key(string save_key)
	{
		return save_key + "::Amount";
	}

	public string get_type_save_key(string save_key)
	{
		return save_key + "::Type";
	}
	
	public void load(string save_key)
	{
		ResourceType = SaveSystem.get_enum(get_type_save_key(save_key), PlayerResourceType.Invalid);
		// The current ChangeAmount is the fallback, so a missing key keeps the value set before
		// load; from the string constructor that value is zero. A missing type key yields Invalid.
		ChangeAmount = SaveSystem.get_int(get_change_amount_save_key(save_key), ChangeAmount);
	}
	
	public void save(string save_key)
	{
		SaveSystem.set_enum(get_type_save_key(save_key), ResourceType);
		SaveSystem.set_int(get_change_amount_save_key(save_key), ChangeAmount);
	}
}
