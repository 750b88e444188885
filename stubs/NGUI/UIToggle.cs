// Stand-in for NGUI's UIToggle (a checkbox or, with a group, a radio button).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>
	/// Private here; NGUI keeps its enabled toggles in the public static UIToggle.list.
	/// </summary>
	static List<UIToggle> s_list = new List<UIToggle>();

	// The toggle whose onChange is running.
	public static UIToggle current;

	public int group = 0;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool m_is_active = false;

	public bool value
	{
		get { return m_is_active; }
		set
		{
			if (m_is_active == value) return;
			if (value && group != 0)
			{
				foreach (UIToggle other in s_list.ToArray())
					if (other != this && other.group == group && other.m_is_active) other.value = false;
			}
			m_is_active = value;
			UIToggle previous = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = previous; }
		}
	}

	protected virtual void OnEnable() { s_list.Add(this); }
	protected virtual void OnDisable() { s_list.Remove(this); }

	protected virtual void OnClick()
	{
		if (!enabled) return;
		if (m_is_active && group != 0 && !optionCanBeNone) return;
		value = !m_is_active;
	}
}
