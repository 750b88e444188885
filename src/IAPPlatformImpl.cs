using System;
using System.Collections.Generic;

/// <summary>
/// Platform abstract for IAP, implemented in specific platform classes such as InAppPurchaseManagerWP8,
/// IAPPlatformOSX, or IAPPlatformIOS
/// </summary>
public abstract class IAPPlatformImpl<T> : IIAPPlatform where T : TransactionInfo, new()
{
  /// <summary>
  /// Was the platform successfully setup up?  If initialized is false after you check that
  /// ReadyForPurchases is true, then that means you may continue with your gameplay normally since you are
  /// not waiting on any initialization.
  /// </summary>
  public bool Initialized { get; protected set; }

  /// <summary>
  /// Retrieve the transaction that is currently being processed by the platform impl
  /// </summary>
  public ITransactionInfo OngoingTransaction
  {
    get
    {
      return m_active_transaction;
    }
  }

  /// <summary>
  /// Is the platform impl ready for new purchases?  There are a few conditions that need to be met.
  /// 1. The games offers data must have been loaded from the backend
  /// 2. There cannot be more than one active transaction.  If the user purchases an offer while one has already
  /// been processed, we will send a purchase failed event for the new one.
  /// This is necessary to prevent the client from relying on the previous on_purchase_complete/failed events from
  /// succeeding on the new transaction instead
  /// Note, this is different from Initialized, as initialized only states that the platform impl is 
  /// setup but does not guarantee that we are ready for purchases (because no offers were loaded, etc..)
  /// </summary>
  public bool ReadyForPurchases { get; protected set; }

  // This field represents the transaction that is 
  // current being processed for it to start
  protected T m_active_transaction;

  /// <summary>
  /// Event for platform impl finishing initialization
  /// </summary>
  public event Action on_initialized_event;

  /// <summary>
  /// Callback for when a pending purchase succeeds
  /// </summary>
  public event Action<IAPOffer> on_purchase_complete_event;

  /// <summary>
  /// Callback for when a pending purchase fails, where reason is the reason for the failure reported by the platform
  /// </summary>
  public event Action<string> on_purchase_failed_event;

  /// <summary>
  /// Callback for when an in app purchase initializes
  /// </summary>
  public event Action<string> on_purchase_initiated_event;

  /// <summary>
  /// Perform any initialization necessary to verify IAP is setup and validated
  /// </summary>
  public abstract void init();

  /// <summary>
  /// Execute the platform specific call to make an in app purchase.  For ease of use, the 
  /// method that should be called to make an in_app purchase is make_purchase in this class instead of
  /// this method.
  /// </summary>
  /// <param name="info">This contains the info about the in app purchase we are making </param>
  protected abstract void make_purchase_internal(T info);

  protected virtual void invoke_initialized_event(bool can_make_purchases)
  {
    Initialized = true;
    ReadyForPurchases = can_make_purchases;

    if (on_initialized_event != null)
    {
      on_initialized_event();
    }
  }

  protected virtual void invoke_purchase_complete_event(IAPOffer offer)
  {
    if (on_purchase_complete_event != null)
    {
      on_purchase_complete_event(offer);
    }

    if (m_active_transaction != null)
    {
      m_active_transaction.Status = TransactionResult.Successful;
      m_active_transaction = null;
    }
  }

  protected virtual void invoke_purchase_failed_event(TransactionInfo failed_info, string reason)
  {
    if (on_purchase_failed_event != null)
    {
      on_purchase_failed_event(reason);
    }

    if (m_active_transaction != null && m_active_transaction == failed_info)
    {
      m_active_transaction.Status = TransactionResult.Failed;
      m_active_transaction.Error =
        reason != string.Empty ? reason : "Unknown Error";
      m_active_transaction = null;
    }
  }

  protected virtual void invoke_purchase_initiated_event(string sku)
  {
    if (on_purchase_initiated_event != null)
    {
      on_purchase_initiated_event(sku);
    }
  }

