/*
 * Answers two yes/no questions by calling static methods on a native Java class. That class is
 * looked up on first use and then kept in one static field shared by every instance.
 */
using UnityEngine;

public class GooglePlayServices
{
    private const string CLASS_NAME = "com.dalratec.GooglePlayServicesActivityListener";

    private const string HAS_DECLINED_INSTALL_METHOD_NAME = "has_user_declined_install";
    private const string IS_AVAILABLE_METHOD_NAME = "is_google_play_available";

    private static AndroidJavaClass s_plugin_class;

    private static AndroidJavaClass ClassInstance
    {
        get
        {
            // Created on first read, so the Java class is only resolved once a query actually
            // runs.
            if (s_plugin_class == null)
            {
                s_plugin_class = new AndroidJavaClass(CLASS_NAME);
            }

            return s_plugin_class;
        }
    }

    /// <summary>
    /// Every read makes a fresh native call, and results are never cached.
    /// </summary>
    public bool HasUserDeclinedInstall
    {
        get { return ClassInstance.CallStatic<bool>(HAS_DECLINED_INSTALL_METHOD_NAME); }
    }

    public bool IsInstalled
    {
        get { return ClassInstance.CallStatic<bool>(IS_AVAILABLE_METHOD_NAME); }
    }
}
