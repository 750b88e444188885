/*
 * Sells a boost for premium currency. Price is built from an ABVariables value for the boost type.
 * finalize_purchase fetches the boost from BoostManager, takes payment, records the purchase in
 * the base class, activates the boost, then raises on_boost_purchased_event.
 */
using System;
using UnityEngine;

public class ProductStandardBoost : ProductStandard
{
	[SerializeField]
	private BoostType m_boost_type;

	private Boost m_boost;

	public static Action<ProductStandardBoost> on_boost_purchased_event;

	public BoostType BoostType
	{
		get
		{
			return m_boost_type;
		}
	}

	public override string DisplayName
	{
		get
		{
			return MonoBehaviourSingleton<BoostManager>.Instance.get_boost(BoostType).DisplayName;
		}
	}

	public override PlayerResourceChangeData Price
	{
		get
		{
			int num = 0;
			// Boost types without a case keep num at 0, making the boost free; the serialized base
			// price is never used.
			switch (BoostType)
			{
			case BoostType.ResourceMultiplier:
				num = ABVariables.BOOST_PRICE_RESOURCE_MULTIPLIER.Value;
				break;
			case BoostType.MagnetClaw:
				num = ABVariables.BOOST_PRICE_MAGNET_CLAW.Value;
				break;
			case BoostType.FastRope:
				num = ABVariables.BOOST_PRICE_FAST_ROPE.Value;
				break;
			}
			return new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, num);
		}
	}

	public override void finalize_purchase()
	{
		// The boost is looked up on the first purchase and reused afterwards.
		if (m_boost == null)
		{
			m_boost = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(m_boost_type);
		}
		// If the boost is missing or the premium currency cannot be removed, nothing is recorded,
		// activated or announced.
		if ((bool)m_boost && MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(Price, get_shop_source(Price)))
		{
			base.finalize_purchase();
			m_boost.activate(BoostActivationType.Shop, null);
			if (on_boost_purchased_event != null)
			{
				on_boost_purchased_event(this);
			}
		}
	}
}
