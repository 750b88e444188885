/*
 * Offer action registered under "CurrencyLimited" that grants limited currency on purchase. The
 * amount is read from the product matching a variant parsed from the config string.
 */
using UnityEngine;

[IAPOfferActionName("CurrencyLimited")]
public class IAPOfferActionCurrencyLimited : IAPOfferActionConsumable
{
	[UnityEngine.SerializeField]
	private ProductIAPCurrencyLimited.Variant m_variant;
	
	public override int get_num_consumables()
	{
		// A missing product gives 0, so unlock_from_purchase then adds nothing.
		ProductIAPCurrencyLimited product = MonoBehaviourSingleton<ProductManager>.Instance.get_product(m_variant);

		if (product == null)
		{
			return 0;
		}
		else
		{
			return product.Amount;
		}
	}
	
	public override bool initialize(string val)
	{
		int val_int = 0;

		// The string must parse as an int, and the value is cast to Variant without a range check.
		bool parsed = int.TryParse(val, out val_int);

		if (!parsed)
		{
			return false;
		}
		else
		{
			m_variant = (ProductIAPCurrencyLimited.Variant) val_int;
			// m_variant is stored even when it is Invalid, but then false is returned.
			return (m_variant != ProductIAPCurrencyLimited.Variant.Invalid);
		}
	}

	public override void unlock_from_purchase()
	{
		// The amount is looked up at unlock time, so it follows the product's current Amount.
		MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.CurrencyLimited, get_num_consumables(), PlayerResourceSource.IAP);
	}
}
