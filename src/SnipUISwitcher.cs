/*
 * A two-position toggle. rate runs from 0 to 1 and moves block sideways while shading switcherBg.
 * Setting mode snaps rate at once. A press release flips the mode, animates rate over 0.2 seconds
 * and sends eventFuncName with the new bool to eventListener.
 */
using UnityEngine;

public class SnipUISwitcher : MonoBehaviour
{
	public enum MODE
	{
		STATIC = 0, UP = 1, DOWN = 2,
	}
	public float distance = 30.948f;
	public float rate;
	public Transform block;
	public UISwitcherBg switcherBg;
	public GameObject eventListener;
	public string eventFuncName;

	private MODE _mode;
	private float lastCheckTime;
	/// <summary>
	/// 0 idle, 1 animating down, 2 animating up.
	/// </summary>
	private int rateAnimationMode = 0;

	public MODE mode {
		get {
			return _mode;
		}

		set {
			_mode = value;
			
			if (_mode == MODE.UP)
			{
				rate = 1;
			}
			else if (_mode == MODE.DOWN)
			{
				rate = 0;
			}
		}
	}

	private void LateUpdate ()
	{
		if (rateAnimationMode == 2)//向上平滑
		{
			// Real time keeps the animation moving while Time.timeScale is 0 during pause. At 5
			// per second a full move takes 0.2 s.
			rate += (Time.realtimeSinceStartup - lastCheckTime) * 5;
			lastCheckTime = Time.realtimeSinceStartup;
			if( rate >= 1)
			{
				rate = 1;
				rateAnimationMode = 0;
			}
		}
		else if (rateAnimationMode == 1)//向下平滑
		{
			rate -= (Time.realtimeSinceStartup - lastCheckTime) * 5;
			lastCheckTime = Time.realtimeSinceStartup;
			if( rate <= 0)
			{
				rate = 0;
				rateAnimationMode = 0;
			}
		}
		
		switcherBg.rate = 1-rate;
		// Block x is distance*(rate-0.5): rate 0 gives -15.474 and rate 1 gives +15.474.
		block.localPosition = new Vector3(distance*(rate-0.5F),block.localPosition.y,block.localPosition.z);
	}

	private void OnPress (bool isPressed)
	{
		if (!isPressed)
		{
			// A release below the midpoint goes UP and sends true; otherwise it goes DOWN and
			// sends false. _mode is set directly so rate is not snapped and the animation plays.
			if (rate<0.5F)
			{
				lastCheckTime = Time.realtimeSinceStartup;
				rateAnimationMode = 2;
				_mode = MODE.UP;
				
				if (eventListener!=null)
				{
					eventListener.SendMessage(eventFuncName, true);
				}
			}
			else
			{
				lastCheckTime = Time.realtimeSinceStartup;
				rateAnimationMode = 1;
				_mode = MODE.DOWN;			
				
				if (eventListener!=null)
				{
					eventListener.SendMessage(eventFuncName, false);
				}
			}
		}
	}
	
	private void Start ()
	{}

	private void Update ()
	{}
}
