/*
 * Bridges to a different Java plugin class than the other ad wrappers. Its singleton is fetched
 * lazily and cached in s_plugin. Each method calls one Java method on that object, except
 * request_interstitial, which picks between two methods based on a bool.
 */
using UnityEngine;
using System.Collections;

public class GCUpsightInterstitialAndroid
{
    private static AndroidJavaObject s_plugin = null;

    public static void create_platform_interstitial(Hashtable value_table)
    {
        // The Hashtable is converted to a JSON string first, so the Java side receives plain text
        // rather than a C# collection.
        plugin_instance().Call("create_platform_interstitial", MiniJsonExtensions.to_json(value_table));
    }

    public static void destroy()
    {
        plugin_instance().Call("destroy");
    }

    public static bool has_cached_interstitial(string placement)
    {
        return plugin_instance().Call<bool>("has_cached_interstitial", placement);
    }

    public static void init(string secret, string token)
    {
        plugin_instance().Call("init", secret, token);
    }

    /// <summary>
    /// The class handle is disposed right after the "instance" call returns. The object it yields
    /// is kept in s_plugin, so only the first call does the lookup.
    /// </summary>
    private static AndroidJavaObject plugin_instance()
    {
        if(s_plugin == null)
        {
            using (AndroidJavaClass cls_NativePlugin = new AndroidJavaClass("com.dalratec.GCUpsightAndroid"))
            {
                s_plugin = cls_NativePlugin.CallStatic<AndroidJavaObject>("instance");
            }
        }

        return s_plugin;
    }

    /// <summary>
    /// true calls cache_interstitial and false calls show_interstitial. For example,
    /// GCUpsightInterstitial.show_interstitial passes false and reaches the show method.
    /// </summary>
    public static void request_interstitial(string placement, bool cache)
    {
        if(cache)
        {
            plugin_instance().Call("cache_interstitial", placement);
        }
        else
        {
            plugin_instance().Call("show_interstitial", placement);
        }
    }

    public static void set_callback_handler(string target)
    {
        plugin_instance().Call("set_callback_object", target);
    }

    public static void stop()
    {
        plugin_instance().Call("stop");
    }

    public static void unpaused()
    {
        plugin_instance().Call("unpaused_interstitial");
    }
}
