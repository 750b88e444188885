/*
 * Base for products bought through in-app purchase. finalize_purchase only asks IAPManager to buy
 * the Offer. The base bookkeeping runs later, in on_purchase_successful, and only when IAPHelper
 * reports success for this same offer. on_setup must be called for that success listener to be
 * attached. Subclasses supply the offer and sale names and the key of the consumable amount.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ProductIAP :
	ProductBase
{
	/// <summary>
	/// In each template, {0} is the resource type name and {1} is the variant name.
	/// </summary>
	protected const string OFFER_ID_PACK_TEMPLATE = "{0}{1}";
	protected const string OFFER_ID_SALE_TEMPLATE = "{0}Sale{1}";
	protected const string OFFER_ID_TEMPLATE = "{0}Variant{1}";

	#region Virtual methods

	public override void finalize_purchase()
	{
		IAPManager.Instance.make_purchase(this.Offer);
	}

	/// <summary>
	/// Returns the fractional extra amount the sale gives. For example, a sale of 120 against a
	/// base of 100 gives 0.2. Any failed lookup returns 0.
	/// </summary>
	public float get_percent_free()
	{
		if (!this.IsOnSale)
			return 0f;
		var sale = IAPHelper.get_offer(this.SaleName, null);
		if (sale == null)
			return 0f;
		var base_offer = IAPHelper.get_offer(this.OfferName, null);
		if (base_offer == null)
			return 0f;
		var sale_amount = 0;
		if (!sale.get_consumable_info().TryGetValue(this.OfferKey, out sale_amount))
			return 0f;
		var base_amount = 0;
		if (!base_offer.get_consumable_info().TryGetValue(this.OfferKey, out base_amount))
			return 0f;
		return (float)(sale_amount - base_amount) / base_amount;
	}

	protected virtual void on_purchase_successful()
	{
		base.finalize_purchase();
	}

	private void on_purchase_successful_listener(IAPOffer offer)
	{
		// Compares with this product's Offer so that purchases of other products are ignored.
		if (offer == this.Offer)
			this.on_purchase_successful();
	}

	public override void on_setup()
	{
		base.on_setup();
		IAPHelper.on_purchase_successful_event += this.on_purchase_successful_listener;
	}

	#endregion

	#region Virtual properties

	public virtual int Amount
	{
		get
		{
			// 0 means there is no offer, and -1 means the offer has no entry under OfferKey.
			if (this.Offer == null)
			{
				return 0;
			}
			var info = this.Offer.get_consumable_info();
			var amount = 0;
			if (!info.TryGetValue(this.OfferKey, out amount))
			{
				return -1;
			}
			return amount;
		}
	}

	public virtual float Appraisal
	{
		get
		{
			// Value is the amount times the price per unit of currency, plus each gift's
			// appraisal.
			float appraisal = this.Amount *
				MonoBehaviourSingleton<ProductManager>.Instance.calculate_price_per_currency(
					this.PlayerResourceType);
			foreach (var gift in this.Gifts)
			{
				appraisal += gift.appraise();
			}
			return appraisal;
		}
	}

	public string DisplayPrice
	{
		get {return this.Offer.Price;}
	}

	public override bool IsOnSale
	{
		get {return IAPHelper.is_on_sale(this.OfferName, this.SaleName);}
	}

	protected abstract string OfferKey
	{
		get;
	}

	protected abstract string OfferName
	{
		get;
	}

	public IAPOffer Offer
	{
		get {return IAPHelper.get_offer(this.OfferName, this.SaleName);}
	}

	public virtual PlayerResourceType PlayerResourceType
	{
		get {return global::PlayerResourceType.Invalid;}
	}

	protected abstract string SaleName
	{
		get;
	}

	#endregion
}
