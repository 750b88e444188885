using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A purchasable item with arbitrary actions.
/// </summary>
public sealed class IAPOffer : MonoBehaviour {

	// Active?
	[SerializeField]
	private bool m_enabled = false;

	// For reporting to metrics backend.
	[SerializeField]
	private string m_name = string.Empty;				// Name of the product; also used in online spreadsheets
	[SerializeField]
	private string m_offer_id = string.Empty;			// Product identifier
	[SerializeField]
	private string m_usd_price = string.Empty;			// The base value in USD to report to metrics.

	// Define what this offer entails; if a platform says it's fulfilled there has to be something that sends it or there's an infinite loop.
	[SerializeField]
	private List<IAPOfferAction> m_offer_actions = new List<IAPOfferAction>();

	// Purchasing
	public string m_currency_code = string.Empty;
	public double m_price_in_local_currency = 0.0;
	private string m_price = string.Empty;

	public event Action<IAPOffer, string> on_purchase_failed_event;

	public event Action<IAPOffer> on_purchase_successful_event;

	public bool available_for_purchase() {

		if (OfferEnabled == false) {
			return false;
		}

		return true;
	}

	public Dictionary<string, int> get_consumable_info() {
		var dict = new Dictionary<string, int>();
		foreach (var action in m_offer_actions) {
			dict[action.get_attribute_name()] = action.get_num_consumables();
		}
		return dict;
	}

	public Dictionary<string, List<string>> get_entitlement_info() {
		var dict = new Dictionary<string, List<string>>();

		return dict;
	}

	public bool has_entitlements() {
		return false;
	}

	private void invoke_purchase_failed_event(string error, Dictionary<string, string> extra_metrics) {

		// Execute event.
		if (on_purchase_failed_event != null) {
			on_purchase_failed_event(this, error);
		}

		// Collect metric data.
		var dict = new Dictionary<string, string>();
		dict.Add("Reason", error);
		dict.Add("Offer", Name);

		// Add any extra data.
		if (extra_metrics != null) {
			
			foreach (var kvp in extra_metrics) {
				if (dict.ContainsKey(kvp.Key) == false) {
					dict.Add(kvp.Key, kvp.Value);
				}
			}
		}
	}

	// Actions to perform when the offer is purchased.
	private void invoke_purchase_successful_event() {
		
		if (on_purchase_successful_event != null) {
			on_purchase_successful_event(this);
		}
	}

	public void unlock() {
		foreach (var action in m_offer_actions) {
			action.unlock_from_purchase();
		}
		invoke_purchase_successful_event();
	}

	public void unlock_entitlements() {
	}

	/// <summary>
	/// Used to distinguish purchases.
	/// </summary>
	public string CurrencyCode {
		get {
			return m_currency_code;
		}
		set {
			m_currency_code = value;
		}
	}

	/// <summary>
	/// Gets a human-readable name for this offer.
	/// </summary>
	public string Name => m_name;

	/// <summary>
	/// Is this offer enabled in a store?
	/// </summary>
	public bool OfferEnabled {
		get { return m_enabled; }
		set { m_enabled = value; }
	}

	/// <summary>
	/// Gets an ID referring to a platform's in-app purchasing service; this is the SKU.
	/// </summary>
	public string OfferID => m_offer_id;

	/// <summary>
	/// Used for displaying prices to clients.
	/// </summary>
	public string Price {
		get {
			return m_price;
		}
		set {
			m_price = value;
		}
	}

	// Catch-all generic form of the price, used for reporting to metrics and displaying in-game currency.
	// We need this for markets where purchases can only be made in USD.
	public double PriceInLocalCurrency {
		get {
			return m_price_in_local_currency;
		}
		set {
			m_price_in_local_currency = value;
		}
	}

	public string USDPrice {
		get {
			return m_usd_price;
		}
		set {
			m_usd_price = value;
		}
	}
}
