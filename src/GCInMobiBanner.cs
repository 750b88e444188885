/*
 * Static front for banner ads: each method passes its arguments unchanged to the same-named method
 * of GCInMobiBannerAndroid, which makes the Java call. Nothing here checks the platform, so every
 * call reaches the Android bridge whatever the player is running on.
 */
using UnityEngine;
using System.Collections;

public class GCInMobiBanner
{
    /// <summary>
    /// The enum is passed through as is; the bridge turns it into its integer value before crossing
    /// to Java.
    /// </summary>
    public static void create_banner( int refresh_frequency, AdSystemBannerPosition position ) {
        GCInMobiBannerAndroid.create_banner(refresh_frequency, position);
    }

    /// <summary>
    /// The table is passed whole; the bridge serializes it to JSON.
    /// </summary>
    public static void create_platform_banner(Hashtable value_table) {
        GCInMobiBannerAndroid.create_platform_banner(value_table);
    }

    public static void destroy_banner() {
        GCInMobiBannerAndroid.destroy_banner();
    }

    public static void enable_sdk_logging() {
        GCInMobiBannerAndroid.enable_sdk_logging();
    }
    public static void enable_test_mode() {
        GCInMobiBannerAndroid.enable_test_mode();
    }
    public static void hide_banner() {
        GCInMobiBannerAndroid.hide_banner();
    }
    public static void init( string appId ) {
        // Only the id string is forwarded; this class keeps no state of its own.
        GCInMobiBannerAndroid.init( appId );
    }
    public static void refresh_banner() {
        GCInMobiBannerAndroid.refresh_banner();
    }
    public static void set_callback_handler( string target ) {
        GCInMobiBannerAndroid.set_callback_handler( target );
    }
    public static void show_banner() {
        GCInMobiBannerAndroid.show_banner();
    }
}
