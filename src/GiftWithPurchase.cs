/*
 * Fixed bundle of resources and boosts given with a purchase. activate grants everything in it,
 * and appraise gives an estimated money value for display. The count properties sum the bundle's
 * limited or primary currency and count its valid boosts.
 */
using System;
using UnityEngine;

public class GiftWithPurchase : MonoBehaviour
{
	[SerializeField]
	private PlayerResourceChangeData[] m_resources;
	[SerializeField]
	private BoostType[] m_boosts;
	
	/// <summary>
	/// Activates all rewards
	/// </summary>
	public void activate()
	{
		// Resources are credited with source IAP.
		foreach (PlayerResourceChangeData r in m_resources)
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(r, PlayerResourceSource.IAP);
		
		// Each boost is activated as if it came from the shop.
		foreach (BoostType b in m_boosts)
			MonoBehaviourSingleton<BoostManager>.Instance.get_boost(b).activate(BoostActivationType.Shop, null);
	}
	
	/// <summary>
	/// Estimates the value of this gift
	/// </summary>
	/// <returns>The price equivalent in premium currency</returns>
	public float appraise()
	{
		float ret = 0.0f;
		// Per-unit prices from ProductManager convert currency amounts into money value.
		float lc_price = MonoBehaviourSingleton<ProductManager>.Instance.calculate_price_per_currency_limited();
		float pc_price = MonoBehaviourSingleton<ProductManager>.Instance.calculate_price_per_currency_premium();
		
		foreach (PlayerResourceChangeData r in m_resources)
		{
			// Only limited and premium currency are counted; for example, 100 limited at 0.01 adds
			// 1.0, and other resource types add nothing.
			if (r.ResourceType == PlayerResourceType.CurrencyLimited)
				ret += r.ChangeAmount * lc_price;
			else if (r.ResourceType == PlayerResourceType.CurrencyPremium)
				ret += r.ChangeAmount * pc_price;
		}

		foreach (BoostType b in m_boosts)
		{
			// Each boost is valued at the premium-currency price of its shop product, then
			// converted at the premium unit price.
			ret += MonoBehaviourSingleton<ProductManager>.Instance.get_product(b, PlayerResourceType.CurrencyPremium).Price.ChangeAmount * pc_price;
		}
		
		return ret;
	}
	
	// the number of boosts associated with this gift
	public int NumBoosts
	{
		// Entries set to BoostType.Invalid are not counted.
		get { return Array.FindAll(m_boosts, x => x != BoostType.Invalid).Length; }
	}
	
	// retrieves the amount of limited currency
	public int NumCurrencyLimited
	{
		// Sums every CurrencyLimited entry in m_resources.
		get { return GameHelperPC2.total_change_amount(this.m_resources, PlayerResourceType.CurrencyLimited); }
	}
	
	// retrieves the amount of primary currency
	public int NumCurrencyPrimary
	{
		// Sums CurrencyPrimary entries, which is a different resource type from CurrencyPremium.
		get { return GameHelperPC2.total_change_amount(this.m_resources, PlayerResourceType.CurrencyPrimary); }
	}
}
