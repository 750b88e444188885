/*
 * Renames its object on load, also in the editor, and passes incoming text on.
 */
using UnityEngine;

[AddComponentMenu("BannerAd/AndroidMessageReceiver")]
[ExecuteInEditMode]
public class AndroidMessageReceiver: MonoBehaviour {
	
	void Awake()
	{
		gameObject.name = "AndroidMessageReceiver";
	}

    /// <summary>
    /// msg is used as the method name.
    /// </summary>
    private void AndroidMsgReceiver(string msg)
    {
        // 将信息转发到自己感兴趣的接收者
        SendMessage(msg);
    }
}
