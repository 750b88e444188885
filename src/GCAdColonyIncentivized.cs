/*
 * Forwards each static call to one Java plugin object, which is fetched lazily from the plugin
 * class's static instance method and then cached in s_plugin. Hashtable settings cross to Java as
 * a single JSON string.
 */
using UnityEngine;
using System.Collections;

// AdColony rewarded videos through the Android AdColony plugin.
public class GCAdColonyIncentivized
{
    private static AndroidJavaObject s_plugin;

    private static AndroidJavaObject plugin_instance()
    {
        if ( s_plugin == null )
        {
            // The class handle is disposed as soon as the call returns; only the instance object
            // it handed back is kept.
            using ( var plugin_class = new AndroidJavaClass( "com.dalratec.GCAdColonyAndroid" ) )
            {
                s_plugin = plugin_class.CallStatic<AndroidJavaObject>( "instance" );
            }
        }

        return s_plugin;
    }

    public static void create_platform_incentivized( Hashtable value_table ) {
        plugin_instance().Call( "create_platform_incentivized", new object[] { value_table.to_json() } );
    }
    public static void enable_logging() {
        plugin_instance().Call( "enable_logging" );
    }
    /// <summary>
    /// app_id and zone_id are passed on unchanged, in that order.
    /// </summary>
    public static void init( string app_id, string zone_id ) {
        plugin_instance().Call( "init", new object[] { app_id, zone_id } );
    }
    public static void set_callback_handler( string target ) {
        plugin_instance().Call( "set_callback_object", new object[] { target } );
    }
    public static void show_incentivized( Hashtable value_table ) {
        plugin_instance().Call( "show_incentivized", new object[] { value_table.to_json() } );
    }
}
