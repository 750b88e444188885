// Stand-in for the AppsFlyer attribution SDK: purchases it is told of go to the log.
using UnityEngine;

public static class AppsFlyer
{
	public static void track_purchase(string usd_price)
	{
		Debug.Log("AppsFlyer: purchase tracked, USD " + usd_price);
	}
}
