// Stand-in for NGUI's UIProgressBar and UISlider (a value from 0 to 1).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	// The bar whose onChange is running.
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

public class UISlider : UIProgressBar
{
}
