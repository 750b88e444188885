/*
 * Forwards each banner call to the Java plugin object that the class's static instance method
 * returns; the first call fetches it and caches it in s_plugin. This class and GCAdMobInterstitial
 * name the same Java class but keep separate cached references.
 */
using UnityEngine;
using System.Collections;

// AdMob banners through the Android AdMob plugin.
public class GCAdMobBanner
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

    /// <summary>
    /// The position enum is cast to int, so Java receives 0 for Top and 1 for Bottom;
    /// refresh_frequency goes through unchanged.
    /// </summary>
    public static void create_banner( int refresh_frequency, AdSystemBannerPosition position ) {
        plugin_instance().Call( "banner_enable", new object[] { refresh_frequency, ( int)position } );
    }
    public static void create_platform_banner( Hashtable value_table ) {
        plugin_instance().Call( "create_platform_banner", new object[] { value_table.to_json() } );
    }
    /// <summary>
    /// The C# names differ from the Java ones here: destroy_banner calls banner_disable and
    /// refresh_banner calls banner_next.
    /// </summary>
    public static void destroy_banner() {
        plugin_instance().Call( "banner_disable" );
    }
    public static void hide_banner() {
        plugin_instance().Call( "banner_hide" );
    }
    /// <summary>
    /// Java's init_banner is called, which is distinct from init_interstitial on the same plugin
    /// class.
    /// </summary>
    public static void init( string appId ) {
        plugin_instance().Call( "init_banner", new object[] { appId } );
    }
    public static void refresh_banner() {
        plugin_instance().Call( "banner_next" );
    }
    public static void set_callback_handler( string target ) {
        plugin_instance().Call( "set_callback_object", new object[] { target } );
    }
    public static void show_banner() {
        plugin_instance().Call( "banner_show" );
    }
    public static void use_smart_banners( bool use_smart_banners ) {
        plugin_instance().Call( "use_smart_banners", new object[] { use_smart_banners } );
    }
}
