// Stand-in for NGUI's UIButton, as the project uses it (with its IsAvailable state and unavailable-click event).
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The button whose onClick is running.
	public static UIButton current;

	// A click on a button that is enabled but not available; UIButton.current names it.
	public static event System.Action on_unavailable_button_click;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] bool m_is_available = true;

	// An unavailable button still takes taps, but reports them instead of running onClick.
	public bool IsAvailable { get { return m_is_available; } set { m_is_available = value; } }

	// A disabled button takes no taps at all (its collider is off).
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			if (m_is_available) EventDelegate.Execute(onClick);
			else if (on_unavailable_button_click != null) on_unavailable_button_click();
		}
		finally { current = null; }
	}
}
