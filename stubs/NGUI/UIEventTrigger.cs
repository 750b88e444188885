// Stand-in for NGUI's UIEventTrigger (runs its lists on the taps UICamera sends).
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	// The trigger whose list is running.
	public static UIEventTrigger current;

	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDoubleClick = new List<EventDelegate>();

	protected virtual void OnPress(bool pressed)
	{
		run(pressed ? onPress : onRelease);
	}

	protected virtual void OnClick()
	{
		run(onClick);
	}

	protected virtual void OnDoubleClick()
	{
		run(onDoubleClick);
	}

	void run(List<EventDelegate> list)
	{
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}
}
