/*
 * Drives a tilting joystick model from touch drags and sends the drag direction to Rope.Instance.
 * InputHandler events go through on_input_listener, which sorts the drag into an InputType.
 * handle_input then either retargets the tilt or recenters it, and both only set a start and a
 * target rotation that Update blends between. A static list of requesters turns input off for
 * every joystick at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Joystick : MonoBehaviour
{
	//===================================
	//  Constants
	//===================================
	private const float MIN_INPUT_DELTA = 10.0f;
	/// <summary>
	/// Drags whose total length is 10 units or less count as no movement, and squaring the limit
	/// lets the check use sqrMagnitude without a square root.
	/// </summary>
	private const float MIN_INPUT_DELTA_SQUARED = MIN_INPUT_DELTA * MIN_INPUT_DELTA;

	//=====================================
	// Enumerations
	//=====================================
	public enum InputType
	{
		Invalid = 0,
		Begin,
		IgnoringInput,
		Move,
		End
	}

	public Vector3 PositionKnob
	{
		get { return m_knob_bounds.transform.position; }
	}

	//=================================
	// Statics
	//=================================
	private static List<MonoBehaviour> s_disable_input_requests = new List<MonoBehaviour>();

	/// <summary>
	/// Reading this first prunes destroyed or inactive requesters, so a disabler that disappears
	/// without calling enable_input stops counting.
	/// </summary>
	public static bool InputDisabled
	{
		get
		{
			validate_disable_input_requests();
			return s_disable_input_requests.Count > 0;
		}
	}

	//==================================
	// Events
	//==================================
	private static event System.Action on_joystick_disabled_event = null;

	//=====================================
	//  Inspector Assigned Variables
	//=====================================
	[SerializeField] private Transform m_joystick_transform = null;
	[SerializeField] private Collider m_knob_bounds = null;
	[SerializeField] private float m_max_angle_of_rotation = 0.0f;
	[SerializeField] private float m_slerp_time_step = 0.0f;

	//=========================================
	//  Private Variables
	//=========================================
	private Quaternion m_final_rotation = Quaternion.identity;
	private Vector2 m_move_direction = MathHelper.VECTOR2_ZERO;
	private Quaternion m_original_rotation = Quaternion.identity;
	private Quaternion m_start_rotation = Quaternion.identity;
	private float m_slerp_time = 0.0f;

	//=========================================
	//  Functions
	//=========================================
	private void Awake()
	{
		m_original_rotation = m_joystick_transform.localRotation;
		// The static event is shared by all joysticks, so each instance unsubscribes in OnDestroy
		// to keep destroyed ones from being called.
		on_joystick_disabled_event += center_joystick;
		InputHandler.on_input_event += on_input_listener;
	}

	private void OnDestroy()
	{
		on_joystick_disabled_event -= center_joystick;
		InputHandler.on_input_event -= on_input_listener;
	}

	public void center_joystick()
	{
		m_move_direction = MathHelper.VECTOR2_ZERO;

		// Starting from the current rotation rather than the old target lets a recenter interrupt
		// a blend in progress without a jump.
		m_start_rotation = m_joystick_transform.localRotation;
		m_final_rotation = m_original_rotation;
		m_slerp_time = 0.0f;
		
		move_rope();
	}

	public static void disable_input(MonoBehaviour requester)
	{
		if (requester != null && !s_disable_input_requests.Contains(requester))
		{
			s_disable_input_requests.Add(requester);

			// Only the step from zero to one requester raises the event, so later requests do not
			// recenter again.
			if (s_disable_input_requests.Count == 1 && on_joystick_disabled_event != null)
			{
				on_joystick_disabled_event();
			}
		}
	}

	public static void enable_input(MonoBehaviour requester)
	{
		if (requester != null && s_disable_input_requests.Contains(requester))
		{
			s_disable_input_requests.Remove(requester);
		}
	}

	private void handle_input(Joystick.InputType joystick_input_type, Vector2 delta)
	{
		switch (joystick_input_type)
		{
		case InputType.IgnoringInput:
			{
				// Pretend this is an end command since we are no longer moving
				center_joystick();
				break;
			}
		case InputType.Move:
			{
				reorient_joystick(delta);
				move_rope();
				break;
			}
		case InputType.End:
			{
				center_joystick();
				move_rope();
				break;
			}
		}
	}

	private void move_rope()
	{
		Rope.Instance.move(m_move_direction);
	}

	private void on_input_listener(InputEventData data)
	{
		if (!InputDisabled &&
			!Main.IsWorldPaused &&
			Main.IsWorldSetup &&
			data.TouchID == 0)
		{
			switch (data.Phase)
			{
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				{
					Vector2 move_delta = data.TotalTouchDelta;

					// Example: a total delta of (6, 8) has a squared length of 100, which equals
					// the limit, so the knob recenters.
					if (Mathf.Abs(move_delta.sqrMagnitude) <= MIN_INPUT_DELTA_SQUARED)
					{
						handle_input(InputType.IgnoringInput, MathHelper.VECTOR3_ZERO);
					}
					else
					{
						move_delta.Normalize();
						handle_input(InputType.Move, move_delta);
					}
					break;
				}
			case TouchPhase.Ended:
				{
					handle_input(InputType.End, MathHelper.VECTOR3_ZERO);
					break;
				}
			}
		}
	}

	private void reorient_joystick(Vector2 delta)
	{
		// The rope is moved opposite to the drag.
		m_move_direction.x = -delta.x;
		m_move_direction.y = -delta.y;

		m_start_rotation = m_joystick_transform.localRotation;

		// Example: with a max angle of 20 and delta (1, 0), the target is a 20 degree turn about z
		// combined with the rest pose.
		m_final_rotation = Quaternion.Euler(-delta.y * m_max_angle_of_rotation, 0, delta.x * m_max_angle_of_rotation) * m_original_rotation;

		m_slerp_time = 0.0f;
	}

	private void Update()
	{
		if (m_slerp_time < 1.0f)
		{
			// With a step of 4, the blend reaches its target after about a quarter second, and
			// Quaternion.Slerp clamps t, so values past 1 change nothing.
			m_slerp_time += m_slerp_time_step * Time.deltaTime;
		}

		m_joystick_transform.localRotation = Quaternion.Slerp(m_start_rotation, m_final_rotation, m_slerp_time);
	}

	public static void validate_disable_input_requests()
	{
		if (s_disable_input_requests.Count > 0)
		{
			s_disable_input_requests.RemoveAll(x => x == null);
			// Destroyed requesters compare equal to null under Unity's object comparison, so the
			// first pass removes them before the second reads gameObject.
			s_disable_input_requests.RemoveAll(x => !x.gameObject.activeInHierarchy);
		}
	}
}
