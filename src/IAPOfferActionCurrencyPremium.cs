/*
 * Offer action registered under "CurrencyPremium" that grants a fixed premium currency amount
 * parsed from its config string.
 */
using UnityEngine;

[IAPOfferActionName("CurrencyPremium")]
public class IAPOfferActionCurrencyPremium : IAPOfferActionConsumable
{
	[UnityEngine.SerializeField]
	private int m_amount;
	
	public override int get_num_consumables()
	{
		return m_amount;
	}
	
	public override bool initialize(string val)
	{
		int val_int = 0;

		bool parsed = int.TryParse(val, out val_int);

		// Strings that do not parse, as well as zero or negative values, are rejected and leave
		// m_amount unchanged.
		if (!parsed || val_int <= 0)
		{
			return false;
		}

		m_amount = val_int;
		
		return true;
	}

	public override void unlock_from_purchase()
	{
		// Grants nothing when m_amount is not positive, for example when initialize never
		// succeeded.
		if (m_amount > 0)
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.CurrencyPremium, m_amount, PlayerResourceSource.IAP);
		}
	}
}
