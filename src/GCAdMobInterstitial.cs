/*
 * Forwards each interstitial call to the Java plugin object that the class's static instance
 * method returns, caching it in s_plugin on first use. Settings tables reach Java as JSON strings.
 */
using UnityEngine;
using System.Collections;

// AdMob interstitials through the Android AdMob plugin.
public class GCAdMobInterstitial
{
    private static AndroidJavaObject s_plugin;

    private static AndroidJavaObject plugin_instance()
    {
        if ( s_plugin == null )
        {
            using ( var plugin_class = new AndroidJavaClass( "com.dalratec.GCAdMobAndroid" ) )
            {
                s_plugin = plugin_class.CallStatic<AndroidJavaObject>( "instance" );
            }
        }

        return s_plugin;
    }

    public static void create_platform_interstitial( Hashtable value_table ) {
        plugin_instance().Call( "create_platform_interstitial", new object[] { value_table.to_json() } );
    }
    public static void destroy() {
        plugin_instance().Call( "destroy" );
    }
    public static void enable_test_mode() {
        plugin_instance().Call( "enable_test_mode" );
    }
    /// <summary>
    /// Java's init_interstitial is called here, while the banner wrapper calls init_banner on the
    /// same class.
    /// </summary>
    public static void init( string appId ) {
        plugin_instance().Call( "init_interstitial", new object[] { appId } );
    }
    /// <summary>
    /// The cache flag is passed to Java unchanged as a boolean.
    /// </summary>
    public static void request_interstitial( bool cache ) {
        plugin_instance().Call( "request_interstitial", new object[] { cache } );
    }
    public static void set_callback_handler( string target ) {
        plugin_instance().Call( "set_callback_object", new object[] { target } );
    }
    public static void stop() {
        plugin_instance().Call( "stop" );
    }
    /// <summary>
    /// Calls Java's unpaused_interstitial, whose name differs from this method's.
    /// </summary>
    public static void unpaused() {
        plugin_instance().Call( "unpaused_interstitial" );
    }
}
