/*
 * Shows a claw model in the interface that the player can spin by dragging and close by clicking.
 * set_claw_visual builds the model from the claw's resource definition and parents it under the
 * rotating transform. It also caches a closing animation state that is driven by hand. Touch
 * events, received only after InputEnabled is set true, rotate the model directly during a drag.
 * On release they start a friction coroutine that lets the model coast to a stop. Two flags keep
 * the animation and friction coroutines from running twice at once, and OnDisable clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WidgetClawDisplay : MonoBehaviour
{
	#region Constants
	private const float DEFAULT_ROTATION = 25.0f;
	private const float DELTA_LIMIT = 5.0f;
	#endregion

	#region Exposed Attributes
	[SerializeField] private Transform m_transform_claw_model;
	[SerializeField] private Collider m_input_collider;
	[SerializeField] private float m_claw_scale;
	[SerializeField] private float m_rotation_limit;
	[SerializeField] private float m_rotation_friction;
	[SerializeField] private float m_rotation_factor;
	#endregion

	#region Properties
	public bool InputEnabled
	{
		set
		{
			// Unsubscribes first, so setting true repeatedly leaves a single subscription.
			InputHandler.on_input_event -= on_input_listener;
			if (value)
			{
				InputHandler.on_input_event += on_input_listener;
			}
		}
	}
	#endregion

	#region Private
	private float m_time_scrubbing_started;
	private float m_rotation_speed;
	private float m_rotation_direction;
	private float m_max_close;
	private bool m_friction_coroutine_active;
	private ClawSaveData m_claw_data;
	private AnimationState m_animation_state;
	private bool m_animation_coroutine_active;
	private float m_min_open;
	#endregion

	#region Private Methods
	private IEnumerator animation_coroutine()
	{
		if (!m_animation_coroutine_active)
		{
			m_animation_coroutine_active = true;

			MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.RopeLoweringActivated, 0.0f);

			// The state's speed is zero, so the clip advances only through these manual time
			// steps. It moves forward to m_max_close, holds for half a second, then goes back to
			// m_min_open.
			while (m_animation_state.time < m_max_close)
			{		
				yield return new WaitForFixedUpdate();
				m_animation_state.time = Mathf.Clamp(m_animation_state.time + Time.deltaTime, m_min_open, m_max_close);
			}

			yield return new WaitForSeconds(0.5f);
			MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.ClawOpenClose, 0.0f);
			while (m_animation_state.time > m_min_open)
			{
				yield return new WaitForFixedUpdate();
				m_animation_state.time = Mathf.Clamp(m_animation_state.time - Time.deltaTime, m_min_open, m_max_close);
			}

			m_animation_coroutine_active = false;
		}
	}

	private void OnDisable()
	{
		// Clears both flags so that coroutines cut short while the object is inactive do not block
		// later runs.
		m_animation_coroutine_active = false;
		m_friction_coroutine_active = false;
	}

	private IEnumerator friction_coroutine()
	{
		if (!m_friction_coroutine_active)
		{
			m_friction_coroutine_active = true;

			while (m_friction_coroutine_active && m_rotation_speed > 0.0f)
			{
				// Each frame turns the model by speed times frame time, held between 0 and 180
				// degrees, then slows it by friction. For example, speed 90 with friction 45
				// coasts for about two seconds.
				float delta = Mathf.Clamp(m_rotation_speed * Time.deltaTime, 0.0f, 180.0f);

				m_transform_claw_model.Rotate(0.0f, delta * m_rotation_direction, 0.0f);
				m_rotation_speed -= Time.deltaTime * m_rotation_friction;

				yield return new WaitForEndOfFrame();
			}

			m_friction_coroutine_active = false;
		}

		yield return null;
	}
	#endregion

	#region Event Handlers
	public void on_claw_model_click()
	{
		// Play the closing animation only if the claw has stopped rotating
		const float ROTATION_THRESHOLD = 1.0f;
		if (m_animation_state != null && m_rotation_speed <= ROTATION_THRESHOLD)
		{
			StartCoroutine(animation_coroutine());
		}
	}

	private void on_input_listener(InputEventData data)
	{
		if (gameObject.activeInHierarchy && m_claw_data != null)
		{
			if (data.Phase == TouchPhase.Ended && m_time_scrubbing_started > 0.0f)
			{
				// End of input - rotation speed is determined by the velocity of the most recent movement
				m_rotation_speed = Mathf.Abs(data.StationaryDelta.x * m_rotation_factor / (Time.time - m_time_scrubbing_started));
				// For example, a 20 unit delta, factor 0.5 and 0.1 s since the start give 100
				// degrees per second, which a limit of 60 cuts to 60.
				m_rotation_speed = Mathf.Min(m_rotation_speed, m_rotation_limit);

				// apply friction to the rotation until it reaches zero
				StartCoroutine(friction_coroutine());
			}
			else if (data.Phase == TouchPhase.Began)
			{
				// Start of input - store the current time to gage how long the player scrubbed
				// Also reset the rotation speed
				m_time_scrubbing_started = (UICamera.hoveredObject != null && UICamera.hoveredObject.collider == m_input_collider) ?
						Time.time : 0.0f;
				// A start time of zero marks a touch that began off the input collider, and the
				// Ended, Stationary and Moved branches all ignore such a touch.
				m_rotation_speed = 0.0f;
			}
			else if (data.Phase == TouchPhase.Stationary)
			{
				// Restart the scrubbing time while the touch is held still
				m_time_scrubbing_started = (m_time_scrubbing_started > 0.0f ? Time.time : 0.0f);
			}
			else if (data.Phase == TouchPhase.Moved && m_time_scrubbing_started > 0.0f)
			{
				// the user is scrubbing but has not released the touch, apply rotation manually
				m_rotation_direction = data.StationaryDelta.x > 0.0f ? 1.0f : -1.0f;
				// Sets the rotation absolutely from the whole drag, not step by step. A total of
				// 100 units at factor 0.5 gives 50 degrees about the up axis.
				m_transform_claw_model.localRotation = Quaternion.AngleAxis(data.TotalTouchDelta.x * m_rotation_factor, Vector3.up);
			}
		}
	}
	#endregion

	#region Public Methods
	public void set_claw_visual(ClawSaveData claw_data)
	{
		m_claw_data = claw_data;
		if (m_claw_data != null)
		{
			ClawResourceDefinition resource_claw = MonoBehaviourSingleton<ClawManager>.Instance.get_resource_definition(m_claw_data.ResourceDefinitionID);
			if (resource_claw != null)
			{
				ClawLogic logic_claw = resource_claw.request_claw_logic();
				if (logic_claw != null)
				{
					// Set the claw visible attributes
					MonoBehaviourSingleton<ClawHelper>.Instance.apply_materials(logic_claw.GetComponentsInChildren<MeshRenderer>(), resource_claw, m_claw_data);

					// Cache the animation state for the closing animation
					m_animation_state = logic_claw.GetComponentInChildren<Animation>()[logic_claw.CloseClipName];
					// Enabled with full weight but zero speed, the state holds whatever time
					// animation_coroutine sets.
					m_animation_state.enabled = true;
					m_animation_state.weight = 1.0f;
					m_animation_state.speed = 0.0f;

					// Cache the closed and open extremes
					m_min_open = logic_claw.MinOpen * m_animation_state.length;
					// Both limits are fractions of the clip length. For example, 0.1 and 0.8 of a
					// two-second clip give 0.2 and 1.6 seconds.
					m_max_close = logic_claw.MaxClose * m_animation_state.length;

					// Initialize the claw's rotation
					m_rotation_speed = 0.0f;

					GameObject game_object_claw = logic_claw.gameObject;
					GameHelper.strip_down_to_visual_only(game_object_claw);
					if (game_object_claw != null)
					{
						// Old models are destroyed and the parent's rotation is reset before the
						// new one is attached at the origin with a 25 degree yaw and the
						// configured scale.
						GameHelper.destroy_children(m_transform_claw_model);
						m_transform_claw_model.localRotation = MathHelper.QUATERNION_IDENTITY;
						game_object_claw.transform.parent = m_transform_claw_model;
						game_object_claw.transform.localPosition = MathHelper.VECTOR3_ZERO;
						game_object_claw.transform.localRotation = Quaternion.AngleAxis(DEFAULT_ROTATION, Vector3.up);
						game_object_claw.transform.localScale = MathHelper.VECTOR3_ONE * m_claw_scale;
						NGUITools.SetLayer(game_object_claw, LayerDefinitions.Interface);
					}
				}
			}
		}
	}
	#endregion
}
