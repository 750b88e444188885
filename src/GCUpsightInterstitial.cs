/*
 * Exposes caching and showing interstitials as separate methods. Both map onto one
 * request_interstitial call on GCUpsightInterstitialAndroid, told apart by a bool. Every other
 * method forwards its arguments unchanged.
 */
using UnityEngine;
using System.Collections;

public class GCUpsightInterstitial
{
    public static void cache_interstitial(string placement)
    {
        // Passing true selects the native cache path inside the wrapper.
        GCUpsightInterstitialAndroid.request_interstitial(placement, true);
    }

    public static void create_platform_interstitial(Hashtable value_table)
    {
        // The table is serialised to JSON by the wrapper, not here.
        GCUpsightInterstitialAndroid.create_platform_interstitial(value_table);
    }

    public static void destroy()
    {
        GCUpsightInterstitialAndroid.destroy();
    }

    public static bool has_cached_interstitial(string placement)
    {
        return GCUpsightInterstitialAndroid.has_cached_interstitial(placement);
    }

    public static void init(string secret, string token)
    {
        GCUpsightInterstitialAndroid.init(secret, token);
    }

    public static void set_callback_handler(string target)
    {
        GCUpsightInterstitialAndroid.set_callback_handler(target);
    }

    public static void show_interstitial(string placement)
    {
        // Passing false makes the wrapper call the native show method instead of the cache method.
        GCUpsightInterstitialAndroid.request_interstitial(placement, false);
    }

    public static void stop()
    {
        GCUpsightInterstitialAndroid.stop();
    }

    public static void unpaused()
    {
        GCUpsightInterstitialAndroid.unpaused();
    }
}
