/*
 * Connects the shared purchase flow to the Amazon in-app purchasing SDK. init subscribes handlers
 * to the SDK's static events, then requests item data for the offer ids IAPManager holds and the
 * user id. Successful initialization is reported only when the SDK-available event, the item data
 * and a non-empty user id have all arrived, in any order. Purchases go out by SKU, and a success
 * receipt is validated against the active transaction and matched back to an IAPOffer. Restore
 * receipts unlock entitlements and mark the player as having purchased.
 */
using Xsolla;
using System.Collections.Generic;

/// <summary>
/// Handles all Amazon-specific IAP platform code.
/// </summary>
public class IAPPlatformAmazon : IAPPlatformImpl<TransactionInfoAmazon> {

	private const string PURCHASE_TOKEN = "purchase_token";
	private const string USER_ID = "user_id";

	private bool m_data_request_received = false;
	private bool m_sdk_inited = false;
	private string m_user_id = string.Empty;

	/// <summary>
	/// The SKUs requested are whatever offers IAPManager.Instance holds at this moment. Subscribing
	/// before the two requests lets their responses reach these handlers.
	/// </summary>
	public override void init() {

		AmazonIAPManager.onSdkAvailableEvent += purchase_enabled_event;
		AmazonIAPManager.purchaseSuccessfulEvent += purchase_successful_event;
		AmazonIAPManager.purchaseFailedEvent += purchase_failed_event;
		
		AmazonIAPManager.itemDataRequestFinishedEvent += data_request_finished;
		AmazonIAPManager.itemDataRequestFailedEvent += data_request_failed;

		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchase_updates_request_successful_event;
		AmazonIAPManager.onGetUserIdResponseEvent += user_id_request_completed_event;

		AmazonIAP.initiateItemDataRequest(IAPManager.Instance.get_all_offer_ids());
		AmazonIAP.initiateGetUserIdRequest();
	}

	protected override void make_purchase_internal(TransactionInfoAmazon info) {
		AmazonIAP.initiatePurchaseRequest(info.Offer.OfferID);
	}

	/// <summary>
	/// Nothing happens without an active transaction. The receipt's SKU, type and token overwrite
	/// any same-named keys already in AdditionalMetrics.
	/// </summary>
	private void add_receipt_metrics_to_active_transaction(AmazonReceipt receipt) {

		if (m_active_transaction != null) {

			// Make sure we include the product ID in our metrics.
			var metrics_info = new Dictionary<string, string>()
			{
				{ "SKU", receipt.sku },
				{ "Type", receipt.type },
				{ "Token",receipt.token },
			};

			// Combine both dictionaries, overriding the backend's attempt at trying to determine
			// the product ID through other means.
			if (m_active_transaction.AdditionalMetrics == null) {
				m_active_transaction.AdditionalMetrics = metrics_info;
			}
			else {
				foreach (var kvp in metrics_info) {
					if (m_active_transaction.AdditionalMetrics.ContainsKey(kvp.Key)) {

					}
					m_active_transaction.AdditionalMetrics[kvp.Key] = kvp.Value;
				}
			}
		}
	}

	/// <summary>
	/// A failed item data request reports failure at once, whatever the SDK and user id state.
	/// </summary>
	private void data_request_failed() {
		invoke_initialized_event(false);
	}

	// Has product and pricing information.
	private void data_request_finished(List<string> skus, List<AmazonItem> amazon_items) {
		
		// Lookup is case-insensitive through get_offer_by_offer_id, and items whose SKU matches no
		// offer are skipped.
		foreach (var amazon_item in amazon_items) {
			var offer = IAPManager.Instance.get_offer_by_offer_id(amazon_item.sku);
			if (offer != null) {
				offer.Price = amazon_item.price;
			}
		}

		m_data_request_received = true;
		try_init_platform();
	}

	private void purchase_enabled_event(bool sandbox_mode) {
		m_sdk_inited = true;
		try_init_platform();
	}

	private void purchase_failed_event(string reason) {
		invoke_purchase_failed_event(m_active_transaction, reason);
	}

	/// <summary>
	/// Validation runs before the offer lookup. An unknown SKU is reported as a failure against the
	/// active transaction, which may be null here.
	/// </summary>
	private void purchase_successful_event(AmazonReceipt receipt) {
		validate_purchase(receipt);

		var offer = IAPManager.Instance.get_offer_by_offer_id(receipt.sku);
		if (offer != null) {
			invoke_purchase_complete_event(offer);
		}
		else {
			var msg = $"IAPPlatformAmazon: Received a purchase_successful_event for '{receipt.sku}' but could not find a corresponding IAPOffer!";
			invoke_purchase_failed_event(m_active_transaction, msg);
		}
	}

	// Restores entitlements from earlier purchases.
	private void purchase_updates_request_successful_event(List<string> revoked_skus, List<AmazonReceipt> receipts) {

		// With two receipts, one of them for an unknown SKU, one offer is unlocked and the flag
		// becomes true. The private receiver is then reached by name through SendMessage.
		bool had_entitlement = false;
		foreach (var receipt in receipts) {
			var offer = IAPManager.Instance.get_offer_by_offer_id(receipt.sku);
			if (offer != null) {
				offer.unlock_entitlements();
				had_entitlement = true;
			}
		}

		// Update if had entitlement.
		if (had_entitlement) {
			IAPManager.Instance.SendMessage("set_made_purchase_ever_true_receiver");
		}
	}

	// Reports initialization once the SDK, product data and user id are all available.
	private void try_init_platform() {

		// Each of the three callbacks calls this, so whichever arrives last fires the event. A
		// repeated SDK or data event after that fires it again.
		if (m_sdk_inited && m_data_request_received && string.IsNullOrEmpty(m_user_id) == false) {
			invoke_initialized_event(true);
		}
	}

	// Id is a generated value used for validating receipts.
	private void user_id_request_completed_event(string user_id) {
		// Unsubscribing here means only the first user id response is stored.
		AmazonIAPManager.onGetUserIdResponseEvent -= user_id_request_completed_event;
		m_user_id = user_id;
		try_init_platform();
	}

	private void validate_purchase(AmazonReceipt amazon_receipt) {

		// With no active transaction, nothing is validated and only a debug metric is tracked.
		if (m_active_transaction == null) {
			var extra_info = new Dictionary<string, object>() {
				{ "Function", "validate_purchase" },
				{ "Event", "NullActiveTransaction" },
				{ "Platform", "Amazon" }
			};

			var dict = new Dictionary<string, string>();
			dict.Add("Value", extra_info.to_json());
			Metrics.track_event(new MetricEventData("Debug", "CoreTech", "IAP", dict));
		}
		else {

			// Inject some metrics directly into our dictionary for post-purchase events.
			add_receipt_metrics_to_active_transaction(amazon_receipt);

			// The user id and the receipt token are joined into JSON by concatenation. The result
			// is encrypted with the SKU as key before validation.
			string amazon_receipt_json = 
				"{\"user_id\":\"" + m_user_id + "\", \"purchase_token\":\"" + amazon_receipt.token + "\"}";
			
			// Obfuscate access token.
			amazon_receipt_json = CryptoUtilities.gc_rc4_encrypt(amazon_receipt.sku, amazon_receipt_json);

			// Start validation.
			validate_receipt(
				amazon_receipt_json, 
				amazon_receipt.sku, 
				m_active_transaction, 
				IAPReceiptValidator.Platforms.Amazon);
		}
	}
}
