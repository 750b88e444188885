// Stand-in for Prime31's Google Play billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo).
// Nothing can be bought here: billing is supported, the store lists no products and holds no purchases, and every
// purchase ends, on a later frame, in purchaseFailedEvent. Only a test may give it a store that takes payment (Store).
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string orderId;
	public string packageName;
	public string productId;
	public long purchaseTime;
	public string purchaseToken;
	public string originalJson;
}

public class GoogleSkuInfo
{
	public string productId;
	public string price;
	public long priceAmountMicros;
	public string priceCurrencyCode;
}

public class GoogleIABManager : Prime31.AbstractManager
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void billing_supported() { if (billingSupportedEvent != null) billingSupportedEvent(); }

	internal static void query_inventory_succeeded() { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo>()); }

	internal static void purchase_succeeded(GooglePurchase purchase) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase); }

	internal static void consume_purchase_succeeded(GooglePurchase purchase) { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase); }

	internal static void purchase_failed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }

	internal static void consume_purchase_failed(string error) { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); }
}

public static class GoogleIAB
{
	private static readonly Dictionary<string, GooglePurchase> s_owned = new Dictionary<string, GooglePurchase>();

	/// The store that takes payment: none (every purchase cancelled); a test alone may set one, which answers a sku
	/// with the purchase it made, or null.
	public static Func<string, GooglePurchase> Store;

	public static void init(string public_key)
	{
		SdkCallbacks.post(GoogleIABManager.billing_supported);
	}

	public static void queryInventory(string[] skus)
	{
		SdkCallbacks.post(GoogleIABManager.query_inventory_succeeded);
	}

	public static void purchaseProduct(string sku)
	{
		GooglePurchase purchase = Store != null ? Store(sku) : null;
		if (purchase != null) { s_owned[sku] = purchase; SdkCallbacks.post(() => GoogleIABManager.purchase_succeeded(purchase)); return; }
		SdkCallbacks.post(() => GoogleIABManager.purchase_failed("Purchase of " + sku + " cancelled: no store here takes payment"));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase;
		if (s_owned.TryGetValue(sku, out purchase)) { s_owned.Remove(sku); SdkCallbacks.post(() => GoogleIABManager.consume_purchase_succeeded(purchase)); return; }
		SdkCallbacks.post(() => GoogleIABManager.consume_purchase_failed("No purchase of " + sku + " to consume"));
	}
}
