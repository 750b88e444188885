// The claw game's prefabs that hold more parts than a Resources placeholder gives: a scroll screen's scroll view carries
// its UIPanel, and a grid child (UIGrid, UICenterOnChild) holding the screen's widgets, as its class fetches them.
using System;
using System.Reflection;
using UnityEngine;

public static class ClawPrefabs
{
	public static void register()
	{
		scroll_screen("ScreenClaws", "WidgetClaw", 5);
		scroll_screen("ScreenPrizeLines", "WidgetPrizeLineLarge", 3);
		// A reward icon shows an unlocked machine's sprite on its machine display.
		GameObject reward = Resources.make_prefab("WidgetRewardIcon", Resources.find_component_type("WidgetRewardIcon"));
		GameObject machine = (GameObject)field(reward, "WidgetRewardIcon", "m_display_machine");
		Placeholders.fill(machine.AddComponent(Resources.find_component_type("WidgetIcon2D")), 1);
		Resources.add("WidgetRewardIcon", reward);
	}

	static object field(GameObject go, string type, string name)
	{
		Type t = Resources.find_component_type(type);
		return t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(go.GetComponent(t));
	}

	static void scroll_screen(string screen, string widget, int count)
	{
		GameObject prefab = Resources.make_prefab(screen, Resources.find_component_type(screen));
		Component component = prefab.GetComponent(Resources.find_component_type(screen));
		FieldInfo field = typeof(ScreenScrollView).GetField("m_scroll_view", BindingFlags.Instance | BindingFlags.NonPublic);
		UIScrollView view = (UIScrollView)field.GetValue(component);
		view.gameObject.AddComponent<UIPanel>();
		GameObject grid = new GameObject("Grid");
		grid.transform.SetParent(view.transform, false);
		grid.AddComponent<UIGrid>().cellWidth = 400;
		grid.AddComponent<UICenterOnChild>();
		for (int i = 0; i < count; i++)
		{
			GameObject w = Resources.make_prefab(widget + i, Resources.find_component_type(widget));
			w.transform.SetParent(grid.transform, false);
			tweens(w.GetComponent(Resources.find_component_type(widget)));
			w.transform.localPosition = new Vector3(400 * i, 0, 0);
		}
		Resources.add(screen, prefab);
	}

	// A tween the class plays (UITweener is abstract, so the placeholder leaves it null): a TweenScale on a child.
	static void tweens(Component c)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.FieldType == typeof(UITweener) && f.GetValue(c) == null)
				{
					GameObject go = new GameObject(f.Name);
					go.transform.SetParent(c.transform, false);
					f.SetValue(c, go.AddComponent<TweenScale>());
				}
	}
}
