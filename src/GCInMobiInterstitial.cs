/*
 * Static front for interstitial ads: each method forwards unchanged to the same-named method of
 * GCInMobiInterstitialAndroid, and has_cached_interstitial returns that bridge's answer as it
 * comes. No state or platform check lives here.
 */
using UnityEngine;
using System.Collections;

public class GCInMobiInterstitial
{
    public static void create_platform_interstitial(Hashtable value_table) {
        GCInMobiInterstitialAndroid.create_platform_interstitial(value_table);
    }

    public static void destroy() {
        GCInMobiInterstitialAndroid.destroy();
    }

    public static void enable_sdk_logging() {
        GCInMobiInterstitialAndroid.enable_sdk_logging();
    }
    public static void enable_test_mode() {
        GCInMobiInterstitialAndroid.enable_test_mode();
    }
    public static bool has_cached_interstitial() {
        // The result comes straight from the Java side on each call; nothing is cached in C#.
        return GCInMobiInterstitialAndroid.has_cached_interstitial();
    }
    public static void init( string appId ) {
        GCInMobiInterstitialAndroid.init( appId );
    }
    public static void request_interstitial(bool cache) {
        // The cache flag is handed through to the native request without change.
        GCInMobiInterstitialAndroid.request_interstitial(cache);
    }
    public static void set_callback_handler( string target ) {
        GCInMobiInterstitialAndroid.set_callback_handler( target );
    }
    public static void stop() {
        GCInMobiInterstitialAndroid.stop();
    }
    public static void unpaused() {
        // Forwards to the bridge, which calls the Java method unpaused_interstitial.
        GCInMobiInterstitialAndroid.unpaused();
    }
}
