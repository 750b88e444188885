/*
 * Tells a Java helper that loading has finished. Both the lookup and the call happen only on
 * Android, so on other platforms _plugin stays null and is never used.
 */
using UnityEngine;

public class GCLoadTestHandlerAndroid : MonoBehaviour
{
	static AndroidJavaObject _plugin;

	/// <summary>
	/// Runs once, before the class is first used, so finished_loading finds the plugin already
	/// fetched.
	/// </summary>
	static GCLoadTestHandlerAndroid()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			using(var pluginClass = new AndroidJavaClass("com.dalratec.GCLoadTestHandler"))
			{
				_plugin = pluginClass.CallStatic<AndroidJavaObject>("instance");
			}
		}
	}

	public static void finished_loading()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			_plugin.Call("finished_loading");
		}
	}

}
