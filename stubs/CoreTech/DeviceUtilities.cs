// Stand-in for the studio framework's DeviceUtilities: the vendor id and the advertiser id of the device.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DeviceUtilities
{
	private const string ADVERTISER_ID_KEY = "CoreTech.DeviceUtilities.AdvertiserID";

	private static readonly List<Action<string>> s_advertiser_id_listeners = new List<Action<string>>();

	/// Each listener is answered once, on the next frame, with the advertiser id (made on first use and kept).
	public static event Action<string> OnAdvertiserIDObtained
	{
		add
		{
			s_advertiser_id_listeners.Add(value);
			SdkCallbacks.post(() =>
			{
				if (s_advertiser_id_listeners.Remove(value)) value(get_advertiser_id());
			});
		}
		remove { s_advertiser_id_listeners.Remove(value); }
	}

	public static string get_vendor_id()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	private static string get_advertiser_id()
	{
		string id = PlayerPrefs.GetString(ADVERTISER_ID_KEY, string.Empty);
		if (string.IsNullOrEmpty(id))
		{
			id = Guid.NewGuid().ToString();
			PlayerPrefs.SetString(ADVERTISER_ID_KEY, id);
		}
		return id;
	}
}
