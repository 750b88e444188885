// The prefabs of the claw game's meta popups that hold more parts than a Resources placeholder gives.
using System;
using UnityEngine;

public static class ClawMetaPrefabs
{
	public static void register()
	{
		// PopupSettings: a tween per toggle, played forward when the setting is off.
		GameObject settings = Resources.make_prefab("PopupSettings", Resources.find_component_type("PopupSettings"));
		Component popup = settings.GetComponent("PopupSettings");
		foreach (string toggle in new[] { "double_click", "notifications", "music", "sfx" })
			Scenes.set(popup, "m_tween_" + toggle, part<TweenAlpha>(settings, toggle));
		Resources.add("PopupSettings", settings);
	}

	// A child of the prefab carrying a T, made as the prefab is (an asset: no messages until instantiated).
	static T part<T>(GameObject prefab, string name) where T : Component
	{
		GameObject go = Resources.make_prefab(name, null);
		go.transform.SetParent(prefab.transform, false);
		return go.AddComponent<T>();
	}
}
