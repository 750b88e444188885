/*
 * Limited-currency IAP product. Its Amount is computed in the game rather than taken from the
 * offer: a base amount is scaled by the regen prize line bonus and a per-variant shop multiplier,
 * then rounded. The offer and sale names are built from the variant name.
 */
using UnityEngine;

[System.Serializable]
public class ProductIAPCurrencyLimited :
	ProductIAP
{
    #region Constants

	private const string OFFER_KEY = "CurrencyLimited";

    #endregion

	#region Serialize protected variables

	[SerializeField]
	private Variant m_variant = ProductIAPCurrencyLimited.Variant.Invalid;

	[SerializeField]
	private int m_collection_base_amount;

	[SerializeField]
	private int m_round_multiple;

	#endregion

	#region Properties

	public override int Amount
	{
		get
		{
			float prize_line_bonus = MonoBehaviourSingleton<BonusManager>.Instance.get_prize_line_bonus_float_value(
				PrizeLineBonusType.RegenAmount);
			float shop_multiplier = MonoBehaviourSingleton<ProductManager>.Instance.get_limited_currency_amount_multiplier(
				this.ProductVariant);
			// With a base of 1000, a bonus of 0.5, a modifier of 0.2 and a multiplier of 1.5, the
			// amount is 1000 × 1.1 × 1.5 = 1650 before rounding to m_round_multiple.
			return MathHelper.round_to_multiple(
				this.m_collection_base_amount * (1f +
					prize_line_bonus *
					ABVariables.CURRENCY_LIMITED_SHOP_BONUS_MODIFIER.Value) *
					shop_multiplier,
				this.m_round_multiple);
		}
	}

	protected override string OfferKey
	{
		get {return OFFER_KEY;}
	}

	protected override string OfferName
	{
		get
		{
			// For example, variant One gives "CurrencyLimitedVariantOne".
			return string.Format(OFFER_ID_TEMPLATE,
				global::PlayerResourceType.CurrencyLimited.ToString(),
				this.ProductVariant.ToString());
		}
	}

	public override PlayerResourceType PlayerResourceType
	{
		get {return global::PlayerResourceType.CurrencyLimited;}
	}

	public Variant ProductVariant
	{
		get {return m_variant;}
	}

	protected override string SaleName
	{
		get
		{
			// @Variant01
			return string.Format(OFFER_ID_SALE_TEMPLATE,
				global::PlayerResourceType.CurrencyLimited.ToString(),
				this.ProductVariant.ToString());
		}
	}

	#endregion

	#region Enums

	public enum Variant
	{
		Invalid,
		One,	// @Variant01
		Two,	// @Variant02
		Three,	// @Variant03
		Four,	// @Variant04
		Five,	// @Variant05
		Six,	// @Variant06
	}

	#endregion
}
