/*
 * Turns input into InputEventData each frame. On Android or in the editor, Update raises back and
 * menu events and saves a screenshot on F6. In the editor the left mouse button is turned into
 * touch-like phases; elsewhere the first touch is read. One m_input_event_data is reused across
 * frames, given the object under the pointer on the TouchInput layer, and passed to on_input_event
 * subscribers.
 */
using UnityEngine;

//! General monobehaviour to handle touch input events, and dispatch various events for all inputs and some specific buttons
//! @see InputMessenger

public class InputHandler : MonoBehaviour
{
	/// <summary>
	/// Mouse movement in pixels under which a held button counts as Stationary rather than Moved.
	/// </summary>
	const float DEAD_ZONE = 1.0f;
	
    // Conditional events

    public static event System.Action on_android_back_button_event;
    public static event System.Action on_android_menu_button_event;
    public static event System.Action on_enter_button_event;
    public static event System.Action<InputEventData> on_input_event;
    
    private InputEventData m_input_event_data = default(InputEventData);
    
    private UnityEngine.Vector2 m_last_input_position = MathHelper.VECTOR2_ZERO;

	private bool m_is_touching = false;
	
	private int m_layer_mask = 0;

	private bool m_touch_released = false;
	
	// Functions

	private void Awake()
	{
		// The mask has only the TouchInput layer bit set, so the lookup ignores every other layer.
		m_layer_mask = 1 << LayerDefinitions.TouchInput;
	}
	
	private void process_mouse()
	{
		// Desktop same as touch, but with mouse
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			// On press, the start, current and stationary positions are all set to the press
			// point.
			m_is_touching = true;
			
			// Mouse button just went down, this is the new start position
			UnityEngine.Vector3 mousePosition = UnityEngine.Input.mousePosition;
			
			m_last_input_position = mousePosition;
			
			m_input_event_data.CurrentTouchPosition = mousePosition;
			m_input_event_data.TouchStartPosition = mousePosition;
			m_input_event_data.StationaryPosition = mousePosition;
			m_input_event_data.Phase = UnityEngine.TouchPhase.Began;
			m_input_event_data.TouchID = 0;
		}
		else if (UnityEngine.Input.GetMouseButton(0)) 
		{
			// Mouse button is down, check if this is his position or not (used to dispatch begin/stay events)
			if (UnityEngine.Vector2.Distance(m_last_input_position, UnityEngine.Input.mousePosition) < DEAD_ZONE)
			{
				m_input_event_data.Phase = UnityEngine.TouchPhase.Stationary;
				m_input_event_data.StationaryPosition = m_input_event_data.CurrentTouchPosition;
			}
			else
			{
				m_input_event_data.Phase = UnityEngine.TouchPhase.Moved; 
			}
			
			m_is_touching = true;
			// The last position takes the previous current position before current is refreshed,
			// so TouchDelta is this frame's movement.
			m_last_input_position = m_input_event_data.CurrentTouchPosition;
			m_input_event_data.CurrentTouchPosition = UnityEngine.Input.mousePosition;
			
			// Set vectors
			m_input_event_data.TouchDelta = m_input_event_data.CurrentTouchPosition - m_last_input_position;
			// Total and stationary deltas are the anchor minus the current position, so they point
			// opposite to the movement.
			m_input_event_data.TotalTouchDelta = m_input_event_data.TouchStartPosition - m_input_event_data.CurrentTouchPosition;
			m_input_event_data.StationaryDelta = m_input_event_data.StationaryPosition - m_input_event_data.CurrentTouchPosition;
		}
		else if (UnityEngine.Input.GetMouseButtonUp(0)) 
		{
			// Ended is set only if a press was being tracked; the event is still sent once with
			// Ended before the flags are cleared below.
			if (m_is_touching)
			{
				m_touch_released = true;
				m_input_event_data.Phase = UnityEngine.TouchPhase.Ended;
			}
		}

		if (m_is_touching)
		{
			m_input_event_data.TouchedObject = GameHelper.get_object_from_screen_position(m_input_event_data.CurrentTouchPosition, m_layer_mask); 

			if (on_input_event != null)
			{
				on_input_event(m_input_event_data);
			}
			
			if (m_touch_released)
			{
				m_touch_released = false;
				m_is_touching = false;
			}
		}
	}
	
	private void process_touch()
	{
		// Only the first touch is read, and TouchID is always 0.
		UnityEngine.Touch input_touch = UnityEngine.Input.GetTouch(0);

		if (input_touch.phase == UnityEngine.TouchPhase.Began)            
		{
			m_input_event_data.TouchStartPosition = input_touch.position;
			m_input_event_data.StationaryPosition = input_touch.position;
		}
		else if (input_touch.phase == UnityEngine.TouchPhase.Stationary)
		{
			// A Stationary touch moves the stationary anchor to where the finger rests.
			m_input_event_data.StationaryPosition = input_touch.position;
		}
		
		// Position
		m_input_event_data.CurrentTouchPosition = input_touch.position;
		
		// Set vectors
		m_input_event_data.TouchDelta = input_touch.deltaPosition;

		m_input_event_data.TotalTouchDelta = m_input_event_data.TouchStartPosition - input_touch.position;
		m_input_event_data.StationaryDelta = m_input_event_data.StationaryPosition - input_touch.position;
		
		// Touch events
		m_input_event_data.Phase = input_touch.phase;
		m_input_event_data.TouchID = 0;
		
		// Get the target under the touch (could perform an optimization here based on whether object was just touched)
		m_input_event_data.TouchedObject = GameHelper.get_object_from_screen_position(m_input_event_data.CurrentTouchPosition, m_layer_mask);
		
		if (on_input_event != null)
		{
			on_input_event(m_input_event_data);
		}
	}
	
	private void Update()
	{
		// Mobile-specific controls
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android || UnityEngine.Application.isEditor)
		{
			if (on_android_back_button_event != null)
			{
				if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
				{
					on_android_back_button_event();
				}
			}

			if (on_android_menu_button_event != null)
			{
				if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Menu) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Home))
				{
					on_android_menu_button_event();
				}
			}

            if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.F6))
			{
                // Saved with a size factor of 4.
                UnityEngine.Application.CaptureScreenshot("Screenshot.png", 4);
			}
		}
		
		// Desktop
		if (UnityEngine.Application.isEditor)
		{
			// In the editor only the mouse path runs; the touch path runs only outside the editor
			// when at least one touch exists.
			process_mouse();
			
			if (on_enter_button_event != null)
			{
				if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Return) || UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.KeypadEnter))
				{
					on_enter_button_event();
				}
			}
		}
		// Mobile, but mouse works fine too
		else if (UnityEngine.Input.touchCount > 0)
		{
			process_touch();
		}
	}
}
