/*
 * Holds one kind of player resource as an encoded integer and saves it under a key built from its
 * save id. Every change is reported through static events shared by all instances. change_amount
 * clamps the result at zero. When the checked sum overflows, it pins the amount at int.MaxValue
 * and raises the overflow event instead of the change event. load reads the saved value and falls
 * back to the serialized starting amount.
 */
using System;
using UnityEngine;

public class PlayerResource : MonoBehaviour {
	[SerializeField] private PlayerResourceType m_type;
	[SerializeField] private string m_save_key_id;

	[SerializeField] protected int m_starting_amount;

	private EncodedInt m_amount = new EncodedInt();

	public static event Action<PlayerResourceType, int, int, PlayerResourceSource> on_resource_changed_event;
	public static event Action<PlayerResourceType, int, int, PlayerResourceSource> on_resource_overflow_event;

	public int Amount
	{
		get { return m_amount.Value; }
		private set { m_amount.Value = value; }
	}

	private string AmountSaveKey
	{
		get { return "Resources::" + m_save_key_id; }
	}

	public PlayerResourceType Type
	{
		get { return m_type; }
	}

	public virtual void change_amount(int delta, PlayerResourceSource source)
	{
		if (delta != 0) {
			try {
				// Example: Amount 5 and delta -8 give max(0, -3) = 0. The event still reports the
				// requested -8, not the applied -5.
				Amount = Mathf.Max(0, checked(Amount + delta));
				if (on_resource_changed_event != null) {
					on_resource_changed_event(m_type, Amount, delta, source);
				}
			}
			catch (OverflowException) {
				Amount = int.MaxValue;
				if (on_resource_overflow_event != null) {
					on_resource_overflow_event(m_type, Amount, delta, source);
				}
			}	
		}
	}
		
	public bool has_amount(int quantity)
	{
		return Amount >= quantity;
	}

	public virtual void load()
	{
		m_amount.load(AmountSaveKey, SaveSystem.get_int(AmountSaveKey, m_starting_amount));
	}

	public virtual void on_setup()
	{
	}

	public void patch_amount(int quantity)
	{
		Amount = quantity;
	}

	public virtual void save()
	{
		m_amount.save(AmountSaveKey);
	}
}
