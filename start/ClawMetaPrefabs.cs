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

		// PopupLoginReward: a reward icon per login slot, each with its completion mark.
		GameObject login = Resources.make_prefab("PopupLoginReward", Resources.find_component_type("PopupLoginReward"));
		for (int i = 0; i < 5; i++)
		{
			GameObject icon = Resources.make_prefab("WidgetRewardIcon" + i, Resources.find_component_type("WidgetRewardIcon"));
			icon.transform.SetParent(login.transform, false);
			Resources.make_prefab("WidgetComplete", Resources.find_component_type("WidgetComplete")).transform.SetParent(icon.transform, false);
		}
		Resources.add("PopupLoginReward", login);

		// PopupLevelUp: the tweens that flip and slam the level in.
		GameObject level_up = Resources.make_prefab("PopupLevelUp", Resources.find_component_type("PopupLevelUp"));
		foreach (string tween in new[] { "m_tween_flip", "m_tween_slam" }) Scenes.set(level_up.GetComponent("PopupLevelUp"), tween, part<TweenScale>(level_up, tween));
		Resources.add("PopupLevelUp", level_up);

		// WidgetDebug (a debug build's menu): its info label's background, the page buttons' sprites, a debug button, and
		// the menu list that calls its handler on a choice.
		GameObject debug = Resources.make_prefab("WidgetDebug", Resources.find_component_type("WidgetDebug"));
		MonoBehaviour widget = (MonoBehaviour)debug.GetComponent("WidgetDebug");
		part<UISprite>(((Component)field(widget, "m_label_info")).gameObject, "Background");
		foreach (string button in new[] { "m_button_up", "m_button_down" }) ((GameObject)field(widget, button)).AddComponent<UISprite>();
		part<UIButton>(debug, "ButtonDebug").onClick.Add(new EventDelegate(widget, "on_debug_click"));
		((UIPopupList)field(widget, "m_popup_list")).onChange.Add(new EventDelegate(widget, "on_menu_item_selected"));
		Resources.add("WidgetDebug", debug);

		// The lobby (as the play scenes build it): its free-coin widget's ready and no-connection displays play their Animation.
		GameObject lobby = Resources.Load<GameObject>("ScreenMachines");
		object collect = field(lobby.GetComponent("ScreenMachines"), "m_widget_collect");
		foreach (string display in new[] { "m_display_ready", "m_display_no_connection" })
			((GameObject)field(collect, display)).AddComponent<Animation>();

		// The toaster's mission toasts (as the play scenes build them): the tweens they play on progress.
		foreach (Component toast in Resources.Load<GameObject>("Toaster").GetComponentsInChildren(Resources.find_component_type("ToastMission"), true))
			foreach (string tween in new[] { "m_tween_progress", "m_tween_badge" })
				if (field(toast, tween) == null) Scenes.set(toast, tween, part<TweenScale>(toast.gameObject, tween));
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
