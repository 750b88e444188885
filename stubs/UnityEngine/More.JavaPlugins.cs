// Stand-in for the studio's Android ad plugin behind the game's MoPub wrappers (com.dalratec.GCMoPubAndroid): once given
// its ad unit it has an ad ready; a shown interstitial is displayed and then closed, and a shown video plays to its end
// and rewards one. Each answer goes by name to the callback object on a later frame, as the plugin's UnitySendMessage.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class JavaPlugins
	{
		private const string AD_PLUGIN = "com.dalratec.GCMoPubAndroid";

		private static string s_callback_object;
		private static readonly HashSet<string> s_ready = new HashSet<string>();

		/// The plugin's answer to a call, or null when no plugin stand-in takes the class.
		public static object call(string class_name, string method, object[] args)
		{
			if (!class_name.StartsWith(AD_PLUGIN)) return null;
			switch (method)
			{
				case "set_callback_object": s_callback_object = (string)args[0]; break;
				case "init_interstitial": s_ready.Add("interstitial"); break;
				case "init_incentivized": s_ready.Add("incentivized"); break;
				case "has_cached_interstitial": return s_ready.Contains("interstitial");
				case "has_cached_incentivized": return s_ready.Contains("incentivized");
				case "request_interstitial":
					if (!(bool)args[1] && s_ready.Contains("interstitial"))
						send("on_interstitial_displayed", (string)args[0], () => send("on_interstitial_dismissed", (string)args[0], null));
					break;
				case "request_incentivized":
					if (!(bool)args[0] && s_ready.Contains("incentivized")) send("on_incentivized_reward_granted", "1", null);
					break;
			}
			return null;
		}

		private static void send(string message, string value, System.Action then)
		{
			SdkCallbacks.post(() =>
			{
				GameObject target = s_callback_object == null ? null : GameObject.Find(s_callback_object);
				if (target != null) target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
				if (then != null) then();
			});
		}
	}
}
