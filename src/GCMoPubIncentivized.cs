/*
 * Static front for rewarded ads: each method forwards to the same-named method of
 * GCMoPubIncentivizedAndroid, and has_cached_incentivized returns that bridge's answer unchanged.
 */
using UnityEngine;

public class GCMoPubIncentivized
{
    public static void destroy() {
        GCMoPubIncentivizedAndroid.destroy();
    }
    public static bool has_cached_incentivized() {
        // The answer is fetched on each call; nothing is cached in C#.
        return GCMoPubIncentivizedAndroid.has_cached_incentivized();
    }
    public static void init( string appId ) {
        GCMoPubIncentivizedAndroid.init( appId );
    }
    public static void request_incentivized(bool cache) {
        GCMoPubIncentivizedAndroid.request_incentivized(cache);
    }
    public static void set_callback_handler( string target ) {
        GCMoPubIncentivizedAndroid.set_callback_handler( target );
    }
    public static void stop() {
        GCMoPubIncentivizedAndroid.stop();
    }
    public static void unpaused() {
        GCMoPubIncentivizedAndroid.unpaused();
    }
}
