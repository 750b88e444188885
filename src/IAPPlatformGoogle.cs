using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Android purchasing impl
/// </summary>
public class IAPPlatformGoogle : IAPPlatformImpl<TransactionInfoGoogle>
{
  /// <summary>
  /// JSON key referring to the bundle id of the app package
  /// Used to lock the json to a specific bundle id
  /// </summary>
  private const string BUNDLE_ID = "bundle_id";

  /// <summary>
  /// JSON key referring to the purchase token given by the google play services
  /// </summary>
  private const string PURCHASE_TOKEN = "purchase_token";

  // This is a conversion value used internally to convert the micros returned from the 
  // google store api to a price in the respective currency
  private const double MICROS_CONVERSION_FACTOR = 1000000;

  // Inventory needs to be queried once the game boots, to consume any potential purchases
  // that were started but not completed
  private bool m_has_query_inventory_succeeded;

  private List<GoogleSkuInfo> m_skus;

  private List<TransactionInfoGoogle> m_unconsumed_pending_transactions = new List<TransactionInfoGoogle>();

  #region android_api

  private void add_receipt_metrics_to_active_transaction(GooglePurchase purchase)
  {
    if (m_active_transaction != null)
    {
      Dictionary<string, string> additional_receipt_metrics = new Dictionary<string, string>()
      {
        { "OrderID", purchase.orderId },
        { "PackageName", purchase.packageName },
        { "ProductID", purchase.productId },
        { "PurchaseTime", purchase.purchaseTime.ToString() },
      };

      if (m_active_transaction.AdditionalMetrics == null)
      {
        m_active_transaction.AdditionalMetrics = additional_receipt_metrics;
      }
      else
      {
        foreach(var metric in additional_receipt_metrics)
        {
          if(m_active_transaction.AdditionalMetrics.ContainsKey(metric.Key))
          {
            DebugUtils.Assert(false, "Metric already exists: " + metric.Key);
          }

          m_active_transaction.AdditionalMetrics[metric.Key] = metric.Value;
        }
      }
    }
  }

  private void billing_not_supported_event(string reason)
  {
    invoke_initialized_event(can_make_purchases: false);
  }

  // BILLING SUPPORTED
  private void billing_supported_event()
  {
    // Get all offers ids available 
    GoogleIAB.queryInventory(IAPManager.Instance.get_all_offer_ids());
  }

  private void consume_failed_event(string error)
  {
    Dictionary<string, object> log = new Dictionary<string, object>() {
        {"Function", "consume_failed_event"},
        {"Event", "ConsumeFailed"},
        {"Platform", "Google"},
        {"Error", error}
    };

    Metrics.track_event(new MetricEventData("Debug", "CoreTech", "IAP", new Dictionary<string, string>()
			{
				{ "Value", log.to_json() }
      }));

    if(m_active_transaction != null)
    {
      invoke_purchase_failed_event(m_active_transaction, error);
      process_unconsumed_purchases();
    }
  }

  private void consume_succeeded_event(GooglePurchase purchase)
  {
    Dictionary<string, object> log = new Dictionary<string, object>() {
        {"Function", "consume_succeeded_event"},
        {"Event", "ConsumeSucceeded"},
        {"Platform", "Google"},
    };

    Metrics.track_event(new MetricEventData("Debug", "CoreTech", "IAP", new Dictionary<string, string>()
			{
				{ "Value", log.to_json() }
      }));

    if (m_active_transaction != null)
    {
      invoke_purchase_complete_event(m_active_transaction.Offer);
      process_unconsumed_purchases();
    }
  }

  /// <summary>
  /// Initializes the platform impl for Android
  /// </summary>
  public override void init()
  {
    GoogleIABManager.billingSupportedEvent += billing_supported_event;
    GoogleIABManager.billingNotSupportedEvent += billing_not_supported_event;
    GoogleIABManager.queryInventorySucceededEvent += query_inventory_succeeded_event;
    GoogleIABManager.queryInventoryFailedEvent += query_inventory_failed_event;
    GoogleIABManager.purchaseSucceededEvent += purchase_succeeded_event;
    GoogleIABManager.purchaseFailedEvent += purchase_failed_event;
    GoogleIABManager.consumePurchaseSucceededEvent += consume_succeeded_event;
    GoogleIABManager.consumePurchaseFailedEvent += consume_failed_event;
    GoogleIAB.init(AppIDs.get_string_id(ValidAppIDs.AndroidPublicKey));
  }

