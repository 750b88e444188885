// Stand-in for NGUI's NGUITools (the helpers the game calls).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static float s_sound_volume = 1f;

	// Volume NGUI's UI sounds play at.
	public static float soundVolume { get { return s_sound_volume; } set { s_sound_volume = Mathf.Clamp01(value); } }

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>
	/// The compatibility flag is ignored here; in NGUI it makes activation switch on the children
	/// too when every one of them is inactive.
	/// </summary>
	public static void SetActive(GameObject go, bool state, bool compatibility_mode)
	{
		SetActive(go, state);
	}

	public static void SetActive(Component component, bool state)
	{
		if (component != null) SetActive(component.gameObject, state);
	}

	public static void SetActive(IEnumerable<Object> objects, bool state)
	{
		if (objects == null) return;
		foreach (Object o in objects)
		{
			if (o is GameObject) SetActive((GameObject)o, state);
			else if (o is Component) SetActive((Component)o, state);
		}
	}

	// Puts the object and all its children on the layer.
	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = go.GetComponent<T>();
		for (Transform t = go.transform.parent; t != null && comp == null; t = t.parent) comp = t.gameObject.GetComponent<T>();
		return comp;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		return trans == null ? null : FindInParents<T>(trans.gameObject);
	}
}
