/*
 * Forwards interstitial and incentivized ad calls from Unity C# code to a native Android plugin
 * through JNI. Each of the two classes fetches the plugin object on first use by calling the
 * static "instance" method of the same Java class, then keeps that object in its own static field.
 * Each public method invokes one Java method with its arguments unchanged. Only the has_cached
 * queries return a value, a bool marshalled back from Java. AndroidJavaClass can only resolve the
 * class on an Android player.
 */
using UnityEngine;

public class GCMoPubInterstitialAndroid
{
    /// <summary>
    /// Starts null and is filled by plugin_instance on the first call. It is kept for the life of
    /// the process.
    /// </summary>
    private static AndroidJavaObject s_plugin = null;

    public static void destroy()
    {
        plugin_instance().Call("destroy");
    }

    /// <summary>
    /// The placement id is passed through unchecked, and the answer comes straight from the Java
    /// method.
    /// </summary>
    public static bool has_cached_interstitial(string placement_id)
    {
        return plugin_instance().Call<bool>("has_cached_interstitial", placement_id);
    }

    public static void init(string appId)
    {
        plugin_instance().Call("init_interstitial", appId);
    }

    /// <summary>
    /// The using block disposes the AndroidJavaClass as soon as the static "instance" call returns.
    /// The returned object stays in s_plugin, so later calls skip the lookup.
    /// </summary>
    private static AndroidJavaObject plugin_instance()
    {
        if(s_plugin == null)
        {
            using (AndroidJavaClass cls_NativePlugin = new AndroidJavaClass("com.dalratec.GCMoPubAndroid"))
            {
                s_plugin = cls_NativePlugin.CallStatic<AndroidJavaObject>("instance");
            }
        }

        return s_plugin;
    }

    public static void request_interstitial(string placement_id, bool cache)
    {
        // The cache flag goes to Java unchanged, so its meaning is decided by the plugin.
        plugin_instance().Call("request_interstitial", placement_id, cache);
    }

    public static void set_auto_cache_interstitials(bool cache)
    {
        plugin_instance().Call("set_auto_cache_interstitials", cache);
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
        // The resume method name is specific to the ad type, unlike destroy and stop, which both
        // classes share.
        plugin_instance().Call("unpaused_interstitial");
    }
}

public class GCMoPubIncentivizedAndroid
{
    /// <summary>
    /// This field is separate from the interstitial class's field. Each class therefore does its
    /// own lookup, even though both resolve the same Java class.
    /// </summary>
    private static AndroidJavaObject s_plugin = null;

    public static void destroy()
    {
        plugin_instance().Call("destroy");
    }

    /// <summary>
    /// Unlike the interstitial query, this one takes no placement.
    /// </summary>
    public static bool has_cached_incentivized()
    {
        return plugin_instance().Call<bool>("has_cached_incentivized");
    }

    public static void init(string appId)
    {
        plugin_instance().Call("init_incentivized", appId);
    }

    private static AndroidJavaObject plugin_instance()
    {
        if(s_plugin == null)
        {
            using (AndroidJavaClass cls_NativePlugin = new AndroidJavaClass("com.dalratec.GCMoPubAndroid"))
            {
                s_plugin = cls_NativePlugin.CallStatic<AndroidJavaObject>("instance");
            }
        }

        return s_plugin;
    }

    public static void request_incentivized(bool cache)
    {
        plugin_instance().Call("request_incentivized", cache);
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
        plugin_instance().Call("unpaused_incentivized");
    }
}