  /// <summary>
  /// Hand the offer to purchase to the store
  /// </summary>
  /// <param name="offer">This IAPOffer that gives info about the purchase we're making.</param>
  /// <param name="extra_metrics">Metrics to send with the purchase events</param>
  /// <returns>The transaction that is processing this purchase</returns>
  public ITransactionInfo make_purchase(
      IAPOffer offer,
      Dictionary<string, string> extra_metrics)
  {
    var info = new T();
    info.Status = TransactionResult.Ongoing;
    info.Offer = offer;
    info.AdditionalMetrics = extra_metrics;

    // There are three conditions that can prevent us from making a purchase.  Both are very critical, other those
    // errors should be more than recoverable.  
    // 1. There is already an active transaction -  the probability of something like this happening is extremely low
    // because we lock the users UI the entire process of making a puchase, from the moment they request a purchase
    // through our UI down to completion/failure of the transaction, outside of things like very complicated edge cases, which
    // which were arguably not handled properly before, or hackers. If it does somehow occur, complete the new purchase with 
    // a failure to repair our state
    if (m_active_transaction != null)
    {
      invoke_purchase_failed_event(info, "A transaction was already active; only one transaction can be queued at a time");
      return info;
    }

    // 2. We are not ready because we are somehow trying to perform a 
    // purchase before initialization finishes
    if (!ReadyForPurchases)
    {
      invoke_purchase_failed_event(info, "A transaction was queued when purchases were unavailable");
      return info;
    }

    // 3. We are not initalized because the developer is attempting to perform a purchase before thsit object 
    // has been initialized.
    if (!Initialized)
    {
      invoke_purchase_failed_event(info, "A transaction was queued when the IAPPlatformImpl was not initialized");
      return info;
    }
      
    m_active_transaction = info;

    invoke_purchase_initiated_event(offer.OfferID);

    make_purchase_internal(info);

    return info;
  }

  /// <summary>
  /// Restores all transactions, used for iOS
  /// </summary>
  public virtual void restore_transactions() { }

  /// <summary>
  /// Asks the server whether the receipt is genuine; the answer goes to validation_action_completed
  /// </summary>
  /// <param name="receipt">Receipt given from the store</param>
  /// <param name="sku">Sku purchased</param>
  /// <param name="transaction_info">Transaction info</param>
  /// <param name="platform">Platform that the transaction occured on</param>
  protected void validate_receipt(
    string receipt,
    string sku,
    TransactionInfo transaction_info,
    IAPReceiptValidator.Platforms platform)
  {
    var validator = new IAPReceiptValidator(receipt, sku, transaction_info, platform);
    validator.m_call_finished = validation_action_completed;
    validator.validate();
  }

  /// <summary>
  /// Validation result returned via the IAPReceiptValidator
  /// </summary>
  /// <param name="obj">IAPReceiptValidator</param>
  protected void validation_action_completed(object obj)
  {
    var validator = obj as IAPReceiptValidator;

    Dictionary<string, string> additional_metrics = new Dictionary<string, string>()
        {
           { "Price", validator.TransactionInfo.Offer.PriceInLocalCurrency.ToString()},
           { "CurrencyCode", validator.TransactionInfo.Offer.CurrencyCode},
           { "USDPrice", validator.TransactionInfo.Offer.USDPrice},
           { "Valid", validator.Valid.ToString()},
           { "ReturnCode", validator.ServerCode.ToString()},
           { "Offer", validator.TransactionInfo.Offer.Name},
        };

    if (validator.TransactionInfo.AdditionalMetrics != null)
    {
      foreach (var metric in validator.TransactionInfo.AdditionalMetrics)
      {
        if (!additional_metrics.ContainsKey(metric.Key))
        {
          additional_metrics.Add(metric.Key, metric.Value);
        }
      }
    }

    Metrics.track_event(new MetricEventData("PurchaseCompleted",
                                    "Monetization",
                                    "IAP",
                                    additional_metrics
                                    ));

    if (validator.Valid)
    {
      AppsFlyer.track_purchase(validator.TransactionInfo.Offer.USDPrice);
    }
    else
    {
      var cheater_attribute = new Dictionary<string, object>
      {
        { "Cheater", validator.ServerCode.ToString() } 
      };
      ABTestManager.Instance.set_user_attributes(cheater_attribute);
    }
  }
}
