/*
 * Premium-currency IAP product. The numeric value of its variant decides the offer naming.
 * Variants below PackOne use the Variant template and have sale offers. PackOne and above use the
 * pack template and have no sale name.
 */
using UnityEngine;

[System.Serializable]
public class ProductIAPCurrencyPremium :
	ProductIAP
{
    #region Constants

	private const string OFFER_KEY = "CurrencyPremium";

    #endregion

	#region Serialize protected variables

	[SerializeField]
	private Variant m_variant = ProductIAPCurrencyPremium.Variant.Invalid;

	#endregion

	#region Properties

	protected override string OfferKey
	{
		get {return OFFER_KEY;}
	}

	protected override string OfferName
	{
		// @Variant01
		get { return string.Format(this.ProductVariant < Variant.PackOne ?
										OFFER_ID_TEMPLATE : OFFER_ID_PACK_TEMPLATE,
									global::PlayerResourceType.CurrencyPremium.ToString(),
									this.ProductVariant.ToString()); }
	}

	public override PlayerResourceType PlayerResourceType
	{
		get {return global::PlayerResourceType.CurrencyPremium;}
	}

	public Variant ProductVariant
	{
		get {return m_variant;}
	}

	protected override string SaleName
	{
		// @Variant01
		get { return this.ProductVariant >= Variant.PackOne ?
					 string.Empty : string.Format(OFFER_ID_SALE_TEMPLATE,
												  global::PlayerResourceType.
												  	CurrencyPremium.ToString(),
												  this.ProductVariant.
												  	ToString()); }
	}

	#endregion

	#region Enums

	/// <summary>
	/// The comparisons use these numeric values, so declaration order does not matter. New packs
	/// need values of at least 101 to be named as packs.
	/// </summary>
	public enum Variant
	{
		Five = 5,
		Four = 4,
		Invalid = 0,
		One = 1,

		PackOne = 101,

		Six = 6,
		Three = 3,
		Two = 2
	}

	#endregion
}
