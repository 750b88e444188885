/*
 * Gives game code a single entry point for interstitial ads. Each static method passes its
 * arguments unchanged to the method of the same name on GCMoPubInterstitialAndroid, and this class
 * adds no checks or state of its own.
 */
using UnityEngine;

public class GCMoPubInterstitial
{
    public static void destroy()
    {
        GCMoPubInterstitialAndroid.destroy();
    }

    public static bool has_cached_interstitial(string placement_id)
    {
        return GCMoPubInterstitialAndroid.has_cached_interstitial(placement_id);
    }

    public static void init(string appId)
    {
        GCMoPubInterstitialAndroid.init(appId);
    }

    /// <summary>
    /// The cache flag is not interpreted here. It reaches the native request_interstitial call as
    /// given.
    /// </summary>
    public static void request_interstitial(string placement_id, bool cache)
    {
        GCMoPubInterstitialAndroid.request_interstitial(placement_id, cache);
    }

    public static void set_auto_cache_interstitials(bool cache)
    {
        GCMoPubInterstitialAndroid.set_auto_cache_interstitials(cache);
    }

    public static void set_callback_handler(string target)
    {
        GCMoPubInterstitialAndroid.set_callback_handler(target);
    }

    public static void stop()
    {
        GCMoPubInterstitialAndroid.stop();
    }

    public static void unpaused()
    {
        GCMoPubInterstitialAndroid.unpaused();
    }
}