  protected override void invoke_purchase_complete_event(IAPOffer offer)
  {
    // Check to see if we are completing a transaction for an unconsumed purchase
    if (m_unconsumed_pending_transactions.Count > 0 &&
      m_unconsumed_pending_transactions[0] == m_active_transaction)
    {
      m_unconsumed_pending_transactions.RemoveAt(0);
    }

    base.invoke_purchase_complete_event(offer);
  }

  protected override void invoke_purchase_failed_event(TransactionInfo failed_info, string reason)
  {
    // Remove the unconsumed transaction if it matches the active transaction
    if(m_unconsumed_pending_transactions.Count > 0 && 
      m_unconsumed_pending_transactions[0] == m_active_transaction)
    {
      m_unconsumed_pending_transactions.RemoveAt(0);
    }

    base.invoke_purchase_failed_event(failed_info, reason);
  }

  protected override void make_purchase_internal(TransactionInfoGoogle info)
  {
    // Attach the sku info from the last inventory query to the transaction
    info.SKUInfo = m_skus.Find(item => item.productId == info.Offer.OfferID);
    GoogleIAB.purchaseProduct(info.Offer.OfferID);
  }
  
  /// <summary>
  /// Decides if another purchase can be enqueued, either the active transaction has finished
  /// or there is something available in the unconsumed transactions list
  /// </summary>
  private void process_unconsumed_purchases()
  {
    //You cannot enque another purchase if there is already one active
    if (m_active_transaction == null)
    {
      // Check and see if there are any consumable purchases left 
      // that were not taken care of during the last session
      if (m_unconsumed_pending_transactions.Count > 0)
      {
        m_active_transaction = m_unconsumed_pending_transactions[0];        
        GoogleIAB.consumeProduct(m_unconsumed_pending_transactions[0].Offer.OfferID);
        Dictionary<string, object> log = new Dictionary<string, object>() {
            {"Function", "process_unconsumed_purchases"},
            {"Event", "ConsumeProductCalled"},
            {"Platform", "Google"}
        };

        Metrics.track_event(new MetricEventData("Debug", "CoreTech", "IAP", new Dictionary<string, string>()
          {
            { "Value", log.to_json() }
          }));
      }
      // Otherwise we are fully initialized and ready for any purchases
      else
      {
        ReadyForPurchases = m_has_query_inventory_succeeded;
      }
    }
  }

  private void purchase_failed_event(string error)
  {
    invoke_purchase_failed_event(m_active_transaction, error);
  }

  private void purchase_succeeded_event(GooglePurchase purchase)
  {
    // Get the purchases IAPOffer from the dictionary that contains all the valid offers
    IAPOffer offer = IAPManager.Instance.get_offer_by_offer_id(purchase.productId);
    // Check that the dict has the offer that was purchased
    if (offer != null)
    {
      // If the purchase has entitlements, then the purchase has been validated and claimed
      validate_purchase(purchase);
      if (offer.has_entitlements())
      {
        invoke_purchase_complete_event(offer);
      }
      // Othewise, we wait until successful validation to complete the entitlements
      else
      {
        // The purchase will be consumed after this event occurs, but we are still waiting on validation
        GoogleIAB.consumeProduct(purchase.productId);
        Dictionary<string, object> log = new Dictionary<string, object>() {
            {"Function", "purchase_succeeded_event"},
            {"Event", "ConsumeProductCalled"},
            {"Platform", "Google"}
        };

        Metrics.track_event(new MetricEventData("Debug", "CoreTech", "IAP", new Dictionary<string, string>()
				{
					{ "Value", log.to_json() }
        }));
      }
    }
    else
    {
      string error_message = "IAPPlatformGoogle: Received a purchase_succeeded_event for " + purchase.productId + " but it did not exist!";
      invoke_purchase_failed_event(m_active_transaction, error_message);
    }
  }

  private void query_inventory_failed_event(string reason)
  {
    // Continue with initialization, query failed
    invoke_initialized_event(can_make_purchases: false);
  }

