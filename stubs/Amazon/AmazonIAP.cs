// Stand-in for Prime31's Amazon in-app purchasing plugin (AmazonIAP, AmazonIAPManager, AmazonReceipt, AmazonItem).
// Nothing can be bought here: the SDK comes up when its manager starts, the store lists none of the products and holds
// no receipts, and every purchase ends, on a later frame, in purchaseFailedEvent.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AmazonReceipt
{
	public string sku;
	public string type;
	public string token;
}

public class AmazonItem
{
	public string sku;
	public string price;
}

public class AmazonIAPManager : Prime31.AbstractManager
{
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action<string> onGetUserIdResponseEvent;

	private void Awake()
	{
		SdkCallbacks.post(() => { if (onSdkAvailableEvent != null) onSdkAvailableEvent(false); });
	}

	internal static void item_data_request_finished(List<string> unavailable_skus)
	{
		if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(unavailable_skus, new List<AmazonItem>());
	}

	internal static void purchase_failed(string reason) { if (purchaseFailedEvent != null) purchaseFailedEvent(reason); }

	internal static void get_user_id_response(string user_id) { if (onGetUserIdResponseEvent != null) onGetUserIdResponseEvent(user_id); }
}

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] skus)
	{
		List<string> unavailable = new List<string>(skus);
		SdkCallbacks.post(() => AmazonIAPManager.item_data_request_finished(unavailable));
	}

	public static void initiateGetUserIdRequest()
	{
		string user_id = SystemInfo.deviceUniqueIdentifier;
		SdkCallbacks.post(() => AmazonIAPManager.get_user_id_response(user_id));
	}

	public static void initiatePurchaseRequest(string sku)
	{
		SdkCallbacks.post(() => AmazonIAPManager.purchase_failed("Purchase of " + sku + " cancelled: no store here takes payment"));
	}
}
