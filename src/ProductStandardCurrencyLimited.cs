/*
 * Trades in-game currency for limited currency, scaling the delivered amount by a prize-line bonus
 * and a per-variant multiplier. Price keeps the serialized resource type but takes its amount per
 * variant from ABVariables. finalize_purchase takes payment first, then credits the amount and
 * records the purchase.
 */
using System;
using UnityEngine;

public class ProductStandardCurrencyLimited : ProductStandard
{
	public enum Variant
	{
		Invalid = 0,
		One = 1,
		Two = 2,
		Three = 3,
		Four = 4,
		Five = 5,
		Six = 6
	}

	[SerializeField]
	private Variant m_variant;

	[SerializeField]
	private int m_collection_base_amount;

	[SerializeField]
	private int m_round_multiple;

	public static Action<ProductStandardCurrencyLimited> on_currency_limited_trade_event;

	public int Amount
	{
		get
		{
			// Example: base 100, bonus 0.5, shop modifier 0.2 and multiplier 2 give 100 * (1 +
			// 0.1) * 2 = 220 before round_to_multiple applies m_round_multiple.
			float num = MonoBehaviourSingleton<BonusManager>.Instance.get_prize_line_bonus_float_value(PrizeLineBonusType.RegenAmount);
			float num2 = MonoBehaviourSingleton<ProductManager>.Instance.get_limited_currency_amount_multiplier(ProductVariant);
			return MathHelper.round_to_multiple((float)m_collection_base_amount * (1f + num * ABVariables.CURRENCY_LIMITED_SHOP_BONUS_MODIFIER.Value) * num2, m_round_multiple);
		}
	}

	public override PlayerResourceChangeData Price
	{
		get
		{
			// Variant Invalid keeps the serialized amount; every other variant replaces it.
			int changeAmount = base.Price.ChangeAmount;
			switch (m_variant)
			{
			case Variant.One:
				changeAmount = ABVariables.CURRENCY_LIMITED_VARIANT_1_PRICE.Value;
				break;
			case Variant.Two:
				changeAmount = ABVariables.CURRENCY_LIMITED_VARIANT_2_PRICE.Value;
				break;
			case Variant.Three:
				changeAmount = ABVariables.CURRENCY_LIMITED_VARIANT_3_PRICE.Value;
				break;
			case Variant.Four:
				changeAmount = ABVariables.CURRENCY_LIMITED_VARIANT_4_PRICE.Value;
				break;
			case Variant.Five:
				changeAmount = ABVariables.CURRENCY_LIMITED_VARIANT_5_PRICE.Value;
				break;
			case Variant.Six:
				changeAmount = ABVariables.CURRENCY_LIMITED_VARIANT_6_PRICE.Value;
				break;
			}
			return new PlayerResourceChangeData(base.Price.ResourceType, changeAmount);
		}
	}

	public Variant ProductVariant
	{
		get
		{
			return m_variant;
		}
	}

	public override void finalize_purchase()
	{
		// Amount is evaluated at purchase time, so the bonus current at that moment decides what
		// is credited.
		if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(Price, get_shop_source(Price)))
		{
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.CurrencyLimited, Amount, get_shop_source(Price));
			base.finalize_purchase();
		}
	}
}
