// Stand-in for NGUI's UICamera (sends taps and drags to the object under the finger, as NGUI's messages).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public delegate void OnScreenResize();

	// Every enabled UI camera; the first is the main one.
	public static List<UICamera> list = new List<UICamera>();

	// Called when the screen's size changes.
	public static OnScreenResize onScreenResize;

	// The object under the finger or mouse.
	public static GameObject hoveredObject;

	static int s_width = -1;
	static int s_height = -1;

	public static Camera mainCamera
	{
		get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
	}

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Update()
	{
		if (list.Count == 0 || list[0] != this) return;
		if (s_width == Screen.width && s_height == Screen.height) return;
		bool changed = s_width != -1;
		s_width = Screen.width;
		s_height = Screen.height;
		if (changed && onScreenResize != null) onScreenResize();
	}

	// Sends an NGUI message to the object if it is active.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// A second tap on the same object within this time is a double click.
	const float DOUBLE_CLICK_SECONDS = 0.3f;
	static GameObject s_last_tap;
	static float s_last_tap_time;

	// A tap on the object: OnPress(true), OnPress(false), then OnClick, as a touch that lifts where it began; OnDoubleClick
	// too when it quickly follows a tap on the same object.
	public static void Tap(GameObject go)
	{
		hoveredObject = go;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
		bool second = go == s_last_tap && Time.realtimeSinceStartup - s_last_tap_time < DOUBLE_CLICK_SECONDS;
		s_last_tap = second ? null : go;
		s_last_tap_time = Time.realtimeSinceStartup;
		if (second) Notify(go, "OnDoubleClick", null);
	}

	// A drag on the object by the screen delta: OnPress(true), OnDragStart, OnDrag, OnDragEnd, OnPress(false).
	public static void Drag(GameObject go, Vector2 delta)
	{
		hoveredObject = go;
		Notify(go, "OnPress", true);
		Notify(go, "OnDragStart", null);
		Notify(go, "OnDrag", delta);
		Notify(go, "OnDragEnd", null);
		Notify(go, "OnPress", false);
	}
}
