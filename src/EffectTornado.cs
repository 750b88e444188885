/*
 * Moves a tornado between randomly chosen waypoints and, on every physics step, pushes each world
 * object inside its trigger with impulse forces until its lifetime runs out. start_tornado_effect
 * must be called first, because it sets the lifetime, the waypoint list and the first leg; with
 * the lifetime still at zero, the first FixedUpdate would stop the tornado at once. The trigger
 * callbacks maintain the pulled list that FixedUpdate acts on. stop_tornado_effect destroys the
 * object and raises the static stopped event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Takes the form of a tornado vortex.
public class EffectTornado : MonoBehaviour
{
    private const string POSITION_SAVE_KEY = "Position";
    private const string TIME_REMAINING_SAVE_KEY = "TimeRemaining";

    /// <summary>
    /// Maps the object's distance from the centre, as a fraction of the capsule radius in 0..1, to
    /// a force scale, so its shape sets how the pull fades toward the edge.
    /// </summary>
    [SerializeField]
    private AnimationCurve m_force_curve;

    [SerializeField] private Vector3 m_tornado_torque = MathHelper.VECTOR3_ZERO;
    [SerializeField] private float m_centripetal_force_multiplier = 1f;
    [SerializeField] private float m_upward_force_multiplier = 1f;
    [SerializeField] private float m_tangential_force_multiplier = 1f;

    [SerializeField] private float m_movement_speed = 1f;

    public static Action<EffectTornado> on_tornado_effect_stopped_event;

    public List<WorldObject> PulledObjects
    {
        get
        {
            // Builds a new list on each read from the WorldObject component of every pulled game
            // object.
            return m_pulled_objects.Select(x => x.GetComponent<WorldObject>()).ToList();
        }
    }

    public float TimeRemaining
    {
        get { return m_time_remaining; }
    }

    private List<Transform> m_waypoints;

    // At any point when querying for PulledObjects, none of the objects in the list should be null.
    private Vector3 m_start_position = MathHelper.VECTOR3_ZERO;
    private Transform m_transform;
    private ParticleSystem m_tornado_fx;
    private float m_time_remaining;
    private List<GameObject> m_pulled_objects = new List<GameObject>();
    private bool m_stopped;

    // Variables for movement
    private float m_move_time_normalized;
    /// <summary>
    /// Seconds spent on the current leg and the leg's total length; FixedUpdate divides them to get
    /// the lerp fraction.
    /// </summary>
    private float m_move_time;
    private float m_move_duration;
    private Vector3 m_end_position = MathHelper.VECTOR3_ZERO;
    private CapsuleCollider m_capsule_collider;
    private Transform m_target_waypoint;

    private void Awake()
    {
        m_capsule_collider = GetComponent<CapsuleCollider>();
        m_transform = transform;
    }

    private void FixedUpdate()
    {
        if (!Main.IsWorldPaused && !m_stopped)
        {
            if (!m_stopped)
            {
                // Inside FixedUpdate, Unity returns the fixed step from Time.deltaTime, so the
                // lifetime counts down at the same rate as m_move_time.
                m_time_remaining -= Time.deltaTime;

                if (m_time_remaining <= 0f)
                {
                    stop_tornado_effect();
                    return;
                }
            }

            // A zero duration means the start and the target coincide; skipping the division
            // avoids dividing by zero, and the leg is replaced just below.
            if (m_move_duration != 0f)
            {
                m_move_time += Time.fixedDeltaTime;
                m_move_time_normalized = m_move_time / m_move_duration;
            }

            // Lerp clamps the fraction to 1, so overshooting on the last step lands exactly on the
            // target.
            m_transform.position = Vector3.Lerp(m_start_position, m_end_position, m_move_time_normalized);

            // Example: a 10 unit leg at speed 2 lasts 5 seconds; once m_move_time reaches 5, the
            // fraction hits 1 and a new waypoint is chosen.
            if (m_move_time_normalized >= 1f || m_move_duration <= 0f)
            {
                Transform target_waypoint = GameHelper.get_random_entry(m_waypoints);
                // Redraws until the pick differs from the current target; with a single waypoint
                // the loop is skipped and that waypoint is reused.
                while (m_waypoints.Count > 1 && m_target_waypoint == target_waypoint)
                {
                    target_waypoint = GameHelper.get_random_entry(m_waypoints);
                }

                reset_waypoint_values(target_waypoint);
            }

            foreach (WorldObject world_object in MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects)
            {
                if (world_object.rigidbody.IsSleeping())
                {
                    // This wakes up all falling pickups.
                    // This fixes the tornado issue, yet has a performance hit when there is a lot of pickups.
                    // An alternative would be to iterate through the falling pickups and wake up upon collidion rather than using the WorldObjectFactory.SpawnedObjects..
                    world_object.rigidbody.WakeUp();
                }
            }
						
            if (m_pulled_objects.Count != 0)
            {
                foreach (GameObject obj in m_pulled_objects)
                {
                    Vector3 distance_vec = obj.transform.position - m_transform.position;
                    // Example: with radius 2 and an object 1 unit away, the curve is read at 0.5;
                    // anything beyond the radius reads at 1.
                    float level = m_force_curve.Evaluate(Mathf.Clamp01(distance_vec.magnitude / m_capsule_collider.radius));

                    Vector3 perceived_center_vec = m_transform.position - obj.transform.position;
                    Vector3 centripetal_force_dir = perceived_center_vec.normalized;
                    // upward_force points from the object toward the tornado centre, scaled by the
                    // centripetal multiplier; the lift comes from rising_air.
                    Vector3 upward_force = centripetal_force_dir * m_centripetal_force_multiplier;
                    Vector3 rising_air = Vector3.up * m_upward_force_multiplier;
                    // Crossing the inward direction with world up gives a sideways vector that
                    // spins objects around the vertical axis; an object straight above or below
                    // the centre gets no spin.
                    Vector3 tangential_force = Vector3.Cross(centripetal_force_dir, Vector3.up) * m_tangential_force_multiplier;
                    Vector3 combined_forces = (upward_force + rising_air + tangential_force) * level;

                    obj.rigidbody.AddForce(combined_forces, ForceMode.Impulse);
                    obj.rigidbody.AddTorque(m_tornado_torque, ForceMode.Impulse);
                }
            }
        }
    }

    // Use this to load the tornado state from saved data.
    public void load(string save_key_prefix)
    {
        m_time_remaining = SaveSystem.get_float(save_key_prefix + TIME_REMAINING_SAVE_KEY);
        m_transform.position = SaveSystem.get_position(save_key_prefix + POSITION_SAVE_KEY);
    }

    private void OnTriggerEnter(Collider other_collider)
    {
        // Only objects on the WorldObject layer that are not already held are considered, so
        // several colliders of one object cannot add it twice.
        if (other_collider.gameObject.layer == LayerDefinitions.WorldObject
            && !m_pulled_objects.Contains(other_collider.gameObject))
        {
            WorldObject world_object = other_collider.GetComponent<WorldObject>();
            // Objects reported as busy are left alone; accepted ones are marked as acquired by the
            // tornado.
            if (world_object != null
                && !GameHelperPC2.get_busy_world_objects().Contains(world_object))
            {
                m_pulled_objects.Add(other_collider.gameObject);
                world_object.AcquisitionType = AcquisitionType.PowerTornado;
            }
        }
    }

    private void OnTriggerExit(Collider other_collider)
    {
        if (other_collider.gameObject.layer == LayerDefinitions.WorldObject)
        {
            m_pulled_objects.Remove(other_collider.gameObject);
        }
    }

    private void reset_waypoint_values(Transform target_waypoint)
    {
        m_target_waypoint = target_waypoint;
        m_end_position = m_target_waypoint.localPosition;
        m_start_position = m_transform.position;
        m_move_duration = Vector3.Distance(m_start_position, m_end_position) / m_movement_speed;
        m_move_time_normalized = 0f;
        m_move_time = 0f;
    }

    // Saves the tornado state.
    public void save(string save_key_prefix)
    {
        SaveSystem.set_float(save_key_prefix + TIME_REMAINING_SAVE_KEY, m_time_remaining);
        SaveSystem.set_position(save_key_prefix + POSITION_SAVE_KEY, m_transform.position);
    }

    public void start_tornado_effect(GameObject tornando_prefab, List<Transform> waypoints, float duration)
    {
        m_time_remaining = duration;
        m_waypoints = waypoints;
        m_tornado_fx = (Instantiate(tornando_prefab) as GameObject).GetComponent<ParticleSystem>();
        m_tornado_fx.transform.parent = transform;
        m_tornado_fx.transform.localPosition = MathHelper.VECTOR3_ZERO;

        reset_waypoint_values(GameHelper.get_random_entry(m_waypoints));
    }

    public void stop_tornado_effect()
    {
        if (m_tornado_fx != null)
        {
            m_tornado_fx.Stop();
        }

        // Disabling the collider stops further trigger events before the deferred Destroy removes
        // the object at the end of the frame.
        collider.enabled = false;
        Destroy(gameObject);

        // The flag makes FixedUpdate skip all work if it runs again before the object is gone.
        m_stopped = true;

        if (on_tornado_effect_stopped_event != null)
        {
            on_tornado_effect_stopped_event(this);
        }
    }
}
