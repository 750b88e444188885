/*
 * Runs one claw's grab cycle as a state machine driven by rope events: the rope reaching the
 * bottom closes the claw, reaching the top chooses between carrying the object back and opening,
 * and reaching the bin opens the claw again. The close clip is held at speed zero, and its time is
 * set by hand as a measure of how closed the claw is, from m_min_open_time (open) to m_close_time
 * (closed). Closing may plan a forced failure, which picks a lift or return distance at which
 * slip() loosens the claw or disables colliders. Grip assist and guaranteed grips pull a target
 * object toward the assist point. State changes, grips and progress are broadcast through static
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ClawLogic : MonoBehaviour
{
    /// <summary>
    /// Selects how a planned forced failure plays out in slip(): the claw loosens by rewinding the
    /// close clip, or colliders are disabled once the slip distance is reached, or the clip rewinds
    /// only until that collider drop happens.
    /// </summary>
    private enum ForceFailureMode
    {
        ClawOpening = 0,
        CollidersDisabling = 1,
        ClawOpeningAndCollidersDisabling = 2
    }

    private const float TARGETER_DELAY = 0.5f;
    private const float SELECTION_DELAY = 0.1f;
    private const float DROP_DELAY = 0.75f;
    private const float GRIP_DELAY = 0.25f;
    private const float GRIP_SPEED = 4f;
    /// <summary>
    /// Multiplier that guarantee_next_grip applies to the grip detector's original radius.
    /// </summary>
    private const float GUARANTEE_FACTOR = 2f;
    /// <summary>
    /// Radius multiplier passed to get_closest_object when picking the object whose difficulty
    /// scales the fail rate.
    /// </summary>
    private const float ITEM_SELECTION_RADIUS_MULTIPLIER = 1.75f;
    [SerializeField, Range(0.1f, 3f)]
    private float m_close_delay = 0.1f;
    [SerializeField, Range(0.1f, 3f)]
    private float m_close_speed = 0.1f;
    [SerializeField, Range(0.1f, 3f)]
    private float m_open_speed = 0.1f;
    [SerializeField, Range(0.1f, 3f)]
    private float m_slip_speed = 0.1f;
    [SerializeField]
    private Transform m_center_of_mass;
    [SerializeField]
    private ClawGripDetector m_grip_detector;
    [SerializeField]
    private Transform m_rope_attach;
    [SerializeField]
    private Animation m_animation;
    [SerializeField]
    private AnimationClip m_close_clip;
    [SerializeField]
    private List<Collider> m_arm_colliders;
    [SerializeField]
    private List<Collider> m_assist_colliders;
    [SerializeField]
    private Transform m_grip_assist_position;
    [SerializeField]
    private EffectMagnet m_effect_magnet;
    [SerializeField, Range(0f, 1f)]
    private float m_grip_assist_chance;
    /// <summary>
    /// Fraction of m_close_time below which slipping can never open the claw; reset_claw_for_drop
    /// turns it into m_slip_open_min_time.
    /// </summary>
    [SerializeField, Range(0f, 1f)]
    private float m_slip_open_min;
    /// <summary>
    /// m_min_open and m_max_close are fractions of the close clip length that give the fully open
    /// and fully closed clip times.
    /// </summary>
    [SerializeField, Range(0f, 1f)]
    private float m_min_open;
    [SerializeField, Range(0f, 1f)]
    private float m_max_close;
    /// <summary>
    /// Scales how much the rope's distance from the bin raises or lowers the fail rate in
    /// calculate_forced_failure.
    /// </summary>
    [SerializeField, Range(0f, 1f)]
    private float m_distance_modifier;
    [SerializeField, Range(0.01f, 4f)]
    private float m_respond_to_slip_delay;
    [SerializeField]
    private ForceFailureMode m_force_failure_mode;
    /// <summary>
    /// These three biases are passed to random_biased_lerp when choosing where a forced slip
    /// happens.
    /// </summary>
    [SerializeField, Range(0.01f, 4f)]
    private float m_claw_drop_lift_distance_bias = 2f;
    [SerializeField, Range(0.01f, 4f)]
    private float m_claw_drop_return_distance_bias = 2.7f;
    [SerializeField, Range(0.01f, 4f)]
    private float m_claw_drop_combined_distance_bias = 2.4f;
    /// <summary>
    /// Clip time when the last open began; update_opening uses it as the upper clamp, so opening
    /// never moves the claw toward closed.
    /// </summary>
    private float m_open_start_time;
    private Vector3 m_default_position = MathHelper.VECTOR3_ZERO;
    private Rigidbody m_rigidbody;
    private bool m_object_lost_coroutine_active;
    private bool m_slip_during_return;
    private bool m_slip_during_lift;
    private ClawWaitingData m_claw_waiting_data = default(ClawWaitingData);
    /// <summary>
    /// The rope's XZ distance to the acquisition bin centre at grab time; slip() subtracts the
    /// current distance from it to measure return progress.
    /// </summary>
    private float m_last_grab_distance;
    private float m_time_until_close;
    private float m_slip_open_min_time;
    private ClawState m_state;
    public static event Action<WorldObject> on_grip_failed_event;
    public static event Action<ClawWaitingData> on_grab_progress_changed_event;
    public static event Action<ClawState> on_claw_state_change_event;
    public static event Action<List<WorldObject>> on_grip_event;
    public static event Action<WorldObject> on_object_exited_event;
    public string CloseClipName
    {
        get { return m_close_clip.name; }
    }
    public bool DisableNextForcedFailureCheck
    {
        get;
        set;
    }
    public EffectMagnet EffectMagnet
    {
        get { return m_effect_magnet; }
    }
    public float GrabFailRate
    {
        get
        {
            var grabFailRateArray = ABVariables.GRAB_FAIL_RATES.Value;
            // Clamps the player level to the array bounds, so level 12 with 10 entries uses the
            // last entry and a negative level uses the first.
            return grabFailRateArray[Mathf.Clamp(Player.Instance.Level, 0, grabFailRateArray.Length - 1)];
        }
    }
    public Vector3 GripAssistPosition
    {
        get { return m_grip_assist_position.position; }
    }
    public ClawGripDetector GripDetector
    {
        get { return m_grip_detector; }
    }
    public bool IsHoldingSomething
    {
        // Contacts count only after closing has finished; in Idle, Closing and Opening this is
        // false even when the detector collides.
        get { return (m_state != ClawState.Idle && m_state != ClawState.Closing && m_state != ClawState.Opening) && GripDetector.IsColliding; }
    }
    public float MaxClose
    {
        get { return m_max_close; }
    }
    public float MinOpen
    {
        get { return m_min_open; }
    }
    public ClawState State
    {
        get { return m_state; }
    }
    private bool m_grip_assit_active;
    private WorldObject m_grip_target_object;
    private float m_close_time;
    private float m_min_open_time;
    /// <summary>
    /// Set once force_object_to_fall has run for the current drop, so colliders are disabled at
    /// most once and combined mode stops rewinding the clip.
    /// </summary>
    private bool m_collider_slip_applied;
    /// <summary>
    /// The travel distance at which a planned slip reaches full strength; zero when no slip is
    /// planned.
    /// </summary>
    private float m_distance_until_slipping;
    private bool m_guarantee_next_grip;
    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        m_default_position = this.transform.position;
        m_min_open_time = m_min_open * m_animation[m_close_clip.name].length;
        refresh_center_of_mass();
        // Enabled at full weight but speed zero, the clip never advances on its own, and its time,
        // starting at the open pose, is set only by this class.
        m_animation[m_close_clip.name].enabled = true;
        m_animation[m_close_clip.name].weight = MathHelper.INT_ONE;
        m_animation[m_close_clip.name].speed = MathHelper.INT_ZERO;
        m_animation[m_close_clip.name].time = m_min_open_time;
        // Each subscription here is removed in OnDestroy.
        GripDetector.on_object_exited_event += on_object_exited_listener;
        Rope.on_rope_state_change_event += on_rope_state_change_listener;
        MachineManager.on_machine_set_event += on_machine_set_listener;
        Main.on_world_pause_event += on_world_pause_listener;
        Main.on_world_unpause_event += on_world_unpause_listener;
    }
    private void calculate_forced_failure()
    {
        float distance = Vector2.Distance(MachineManager.CurrentLogic.RopeLimitBinXZ, Rope.Instance.XZ);
        // Half the span from the bin limit to the far-right limit acts as the neutral distance.
        float max_distance = Vector2.Distance(MachineManager.CurrentLogic.RopeLimitBinXZ, MachineManager.CurrentLogic.RopeLimitFarRightXZ) * 0.5f;
        // Example: with max_distance 4 and m_distance_modifier 0.5, a rope 6 from the bin limit
        // gives 1.25, one at 2 gives 0.75, and one exactly at 4 leaves the rate unchanged.
        float distance_modifier = 1f + ((distance - max_distance) / max_distance) * m_distance_modifier;
        float fail_rate = Mathf.Max(GrabFailRate, MathHelper.INT_ZERO) * distance_modifier;
        WorldObject world_object = GripDetector.get_closest_object(ITEM_SELECTION_RADIUS_MULTIPLIER);
        if (world_object != null)
        {
            // A harder loot object multiplies the chance further; with no object in range, the
            // distance-scaled rate is used as it is.
            fail_rate *= world_object.LootReference.Difficulty;
        }
        // Rates above 1 always fail, and rates at or below 0 never do.
        if (UnityEngine.Random.value < fail_rate)
        {
            // Draws one point over the combined lift and return range; landing within the
            // remaining lift, or already being within MinDropDistance of the bin, places the slip
            // during the lift, otherwise during the horizontal return.
            float random_biased_lerp = MathHelperPC2.random_biased_lerp(Rope.Instance.MinRaiseDistance, (Rope.Instance.DistanceLeftToRaise + distance) - Rope.Instance.MinDropDistance, m_claw_drop_combined_distance_bias);
            if (random_biased_lerp <= Rope.Instance.DistanceLeftToRaise || Vector2.Distance(Rope.Instance.XZ, MachineManager.CurrentLogic.AcquisitionBinCenterXZ) <= Rope.Instance.MinDropDistance)
            {
                m_slip_during_lift = true;
                m_distance_until_slipping = MathHelperPC2.random_biased_lerp(Rope.Instance.MinRaiseDistance, Rope.Instance.DistanceLeftToRaise, m_claw_drop_lift_distance_bias);
            }
            else
            {
                m_slip_during_return = true;
                // Return slip distances are measured from the grab point, and the range ends
                // MinDropDistance short of the rope's distance from the bin limit.
                m_distance_until_slipping = MathHelperPC2.random_biased_lerp(MathHelper.INT_ZERO, distance - Rope.Instance.MinDropDistance, m_claw_drop_return_distance_bias);
            }
        }
        m_last_grab_distance = Vector2.Distance(MachineManager.CurrentLogic.AcquisitionBinCenterXZ, Rope.Instance.XZ);
    }
    private void close()
    {
        set_state(ClawState.Closing);
        reset_claw_for_drop();
        // The clip does not start moving until update_closing has counted this delay down.
        m_time_until_close = m_close_delay;
        // A guaranteed grip always turns grip assist on.
        m_grip_assit_active = GameHelper.chance_check(m_grip_assist_chance) || m_guarantee_next_grip;
        // These totals are recorded after reset_claw_for_drop resets the waiting data, so they are
        // not cleared.
        m_claw_waiting_data.VerticalTotalTravelDistance = Rope.Instance.DistanceLeftToRaise;
        m_claw_waiting_data.HorizontalTotalTravelDistance = Vector2.Distance(Rope.Instance.XZ, MachineManager.CurrentLogic.RopeLimitBinXZ);
        // Guaranteed grips and a one-time DisableNextForcedFailureCheck skip failure planning; the
        // flag is cleared below in either case.
        if (!this.DisableNextForcedFailureCheck && !m_guarantee_next_grip)
        {
            calculate_forced_failure();
        }
        this.DisableNextForcedFailureCheck = false;
    }
    private void force_object_to_fall()
    {
        // Switching to ObjectLostOnReturn makes on_object_exited_listener open the claw after
        // m_respond_to_slip_delay once the object leaves.
        if (m_state == ClawState.WaitingForReturn)
        {
            set_state(ClawState.ObjectLostOnReturn);
        }
        m_assist_colliders.ForEach(delegate(Collider x)
        {
            x.enabled = false;
        });
        // Disables only the arm collider closest to the main camera; if m_arm_colliders is empty,
        // no arm collider is disabled.
        float object_to_close_distance = float.MaxValue;
        Collider closest_arm_collider = null;
        foreach (Collider arm_collider in m_arm_colliders)
        {
            float arm_distance = Vector3.Distance(arm_collider.transform.position, Main.Camera.transform.position);
            if (arm_distance < object_to_close_distance)
            {
                object_to_close_distance = arm_distance;
                closest_arm_collider = arm_collider;
            }
        }
        if ((closest_arm_collider != null))
        {
            closest_arm_collider.enabled = false;
        }
        refresh_center_of_mass();
    }
    public void guarantee_next_grip(WorldObject world_object)
    {
        // A null object keeps any target already chosen.
        if (world_object != null)
        {
            m_grip_target_object = world_object;
        }
        m_guarantee_next_grip = true;
        // The widened radius lasts until reset_claw_for_drop restores the original.
        GripDetector.Radius = GripDetector.OriginalRadius * GUARANTEE_FACTOR;
    }
    private IEnumerator object_lost_coroutine()
    {
        // The flag stops a second call from queueing another delayed open while one is pending;
        // open() clears it when it stops coroutines.
        if (!m_object_lost_coroutine_active)
        {
            m_object_lost_coroutine_active = true;
            yield return new WaitForSeconds(m_respond_to_slip_delay);
            open();
            m_object_lost_coroutine_active = false;
        }
    }
    private void on_machine_set_listener(MachineType current)
    {
        open();
        // Snaps the claw back to the position recorded in Awake.
        transform.position = m_default_position;
    }
    private void on_object_exited_listener(WorldObject world_object)
    {
        // Objects that leave while the claw is closing, or while they are over the bin, raise no
        // exit or failure events; grip failure is reported only when nothing else is still in
        // contact.
        if (m_state != ClawState.Closing && !MachineManager.CurrentLogic.is_above_bin(world_object.transform.position))
        {
            if (ClawLogic.on_object_exited_event != null)
            {
                ClawLogic.on_object_exited_event(world_object);
            }
            if (!GripDetector.IsColliding && ClawLogic.on_grip_failed_event != null)
            {
                ClawLogic.on_grip_failed_event(world_object);
            }
        }
        // A forced drop on return waits m_respond_to_slip_delay before opening, while losing the
        // object on return without a forced drop opens the claw at once.
        if (m_state == ClawState.ObjectLostOnReturn)
        {
            this.StartCoroutine(this.object_lost_coroutine());
        }
        else if (m_state == ClawState.WaitingForReturn && !IsHoldingSomething)
        {
            open();
        }
    }
    private void on_rope_state_change_listener(RopeState rope_state)
    {
        switch (rope_state)
        {
            case RopeState.WaitingAtBottom:
                close();
                break;
            case RopeState.WaitingAtTop:
                on_rope_waiting_at_top();
                break;
            case RopeState.WaitingAtBin:
                open();
                break;
            case RopeState.Retracted:
                // If the rope retracts while the claw still waits to rise but holds nothing, the
                // claw opens after the slip delay.
                if (m_state == ClawState.WaitingForRaise && !IsHoldingSomething)
                {
                    this.StartCoroutine(object_lost_coroutine());
                }
                break;
        }
    }
    private void on_rope_waiting_at_top()
    {
        // Retargets the closest object at the base radius when the earlier target is no longer
        // near the claw.
        if (!GripDetector.get_close_objects().Contains(m_grip_target_object))
        {
            m_grip_target_object = GripDetector.get_closest_object(MathHelper.INT_ONE);
        }
        // A planned lift slip continues into the return phase with the same
        // m_distance_until_slipping.
        if (m_slip_during_lift)
        {
            m_slip_during_return = true;
        }
        if (!GripDetector.IsColliding)
        {
            open();
        }
        else
        {
            set_state(ClawState.WaitingForReturn);
        }
    }
    private void on_world_pause_listener()
    {
        m_rigidbody.Sleep();
    }
    public void on_world_setup()
    {
        reset_claw_for_drop();
        Rope.Instance.attach_to_claw(this.rigidbody, m_rope_attach);
    }
    private void on_world_unpause_listener()
    {
        m_rigidbody.WakeUp();
    }
    private void OnDestroy()
    {
        GripDetector.on_object_exited_event -= on_object_exited_listener;
        Rope.on_rope_state_change_event -= on_rope_state_change_listener;
        MachineManager.on_machine_set_event -= on_machine_set_listener;
        Main.on_world_pause_event -= on_world_pause_listener;
        Main.on_world_unpause_event -= on_world_unpause_listener;
    }
    public void open()
    {
        // Cancels any pending delayed open from object_lost_coroutine.
        StopAllCoroutines();
        m_object_lost_coroutine_active = false;
        m_grip_target_object = null;
        m_guarantee_next_grip = false;
        reset_claw_for_drop();
        // Opening starts from wherever the clip currently stands, which may be short of fully
        // closed after a slip or an early open.
        m_open_start_time = m_animation[m_close_clip.name].time;
        set_state(ClawState.Opening);
    }
    private void refresh_center_of_mass()
    {
        m_rigidbody.centerOfMass = m_center_of_mass.localPosition;
    }
    private void refresh_sounds()
    {
        switch (m_state)
        {
            case ClawState.Opening:
            case ClawState.Closing:
                SoundManager.Instance.play_sound(SoundType.ClawOpenClose, MathHelper.FLOAT_ZERO);
                break;
        }
    }
    private void reset_claw_for_drop()
    {
        this.m_distance_until_slipping = MathHelper.FLOAT_ZERO;
        this.m_slip_during_lift = false;
        this.m_slip_during_return = false;
        // Example: a 2 s clip with m_max_close 0.8 closes at 1.6 s, and m_slip_open_min 0.5 lets
        // slipping reopen it no further than 0.8 s.
        this.m_close_time = m_max_close * m_animation[m_close_clip.name].length;
        this.m_slip_open_min_time = m_slip_open_min * this.m_close_time;
        this.GripDetector.Radius = GripDetector.OriginalRadius;
        this.m_collider_slip_applied = false;
        this.m_arm_colliders.ForEach(delegate(Collider x)
        {
            x.enabled = true;
        });
        this.m_assist_colliders.ForEach(delegate(Collider x)
        {
            x.enabled = true;
        });
        refresh_center_of_mass();
        m_claw_waiting_data.reset();
    }
    private void set_state(ClawState new_state)
    {
        // Repeated calls with the current state do nothing, so sounds and the state event fire
        // only on real changes.
        if (m_state != new_state)
        {
            m_state = new_state;
            refresh_sounds();
            if (ClawLogic.on_claw_state_change_event != null)
            {
                ClawLogic.on_claw_state_change_event(m_state);
            }
        }
    }
    private void slip()
    {
        // slip_amount is the fraction of m_distance_until_slipping already travelled; it stays
        // zero when the planned phase does not match the current state.
        float slip_amount = 0f;
        if (m_slip_during_lift && m_state == ClawState.WaitingForRaise)
        {
            // Example: DistanceBottomTop 10 with 6 left to raise means 4 raised; with a slip
            // distance of 8, that gives 0.5.
            slip_amount = (Rope.Instance.DistanceBottomTop - Rope.Instance.DistanceLeftToRaise) / m_distance_until_slipping;
        }
        else if (m_slip_during_return && m_state == ClawState.WaitingForReturn)
        {
            float distance_left_to_return = Vector2.Distance(Rope.Instance.XZ, MachineManager.CurrentLogic.AcquisitionBinCenterXZ);
            // Return progress is the drop in XZ distance to the bin since the grab, plus
            // MinDropDistance.
            slip_amount = ((this.m_last_grab_distance - distance_left_to_return) + Rope.Instance.MinDropDistance) / m_distance_until_slipping;
        }
        if (m_force_failure_mode == ForceFailureMode.ClawOpening || (m_force_failure_mode == ForceFailureMode.ClawOpeningAndCollidersDisabling && !m_collider_slip_applied))
        {
            // Rewinds the clip faster as slip_amount grows toward 1, but never below
            // m_slip_open_min_time or beyond the closed time.
            float new_close_time = m_animation[m_close_clip.name].time - (Time.deltaTime * Mathf.Clamp01(slip_amount) * m_slip_speed);
            m_animation[m_close_clip.name].time = Mathf.Clamp(new_close_time, m_slip_open_min_time, m_close_time);
        }
        if (m_force_failure_mode == ForceFailureMode.CollidersDisabling || m_force_failure_mode == ForceFailureMode.ClawOpeningAndCollidersDisabling)
        {
            // Colliders drop once, on the first frame the travelled distance reaches the slip
            // distance.
            if (slip_amount >= 1f && !m_collider_slip_applied)
            {
                force_object_to_fall();
                m_collider_slip_applied = true;
            }
        }
    }
    private void Start()
    {
        reset_claw_for_drop();
    }
    private void Update()
    {
        switch (m_state)
        {
            case ClawState.Opening:
                update_opening();
                break;
            case ClawState.Closing:
                update_closing();
                break;
            case ClawState.WaitingForRaise:
            case ClawState.WaitingForReturn:
                update_waiting();
                break;
        }
    }
    private void update_closing()
    {
        if (m_time_until_close > 0f)
        {
            m_time_until_close -= Time.deltaTime;
        }
        else
        {
            // Advances at m_close_speed clip seconds per second, clamped between the open and
            // closed times.
            m_animation[m_close_clip.name].time = Mathf.Clamp(m_animation[m_close_clip.name].time + (Time.deltaTime * m_close_speed), m_min_open_time, m_close_time);
            if (m_grip_assit_active)
            {
                if ((m_grip_target_object == null))
                {
                    // Assist targets the closest object within twice the base radius and sets it
                    // kinematic while it is pulled.
                    m_grip_target_object = GripDetector.get_closest_object(MathHelper.TWO_F);
                    if ((m_grip_target_object != null))
                    {
                        m_grip_target_object.IsKinematic = true;
                    }
                }
                if ((m_grip_target_object != null))
                {
                    // The pull follows closing progress: with open time 0.2, closed time 1.6 and
                    // the clip at 0.9, the lerp factor is 0.5, and it reaches 1 when fully closed.
                    m_grip_target_object.Position = Vector3.Lerp(m_grip_target_object.Position, GripAssistPosition, (m_animation[m_close_clip.name].time - m_min_open_time) / (m_close_time - m_min_open_time));
                }
            }
            // On full closure the target is released, every nearby object is marked as a claw grab
            // and reported, and the claw waits to be raised.
            if (m_animation[m_close_clip.name].time >= m_close_time)
            {
                if (m_grip_assit_active && (m_grip_target_object != null))
                {
                    m_grip_target_object.IsKinematic = false;
                }
                List<WorldObject> close_objects = GripDetector.get_close_objects();
                close_objects.ForEach(delegate(WorldObject x)
                {
                    x.AcquisitionType = AcquisitionType.ClawGrab;
                });
                if (ClawLogic.on_grip_event != null)
                {
                    ClawLogic.on_grip_event(close_objects);
                }
                set_state(ClawState.WaitingForRaise);
            }
        }
    }
    private void update_opening()
    {
        if (m_animation[m_close_clip.name].time > m_min_open_time)
        {
            // Rewinds toward m_min_open_time; the state becomes Idle only on the frame after the
            // clip gets there.
            m_animation[m_close_clip.name].time = Mathf.Clamp(m_animation[m_close_clip.name].time - (Time.deltaTime * m_open_speed), m_min_open_time, m_open_start_time);
        }
        else
        {
            set_state(ClawState.Idle);
        }
    }
    private void update_waiting()
    {
        m_claw_waiting_data.VerticalDistanceRemaining = Rope.Instance.DistanceLeftToRaise;
        m_claw_waiting_data.HorizontalDistanceRemaining = Vector2.Distance(Rope.Instance.XZ, MachineManager.CurrentLogic.RopeLimitBinXZ);
        // A guaranteed grip pins the target to the assist point every frame and skips slipping.
        if (m_guarantee_next_grip && (m_grip_target_object != null))
        {
            m_grip_target_object.Position = GripAssistPosition;
        }
        else if (m_slip_during_lift || m_slip_during_return)
        {
            slip();
        }
        // Progress is broadcast every frame in both waiting states.
        if (ClawLogic.on_grab_progress_changed_event != null)
        {
            ClawLogic.on_grab_progress_changed_event(m_claw_waiting_data);
        }
    }
}
