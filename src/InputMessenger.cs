using System.Collections.Generic;
using UnityEngine;

//! A mono-behaviour that delegates touch input events for a specific object to given listeners
//! Commonly used in association with NGUI buttons, although any tagged object can use the listener callback
//! @see InputHandler

public class InputMessenger : MonoBehaviour
{
	[UnityEngine.HideInInspector]
	[UnityEngine.SerializeField]
	public SoundType m_click_sound = SoundType.None;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	
	private void Awake()
	{
        InputHandler.on_input_event += on_input_listener;
	}
	
	private void on_input_listener(InputEventData data)
	{
		// Check what type of event this is
		if (data.Phase == UnityEngine.TouchPhase.Began)
		{
			// Check that the target the touch was on is this particular object
			if (data.TouchedObject == this.gameObject)
			{
				EventDelegate.Execute(onClick);
				MonoBehaviourSingleton<SoundManager>.Instance.play_sound(m_click_sound);
			}
		}
	}
	
	private void OnDestroy()
	{
        InputHandler.on_input_event -= on_input_listener;
	}
}