  /// <summary>
  /// This event contains info about unconsumed purchases (pending) and the metadata about all the
  /// skus registered on the dictionary for this query
  /// </summary>
  /// <param name="purchases">Unconsumed purchases </param>
  /// <param name="skus">Sku metadata</param>
  private void query_inventory_succeeded_event(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
  {
    m_skus = skus;
    foreach(var sku in skus)
    {
      var offer = IAPManager.Instance.get_offer_by_offer_id(sku.productId);
      if(offer != null)
      {
        offer.Price = sku.price; 
        offer.PriceInLocalCurrency = sku.priceAmountMicros / MICROS_CONVERSION_FACTOR;
        offer.CurrencyCode = sku.priceCurrencyCode;
      }
    }
    
    var made_purchases = false;
    foreach (var purchase in purchases)
    {
      var offer = IAPManager.Instance.get_offer_by_offer_id(purchase.productId);
      if (offer != null)
      {
        // We already have the entitlement for this purchase, so we just need to unlock it
        if (offer.has_entitlements())
        {
          offer.unlock_entitlements();
          made_purchases = true;
        }
        // We need to validate and consume the purchase
        else
        {
          var sku_info = m_skus.Find(sku => sku.productId == offer.OfferID);
          if(sku_info != null)
          {
            // Add it to the pending transaction, it will be prossed
            // by the process_unconsumed_purchases method after initialization
            var transaction = new TransactionInfoGoogle();
            transaction.Status = TransactionResult.Ongoing;
            transaction.Offer = offer;
            transaction.AdditionalMetrics = null;
            transaction.SKUInfo = sku_info;
            m_unconsumed_pending_transactions.Add(transaction);
          }
          else
          {
            Dictionary<string, object> log = new Dictionary<string, object>() {
                {"Function", "query_inventory_succeeded_event"},
                {"Event", "NoMatchingGoogleSkuInfo"},
                {"Platform", "Google"},
                {"GooglePurchase", purchase.originalJson}
            };
            Metrics.track_event(new MetricEventData("Debug", "CoreTech", "IAP", new Dictionary<string, string>()
			{
          { "Value", log.to_json() }
        }));
          }
        }
      }
      else
      {
        Dictionary<string, object> log = new Dictionary<string, object>() {
            {"Function", "query_inventory_succeeded_event"},
            {"Event", "NoMatchingIAPOffer"},
            {"Platform", "Google"},
            {"GooglePurchase", purchase.originalJson}
        };

        Metrics.track_event(new MetricEventData("Debug", "CoreTech", "IAP", new Dictionary<string, string>()
			  {
          { "Value", log.to_json() }
        }));
      }
    }

    if (made_purchases)
    {
      IAPManager.Instance.SendMessage("set_made_purchase_ever_true_receiver");
    }

    // We have unconsumed transactions, make sure they are processed
    // before allowing any purchases
    if (m_unconsumed_pending_transactions.Count > 0)
    {
      Dictionary<string, object> log = new Dictionary<string, object>() {
      {"Function", "query_inventory_succeeded_event"},
      {"Event", "HasUnconsumedPurchases"},
      {"Platform", "Google"},
      {"Count", m_unconsumed_pending_transactions.Count}
      };

      Metrics.track_event(new MetricEventData("Debug", "CoreTech", "IAP", new Dictionary<string, string>()
      {
        { "Value", log.to_json() }
      }));

      invoke_initialized_event(can_make_purchases: false);
      process_unconsumed_purchases();
    }
    else
    {
      // Complete initialization, ready for purchases
      invoke_initialized_event(can_make_purchases: true);
    }

    m_has_query_inventory_succeeded = true;
  }  

  /// <summary>
  /// Validates an Android purchase
  /// </summary>
  /// <param name="purchase"></param>
  private void validate_purchase(GooglePurchase purchase)
  {
    // The json we send to the server is arbitrary, so we create it here
    var json = "{\""+BUNDLE_ID+"\":\"" + AppIDs.PackageBundleID + "\",\"" + PURCHASE_TOKEN + "\":\"" + purchase.purchaseToken + "\"}";

    // Convert the offers price from USD, a value that we must always guarantee is correct, to the 
    // google micros scale
    double multiplier;
    if(!double.TryParse(m_active_transaction.Offer.USDPrice, out multiplier))
    {
      multiplier = 0.0;
    }

    long value;
    try
    {
      value = System.Convert.ToInt64(multiplier) * System.Convert.ToInt64(MICROS_CONVERSION_FACTOR);
    }
    catch(System.Exception)
    {
      value = 0;
    }

    // Add info to be logged by analytics after validation completes
    add_receipt_metrics_to_active_transaction(purchase);

    json = CryptoUtilities.gc_rc4_encrypt(purchase.productId, json);
    validate_receipt(json, purchase.productId, m_active_transaction, IAPReceiptValidator.Platforms.Google);
  }

  #endregion
}
