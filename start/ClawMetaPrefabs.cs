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

		// The lobby's free-coin widget: its ready and no-connection displays play their Animation.
		GameObject lobby = Resources.Load<GameObject>("ScreenMachines");
		object collect = field(lobby.GetComponent("ScreenMachines"), "m_widget_collect");
		foreach (string display in new[] { "m_display_ready", "m_display_no_connection" })
			((GameObject)field(collect, display)).AddComponent<Animation>();
	}

	static object field(object o, string name)
	{
		return SceneData.field(o.GetType(), name).GetValue(o);
	}

	// A child of the prefab carrying a T, made as the prefab is (an asset: no messages until instantiated).
	static T part<T>(GameObject prefab, string name) where T : Component
	{
		GameObject go = Resources.make_prefab(name, null);
		go.transform.SetParent(prefab.transform, false);
		return go.AddComponent<T>();
	}
}
