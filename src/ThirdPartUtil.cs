/*
 * The zombie mode's analytics calls (event counters, ad-exchange purchase tracking, page events).
 * No analytics service is joined to this mode, so each event is written to the log.
 */
using UnityEngine;

public static class ThirdPartUtil
{
	public static void CountlyEvent(string key)
	{
		Debug.Log("Event " + key);
	}

	public static void CountlyEvent(string key, double sum)
	{
		Debug.Log("Event " + key + " sum=" + sum);
	}

	public static void CountlyEvent(string key, string segment, string value)
	{
		Debug.Log("Event " + key + " " + segment + "=" + value);
	}

	public static void AdxEvent(string price)
	{
		Debug.Log("Purchase event " + price);
	}

	public static void GoogleAnalyticsEvent(string category, string action, string label, int value)
	{
		Debug.Log("Event " + category + "/" + action + "/" + label + " " + value);
	}
}
