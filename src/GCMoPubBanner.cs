/*
 * Static front for banner ads: each method forwards its arguments unchanged to the same-named
 * method of GCMoPubBannerAndroid, which performs the Java call. This class holds no state and does
 * no platform check.
 */
using UnityEngine;

public class GCMoPubBanner
{
    public static void create_banner( int refresh_frequency, AdSystemBannerPosition position ) {
        // position is passed as the enum; the bridge casts it to int.
        GCMoPubBannerAndroid.create_banner(refresh_frequency, position);
    }
    public static void destroy_banner() {
        GCMoPubBannerAndroid.destroy_banner();
    }
    public static void hide_banner() {
        GCMoPubBannerAndroid.hide_banner();
    }
    public static void init( string appId ) {
        GCMoPubBannerAndroid.init( appId );
    }
    public static void refresh_banner() {
        GCMoPubBannerAndroid.refresh_banner();
    }
    public static void set_callback_handler( string target ) {
        GCMoPubBannerAndroid.set_callback_handler( target );
    }
    public static void show_banner() {
        GCMoPubBannerAndroid.show_banner();
    }
}
