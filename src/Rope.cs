/*
 * Moves the claw machine's rope through a set of RopeState values. Update runs the per-frame step
 * for the current state. Calls such as move, lower, exit, center_on_object and halt_lowering, plus
 * the claw-state listener, trigger the transitions. Every transition goes through set_state, which
 * resets acceleration, the wiggle timer and the settle flag, refreshes sounds and raises
 * on_rope_state_change_event. Horizontal steps share move_horizontally, and many states wait on
 * test_for_equalibrium so the joint chain settles first. on_world_setup and a machine-set event
 * must come before any movement, because they supply the boosts and the movement range.
 */
using UnityEngine;
using System.Collections.Generic;



public class Rope : MonoBehaviourSingleton<Rope>
{
    public static event System.Action<bool> on_rope_above_bin_event;
    //events
    public static event System.Action<RopeState> on_rope_state_change_event;
    public static event System.Action on_rope_center_on_object_event;

    /// <summary>
    /// Ramp multiplier on horizontal speed. set_state zeroes it, and move_horizontally raises it by
    /// m_acceleration_factor per second only while it is below 1, so it can end slightly above 1.
    /// </summary>
    private float m_acceleration;
    /// <summary>
    /// Height from the halt point up to the original height. It is taken when lowering halts and
    /// zeroed once raising reaches the top, and MinRaiseDistance scales it.
    /// </summary>
    private float m_distance_bottom_top;
    /// <summary>
    /// Set once test_for_equalibrium finds the joints settled or times out. set_state clears it so
    /// each new state settles again, while m_equalibrium_timer is reset only on success or timeout.
    /// </summary>
    private bool m_equalibrim_reached;
    private float m_equalibrium_timer;

    #region Movement Cache
    /// <summary>
    /// Distance left to travel in ResolvingMovement. resolve_state seeds it from
    /// m_resolve_distance, and each frame subtracts the distance actually moved.
    /// </summary>
    private float m_remaining_resolve_distance;
    #endregion

    [Range(0.01f, 10)]
    [SerializeField]
    private float m_equalibrium_speed = 0.01f;

    //boosts
    private Boost m_fast_rope_boost;


    private bool m_is_above_bin;

    /// <summary>
    /// Sorted joint transforms with the claw attach point appended in the last slot; this array
    /// also supplies the line renderer's vertices.
    /// </summary>
    private Transform[] m_joint_transforms;

    //references
    private CharacterJoint[] m_joints;

    //editor settings
    [SerializeField]
    [Range(0.01f, 5)]
    private float m_joystick_horizontal_speed = 0.01f;

    private Boost m_magnet_claw_boost;
    [SerializeField]
    private LineRenderer m_line_renderer;
    [SerializeField]
    [Range(0.01f, 5)]
    private float m_horizontal_speed = 0.01f;

    #region Vertical Speeds

    [SerializeField]
    [Range(0.01f, 5)]
    private float m_vertical_speed = 0.01f;
    [SerializeField]
    [Range(0.01f, 5)]
    private float m_exit_speed = 0.01f;
    [SerializeField]
    [Range(.01f, 5)]
    private float m_exit_distance = 0.01f;
    [SerializeField]
    [Range(0.01f, 3)]
    private float m_raise_delay = 0.01f;

    #endregion
    [SerializeField]
    [Range(0.01f, 1)]
    private float m_resolve_distance = 0.01f;
    [Range(0.01f, 1)]
    [SerializeField]
    private float m_min_raise_percent = 0.01f;
    [Range(0.01f, 1)]
    [SerializeField]
    private float m_minimum_drop_distance = 0.01f;
    [Range(0.01f, 1)]
    [SerializeField]
    private float m_acceleration_factor = 0.01f;
    [Range(0.01f, 1)]
    [SerializeField]
    private float m_wiggle_amount = 0.01f;
    [SerializeField]
    [Range(0.01f, 1)]
    private float m_wiggle_duration = 0.01f;
    /// <summary>
    /// Height at which Lowering ends. It is negative infinity while lowering, so only
    /// halt_lowering, which copies the current height here, can stop the descent.
    /// </summary>
    private float m_target_y_value = float.NegativeInfinity;
    private Transform m_transform;

    //movement restriction
    [SerializeField]
    private CapsuleCollider m_targeter;
    private Vector2 m_wiggle_direction = MathHelper.VECTOR2_ZERO;
    private float m_wiggle_t;
    [SerializeField]
    [Range(0, 10)]
    private int m_wiggle_count;
    /// <summary>
    /// Wiggles still to perform, seeded from m_wiggle_count and decremented each time a wiggle
    /// period ends.
    /// </summary>
    private int m_remaning_wiggles;

    private Vector2 m_target_xz = MathHelper.VECTOR2_ZERO;

    #region Cache

    /// <summary>
    /// Height the rope returns to: Raising climbs to it and Entering descends to it. Awake records
    /// the start height here, and lower and exit record the current height.
    /// </summary>
    private float m_original_y_value;

    private Vector2 m_last_wiggle_direction = MathHelper.VECTOR2_RIGHT;
    /// <summary>
    /// Size of the movement box (far upper right minus near lower left), set by
    /// on_machine_set_listener and divided by in adjust_rope_height.
    /// </summary>
    private Vector3 m_movement_range = MathHelper.VECTOR3_ZERO;
    /// <summary>
    /// State before the current one, read by resolve_state and refresh_sounds.
    /// </summary>
    private RopeState m_previous_state;

    private Rigidbody[] m_rigidbodies;
    /// <summary>
    /// Distance from the rope root to the last joint when lowering starts. update_lowering compares
    /// against it to sense that the claw is blocked.
    /// </summary>
    private float m_starting_rope_distance;
    private RopeState m_state;
    private Vector2 m_position_xz = MathHelper.VECTOR2_ZERO;

    /// <summary>
    /// Point where lowering stopped; get_percentage_traveled measures progress from here.
    /// </summary>
    private Vector3 m_halt_position = MathHelper.VECTOR3_ZERO;

    [SerializeField]
    [Range(0.01f, 1)]
    private float m_rope_halt_tolerance;

    #endregion

    /// <summary>
    /// Lifts the first line-renderer vertex 10 units above the first joint.
    /// </summary>
    private readonly Vector3 FIRST_LINE_OFFSET = new Vector3(0, 10, 0);
    /// <summary>
    /// Seconds left before Raising starts to move, loaded from m_raise_delay when lowering halts.
    /// </summary>
    private float m_time_until_raise;

    /// <summary>
    /// Squared-velocity limit the last joint must fall under before Exiting hands over to Entering.
    /// </summary>
    private const float VELOCITY_DEAD_ZONE = 0.05f;
    /// <summary>
    /// Largest x or z gap allowed between adjacent joints for the chain to count as settled.
    /// </summary>
    private const float DEAD_ZONE_CENTERING = 0.02f;
    /// <summary>
    /// XZ distance within which move_to_position stops stepping and tests for settling.
    /// </summary>
    private const float DISTANCE_THRESHOLD = 0.05f;
    /// <summary>
    /// Seconds after which settling is treated as done even if the joints still differ.
    /// </summary>
    private const float EQUALIBRIUM_TIME_OUT = 2f;
    public float DistanceBottomTop
    {
        get { return m_distance_bottom_top; }
    }

    public float DistanceLeftToRaise
    {
        // Clamped at zero, so a rope above its original height reports nothing left. For example,
        // original 5 and current 2 gives 3.
        get { return Mathf.Max(m_original_y_value - m_transform.position.y, 0); }
    }

    private float HorizontalSpeed
    {
        get
        {
            // The fast-rope boost always applies, and the magnet boost only while returning to the
            // bin. For example, speed 2, fast 1.5 and magnet 2 gives 3 normally and 6 when
            // returning.
            float base_speed = m_horizontal_speed * m_fast_rope_boost.Value;
            if (State == RopeState.ReturningToBin)
            {
                base_speed *= m_magnet_claw_boost.Value;
            }
            return base_speed;
        }
    }

    //events
    public bool IsAboveBin
    {
        get { return m_is_above_bin; }
        set
        {
            // Only a real change stores the value and raises on_rope_above_bin_event, so assigning
            // the same value every frame stays silent.
            if (value == m_is_above_bin) return;

            m_is_above_bin = value;

            if (on_rope_above_bin_event != null)
            {
                on_rope_above_bin_event(m_is_above_bin);
            }
        }
    }

    /// <summary>
    /// The horizontal speed of the rope when controlled by a js
    /// </summary>
    private float JoystickHorizontalSpeed
    {
        // Unlike HorizontalSpeed, this never includes the magnet boost.
        get { return m_joystick_horizontal_speed * m_fast_rope_boost.Value; }
    }

    public float MinDropDistance
    {
        get { return m_minimum_drop_distance; }
    }

    /// <summary>
    /// The minimum height the rope is allowed to be at before allowing a raise
    /// </summary>
    public float MinRaiseDistance
    {
        // For example, percent 0.25 and a drop of 4 gives 1.
        get { return m_min_raise_percent * m_distance_bottom_top; }
    }
    public RopeState State
    {
        get { return m_state; }
    }

    private float VerticalSpeed
    {
        get
        {
            //rope has a different speed when entering, position is still set after
            if (State == RopeState.Exiting)
            {
                return m_exit_speed;

            }

            // Entering uses the plain vertical speed with no boosts, just as Exiting uses its own
            // unboosted speed.
            if (State == RopeState.Entering)
            {
                return m_vertical_speed;
            }

            // Other states take the fast-rope boost, and Raising also takes the magnet boost. For
            // example, vertical 2, fast 1.5 and magnet 2 gives 3 while lowering and 6 while
            // raising.
            float speed = m_vertical_speed * m_fast_rope_boost.Value;

            if (State == RopeState.Raising)
            {
                speed *= m_magnet_claw_boost.Value;
            }
            return speed;
        }
    }

    #region Position Queries

    /// <summary>
    /// The 2d coordinates of the rope
    /// </summary>
    public Vector2 XZ
    {
        get
        {
            // Fills one cached field. Vector2 is a struct, so each caller gets its own copy of x
            // and z.
            m_position_xz.x = m_transform.position.x;
            m_position_xz.y = m_transform.position.z;
            return m_position_xz;
        }
    }

    #endregion

    private void adjust_rope_height()
    {
        //used for the boost, raises the rope an amount based on how far it is from the top of the collider
        float distance_percentage = (m_transform.position.z - MachineManager.CurrentLogic.RopeLimitNearLowerLeftPosition.z) / m_movement_range.z;
        // Height falls linearly with depth, from the far y at the near edge to the near y at the
        // far edge. For example, near z 0, range z 10, far y 8 and range y 2: at z 5 the fraction
        // is 0.5, giving 8 − 1 = 7.
        float adjusted_height = MachineManager.CurrentLogic.RopeLimitFarUpperRightPosition.y - (distance_percentage * m_movement_range.y);
        m_transform.position = new Vector3(m_transform.position.x, adjusted_height, m_transform.position.z);
    }

    //called when the rope is first initialized, adds the rope to be controlled by the claw
    public void attach_to_claw(Rigidbody claw_parent, Transform rope_attach_point)
    {
        //saves references in editor
        m_joints = SortingHelper.get_sorted_component_list<CharacterJoint>(gameObject, false);

        //adds the claw center to the start of the cache
        m_joint_transforms = new Transform[m_joints.Length + 1];
        // The last sorted joint hangs from the claw body, and the attach point fills the extra
        // final slot. With n joints, index n is therefore the claw end of the chain.
        m_joints[m_joints.Length - 1].connectedBody = claw_parent;

        //the joints get removed and attached to random objects at start
        m_joint_transforms[m_joint_transforms.Length - 1] = rope_attach_point;

        for (int i = 0; i < m_joints.Length; i++)
        {
            m_joint_transforms[i] = m_joints[i].transform;

        }

        m_line_renderer.enabled = true;
        // Vertex count is the joints plus the attach point, which matches the SetPosition loop in
        // Update.
        m_line_renderer.SetVertexCount(m_joint_transforms.Length);
    }

    private void Awake()
    {
        MonoBehaviourSingleton<Rope>.Instance = this;

        m_transform = transform;

        m_original_y_value = m_transform.position.y;

        //cash out array for when in pause state
        m_rigidbodies = GetComponentsInChildren<Rigidbody>();
    }

    public WorldObject calculate_closest(List<WorldObject> list)
    {
        // float.MaxValue as the limit lets any listed object be chosen; the distance is measured
        // against the targeter collider.
        return GameHelperPC2.calculate_closest_collision(m_targeter, list, float.MaxValue);
    }

    //called by the item magnet state, the collider might be partially clipping the claw and grabbing the wrong target
    public void center_on_closest_object<T>() where T : LootBase
    {
        // The exact runtime type must match, so loot whose type is a subclass of T is left out.
        List<WorldObject> list = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.FindAll(x => x.LootReference.GetType() == typeof(T));
        center_on_object(calculate_closest(list));
    }
    public void center_on_object(WorldObject target)
    {
        if (target == null) return;

        // Centering is accepted only from Idle or Moving; in any other state the call is ignored.
        if (m_state == RopeState.Idle || m_state == RopeState.Moving)
        {
            m_target_xz = new Vector2(target.Position.x, target.Position.z);
            set_state(RopeState.CenteringOnObject);
        }
    }

    //exit the rope out of the machine
    public void exit()
    {
        if (m_state == RopeState.Idle)
        {
            // Storing the current height lets Entering descend back to this same height once
            // exiting ends.
            m_original_y_value = m_transform.position.y;
            toggle_targeter(false);
            set_state(RopeState.Exiting);


        }
    }

    //called by the rest of the game to get how far this arm is in the lowering process
    public float get_percentage_traveled()
    {
        Vector2 lowering_point = new Vector2(m_halt_position.x, m_halt_position.z);
        float distancey = m_original_y_value - m_halt_position.y;
        float distancexz = Vector2.Distance(MachineManager.CurrentLogic.AcquisitionBinCenterXZ, lowering_point);

        // Guards the division when the rope halted at its start height directly above the bin
        // center; the result is then treated as complete.
        if (distancey + distancexz == 0) return 1;

        // Progress is the height regained plus the XZ distance moved from the halt point. For
        // example, a drop of 3 plus 4 to the bin gives a total of 7; having risen 2 and moved 1
        // gives 3/7 ≈ 0.43.
        float percentagey = Mathf.Abs(m_halt_position.y - m_transform.position.y);
        float percentagexz = Mathf.Abs(Vector2.Distance(lowering_point, XZ));
        float percentage = (percentagey + percentagexz) / (distancey + distancexz);
        return Mathf.Clamp(percentage, 0, 1f);
    }

    //used for the collision on the ground
    public void halt_lowering()
    {
        // Ignored outside Lowering, so repeated or late trigger hits change nothing.
        if (m_state == RopeState.Lowering)
        {
            // Copying the current height into m_target_y_value makes the height check in
            // update_lowering pass, which moves the rope to WaitingAtBottom.
            m_halt_position = m_transform.position;
            m_target_y_value = m_transform.position.y;
            m_distance_bottom_top = DistanceLeftToRaise;
            m_time_until_raise = m_raise_delay;
        }
    }

    public bool lower()
    {
        // Returns false so the caller knows no drop started over the bin.
        if (IsAboveBin)
        {
            return false;
        }

        //save position for later reference
        m_original_y_value = m_transform.position.y;
        m_target_y_value = float.NegativeInfinity;

        // Baseline for update_lowering's stretch test.
        m_starting_rope_distance = Vector3.Distance(m_transform.position, m_joints[m_joints.Length - 1].transform.position);

        toggle_targeter(false);
        set_state(RopeState.Lowering);

        return true;
    }

    //move the rope based on a x and y vector
    public void move(Vector2 move_direction)
    {
        if ((m_state == RopeState.Idle) || (m_state == RopeState.Moving))
        {
            // Dead zone on squared length. For example, (0.6, 0.5) gives 0.61 and moves, while
            // (0.5, 0.4) gives 0.41 and counts as released, dropping Moving back to Idle.
            if (move_direction.sqrMagnitude > 0.5f)
            {
                //internal set, claw will return same value from get
                if (m_state == RopeState.Idle)
                {
                    set_state(RopeState.Moving);
                }

                move_horizontally(move_direction, true);
            }
            else
            {
                if (m_state == RopeState.Moving)
                {
                    set_state(RopeState.Idle);
                }
            }

            // Runs on every call in Idle or Moving, keeping the targeter off only while the rope
            // is above the bin.
            toggle_targeter(!IsAboveBin);
        }
    }

    //moves the rope based on a movement amount
    private void move_horizontally(Vector2 move_direction, bool is_joystick_movement = false)
    {
        if (m_acceleration < 1)
        {
            // With a factor of 0.5, the ramp takes about 2 seconds to reach full speed after each
            // state change.
            m_acceleration += m_acceleration_factor * Time.deltaTime;
        }

        float speed = ((is_joystick_movement ? JoystickHorizontalSpeed : HorizontalSpeed) * Time.deltaTime) * m_acceleration;

        Vector3 new_position = Vector3.zero;
        // adjust_rope_height below replaces this y with the depth-based height.
        new_position.y = m_transform.position.y;

        //clamps the movement range between the ropes max travel distance
        new_position.x = Mathf.Clamp(m_transform.position.x + (move_direction.x * speed),
                                                                MachineManager.CurrentLogic.RopeLimitNearLowerLeftPosition.x,
                                                                MachineManager.CurrentLogic.RopeLimitFarUpperRightPosition.x);

        new_position.z = Mathf.Clamp(m_transform.position.z + (move_direction.y * speed),
                                                                MachineManager.CurrentLogic.RopeLimitNearLowerLeftPosition.z,
                                                                MachineManager.CurrentLogic.RopeLimitFarUpperRightPosition.z);
        m_transform.position = new_position;

        // Updated after every step, so the above-bin event fires as the rope crosses the bin's
        // edge.
        IsAboveBin = MachineManager.CurrentLogic.is_above_bin(new_position);

        //used for the boost, raises the rope an amount based on how far it is from the top of the collider
        adjust_rope_height();
    }

    //the rope moves a set distance to the target position, returns true if the rope has reached the target point
    private bool move_to_position(Vector2 position)
    {
        // Until it is within DISTANCE_THRESHOLD, each call takes one accelerated step toward the
        // target.
        if (Vector2.Distance(position, XZ) > DISTANCE_THRESHOLD)
        {
            Vector2 old_pos = XZ;
            Vector2 direction = position - XZ;

            // If clamping leaves the position unchanged, for example at a movement limit, the code
            // falls through to settling instead of stepping forever.
            move_horizontally(direction.normalized);
            //still moving towards the target
            if (!MathHelper.approximately(old_pos, XZ))
            {
                return false;
            }
        }

        // True only once the joint chain has settled or the settle timeout has passed.
        return test_for_equalibrium();
    }
    //rope states are changed so rope does not have to listen to when the claw has completed the lowering process
    private void on_claw_state_change_listener(ClawState claw_state)
    {
        switch (claw_state)
        {
            case ClawState.WaitingForReturn:
                // A claw waiting to return or to raise drives the rope straight into the matching
                // state.
                set_state(RopeState.ReturningToBin);
                break;
            case ClawState.WaitingForRaise:
                set_state(RopeState.Raising);
                break;
            case ClawState.Idle:
            case ClawState.ObjectLostOnReturn:
                // A rope that is already idle is left alone.
                if (m_state != RopeState.Idle)
                {
                    resolve_state();
                }
                break;
        }
    }

    private void on_machine_set_listener(MachineType current)
    {
        //calculates the remaining range of the movement
        m_movement_range = MachineManager.CurrentLogic.RopeLimitFarUpperRightPosition - MachineManager.CurrentLogic.RopeLimitNearLowerLeftPosition;

        // Resets to the origin, then sets the height for z 0 in the new machine's range.
        m_transform.position = Vector3.zero;
        adjust_rope_height();
        IsAboveBin = false;
        set_state(RopeState.Idle);
    }

    private void on_world_pause_listener()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.stop_sound(SoundType.RopeMovingHorizontal);
        MonoBehaviourSingleton<SoundManager>.Instance.stop_sound(SoundType.RopeMovingVertical);

        // Kinematic bodies are moved by code, so only physics-driven ones are put to sleep and
        // later woken.
        for (int i = 0; i < m_rigidbodies.Length; i++)
        {
            if (!m_rigidbodies[i].rigidbody.isKinematic)
            {
                m_rigidbodies[i].Sleep();
            }
        }
    }

    //Called on start rather than awake as the singletons need to be initialized 
    public void on_world_setup()
    {
        // These subscriptions and the boost lookups below must happen before speeds are read,
        // because the speed properties dereference both boosts.
        ClawLogic.on_claw_state_change_event += on_claw_state_change_listener;
        Main.on_world_pause_event += on_world_pause_listener;
        Main.on_world_unpause_event += on_world_unpause_listener;
        MachineManager.on_machine_set_event += on_machine_set_listener;

        m_fast_rope_boost = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(BoostType.FastRope);
        m_magnet_claw_boost = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(BoostType.MagnetClaw);
    }
    private void on_world_unpause_listener()
    {
        refresh_sounds();

        for (int i = 0; i < m_rigidbodies.Length; i++)
        {
            if (!m_rigidbodies[i].rigidbody.isKinematic)
            {
                m_rigidbodies[i].WakeUp();
            }
        }
    }

    private void refresh_sounds()
    {
        // Does nothing while paused; the unpause listener calls this again to restore sounds for
        // the current state.
        if (!Main.IsWorldPaused)
        {
            switch (m_state)
            {
                case RopeState.Idle:
                case RopeState.WaitingAtBottom:
                case RopeState.WaitingAtTop:
                case RopeState.WaitingAtBin:
                case RopeState.Wiggling:
                    MonoBehaviourSingleton<SoundManager>.Instance.stop_sound(SoundType.RopeMovingHorizontal);
                    MonoBehaviourSingleton<SoundManager>.Instance.stop_sound(SoundType.RopeMovingVertical);
                    break;
                case RopeState.Exiting:
                    MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.RopeExiting);
                    break;
                case RopeState.Raising:
                case RopeState.Lowering:
                    MonoBehaviourSingleton<SoundManager>.Instance.play_looping_sound(SoundType.RopeMovingVertical, true);
                    break;
                case RopeState.Moving:
                case RopeState.ReturningToBin:
                case RopeState.CenteringOnObject:
                    MonoBehaviourSingleton<SoundManager>.Instance.play_looping_sound(SoundType.RopeMovingHorizontal, true);
                    break;
            }
            // Because this runs on every state change, leaving Raising plays the deactivate sound.
            // An unpause while the previous state is still Raising plays it again.
            if (m_previous_state == RopeState.Raising)
            {
                MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.RopeRaisingDeactivate);
            }
        }
    }

    private void resolve_state()
    {
        //order of states
        //idle
        //moving
        //resolving_movemt
        //returning tobin

        //resolve back to raising if previous state is raising
        if (m_previous_state == RopeState.Raising)
        {
            // The outcome depends on the state before the current one; a claw that went idle while
            // the rope was raising resumes raising.
            this.set_state(RopeState.Raising);
        }
        //resolve back to moving after a slight delay
        else if (m_previous_state == RopeState.ReturningToBin)
        {
            // After a return to the bin, the rope travels m_resolve_distance toward the bin center
            // in ResolvingMovement before idling.
            this.set_state(RopeState.ResolvingMovement);
            m_remaining_resolve_distance = m_resolve_distance;
        }
        else
        {
            // Any other earlier state idles at once, with the targeter on unless the rope is above
            // the bin.
            toggle_targeter(!IsAboveBin);
            this.set_state(RopeState.Idle);
        }
    }
    private void set_state(RopeState new_state)
    {
        // Setting the same state again is a no-op: no resets, no sound change and no event.
        if (m_state != new_state)
        {
            m_equalibrim_reached = false;
            m_previous_state = m_state;
            // While a claw swap is pending, a request for Idle becomes Exiting, except right after
            // Entering, so a rope that has just entered can come to rest.
            m_state = MonoBehaviourSingleton<ClawManager>.Instance.PendingSwap && new_state == RopeState.Idle && m_previous_state != RopeState.Entering ? RopeState.Exiting : new_state;
            refresh_sounds();
            // Wiggle timing and the horizontal ramp restart with each new state.
            m_wiggle_t = 0;
            m_acceleration = 0;

            //catches listeners up with the rope, new path was created so rope can be built and then entered
            if (on_rope_state_change_event != null)
            {
                on_rope_state_change_event(m_state);
            }
        }
    }

    private bool test_for_equalibrium()
    {
        //increment timer to check if order has not been resolved within a certain time
        if (!m_equalibrim_reached)
        {
            // The timer keeps running across frames until settling succeeds or
            // EQUALIBRIUM_TIME_OUT passes.
            m_equalibrium_timer += Time.deltaTime;

            if (m_equalibrium_timer >= EQUALIBRIUM_TIME_OUT)
            {
                m_equalibrim_reached = true;
                m_equalibrium_timer = 0;
                return true;
            }

            //restructures the order of the rope
            for (int i = 1; i < m_joint_transforms.Length - 1; i++)
            {
                // Each inner joint moves part of the way toward the x and z of the joint before
                // it; the top joint and the claw end are not moved. At speed 1 and dt 0.02, 2% of
                // the gap closes per frame.
                float x = Mathf.Lerp(m_joint_transforms[i].position.x, m_joint_transforms[i - 1].position.x, Time.deltaTime * m_equalibrium_speed);
                float z = Mathf.Lerp(m_joint_transforms[i].position.z, m_joint_transforms[i - 1].position.z, Time.deltaTime * m_equalibrium_speed);

                m_joint_transforms[i].position = new Vector3(x, m_joint_transforms[i].position.y, z);
            }

            // The check includes the claw end, so the chain counts as settled only when it hangs
            // within 0.02 on x and z all the way down.
            for (int i = m_joint_transforms.Length - 1; i >= 1; i--)
            {
                if (Mathf.Abs(m_joint_transforms[i].position.x - m_joint_transforms[i - 1].position.x) > DEAD_ZONE_CENTERING)
                {
                    return false;
                }

                if (Mathf.Abs(m_joint_transforms[i].position.z - m_joint_transforms[i - 1].position.z) > DEAD_ZONE_CENTERING)
                {
                    return false;
                }
            }
            m_equalibrim_reached = true;
            m_equalibrium_timer = 0;
        }

        return true;
    }

    private void toggle_targeter(bool active)
    {
        m_targeter.gameObject.SetActive(active);

        if (!active)
        {
            // Turning the targeter off also clears the target flag on every spawned object.
            MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects.ForEach(x => x.untarget());
        }
    }

    #region Updates

    private void Update()
    {
        // Stays null until attach_to_claw runs, so the rope does nothing before that.
        if (m_joint_transforms != null)
        {
            // The line is redrawn even while paused; only the state work below is skipped.
            m_line_renderer.SetPosition(0, m_joint_transforms[0].position + FIRST_LINE_OFFSET);
            for (int i = 1; i < m_joint_transforms.Length; i++)
            {
                m_line_renderer.SetPosition(i, m_joint_transforms[i].position);
            }

            if (!Main.IsWorldPaused)
            {
                // Idle, Moving and the waiting states have no per-frame work here; Moving advances
                // only through calls to move.
                switch (m_state)
                {
                    case RopeState.Entering:
                        update_entering();
                        break;
                    case RopeState.Exiting:
                        update_exiting();
                        break;
                    case RopeState.Raising:
                        update_raising();
                        break;
                    case RopeState.Lowering:
                        update_lowering();
                        break;
                    case RopeState.ReturningToBin:
                        update_returning_to_bin();
                        break;
                    case RopeState.ResolvingMovement:
                        update_resolving_movement();
                        break;
                    case RopeState.Wiggling:
                        update_wiggling();
                        break;
                    case RopeState.CenteringOnObject:
                        update_centering_on_object();
                        break;
                }
            }
        }
    }

    private void update_resolving_movement()
    {
        Vector2 old_pos = XZ;
        Vector2 direction = MachineManager.CurrentLogic.AcquisitionBinCenterXZ - XZ;
        move_horizontally(direction.normalized);

        // Only distance actually covered counts. With 0.3 to resolve and 0.1 per frame, the rope
        // idles after three frames.
        m_remaining_resolve_distance -= Vector2.Distance(old_pos, XZ);


        if (m_remaining_resolve_distance <= 0.01f)
        {
            set_state(RopeState.Idle);
        }
    }

    //called when the claw grabs centers on the rope
    private void update_centering_on_object()
    {
        // Idles first, then raises on_rope_center_on_object_event, so listeners see the rope
        // already idle.
        if (move_to_position(m_target_xz))
        {
            set_state(RopeState.Idle);
            if (on_rope_center_on_object_event != null)
            {
                on_rope_center_on_object_event();
            }
        }
    }

    //lowers the arm down to its original position
    private void update_entering()
    {
        // Descends only after the chain settles, stopping at the height saved by exit.
        if (test_for_equalibrium())
        {
            m_transform.Translate(0, -VerticalSpeed * Time.deltaTime, 0);
            if (m_transform.position.y <= m_original_y_value)
            {
                set_state(RopeState.Idle);
            }
        }
    }

    private void update_exiting()
    {
        //gets to a a certain velocity before moving and idling
        if (test_for_equalibrium())
        {
            // Compares against a world height, rising until y reaches m_exit_distance.
            if (m_transform.position.y < m_exit_distance)
            {
                m_transform.Translate(0, VerticalSpeed * Time.deltaTime, 0);
            }
            else
            {
                // Waits for the claw end to stop swinging before entering again.
                if (m_joints[m_joints.Length - 1].rigidbody.velocity.sqrMagnitude <= VELOCITY_DEAD_ZONE)
                {
                    set_state(RopeState.Entering);
                }
            }
        }
    }

    private void update_lowering()
    {
        m_transform.Translate(0, -VerticalSpeed * Time.deltaTime, 0);
        float current_rope_distance = Vector3.Distance(m_transform.position, m_joints[m_joints.Length - 1].transform.position);

        // A change in root-to-claw length beyond the tolerance means the claw is blocked, so
        // lowering halts.
        if (Mathf.Abs(m_starting_rope_distance - current_rope_distance) > m_rope_halt_tolerance)
        {
            this.halt_lowering();
        }

        // Before a halt the target is negative infinity, so this passes only on the frame a halt
        // copies in the current height.
        if (m_transform.position.y <= m_target_y_value)
        {
            set_state(RopeState.WaitingAtBottom);
        }
    }
    private void update_raising()
    {

        // Waits out the raise delay set by halt_lowering before climbing.
        if (m_time_until_raise <= 0)
        {
            if (m_transform.position.y < m_original_y_value)
            {
                m_transform.Translate(0, VerticalSpeed * Time.deltaTime, 0);
            }
            else
            {
                // Snaps to the exact original height to remove the overshoot from the last step.
                m_transform.position = new Vector3(m_transform.position.x, m_original_y_value, m_transform.position.z);
                m_distance_bottom_top = 0;

                //wiggle on the way up
                if (ClawManager.Current.IsHoldingSomething)
                {
                    // A claw holding something wiggles at the top; an empty claw re-enables
                    // targeting and idles.
                    m_remaning_wiggles = m_wiggle_count;
                    set_state(RopeState.Wiggling);
                }
                else
                {
                    toggle_targeter(true);
                    set_state(RopeState.Idle);
                }
            }
        }
        else
        {
            m_time_until_raise -= Time.deltaTime;
        }
    }

    //called by claw once claw has started grabbing an object
    private void update_returning_to_bin()
    {

        // Arrival plus settling over the bin center moves the rope to WaitingAtBin.
        if (move_to_position(MachineManager.CurrentLogic.AcquisitionBinCenterXZ))
        {
            set_state(RopeState.WaitingAtBin);
        }
    }

    private void update_wiggling()
    {
        wiggle(m_wiggle_duration, m_wiggle_amount);
        // With m_wiggle_count 0, the wiggle step runs once and the rope moves straight on to
        // WaitingAtTop.
        if (m_remaning_wiggles == 0)
        {
            set_state(RopeState.WaitingAtTop);
        }
    }

    private void wiggle(float duration, float amount)
    {
        // set_state zeroes m_wiggle_t, so the first period keeps the previous direction; a new
        // direction is drawn only after each full duration.
        if (m_wiggle_t > duration)
        {
            m_remaning_wiggles--;
            m_wiggle_t = 0;
            // Negates a direction that points with the previous one, so each new wiggle heads away
            // from the last.
            m_wiggle_direction = UnityEngine.Random.insideUnitCircle;

            //prevents the claw goes in opposite directions
            if (Vector2.Dot(m_wiggle_direction, m_last_wiggle_direction) > 0)
            {
                m_wiggle_direction = -m_wiggle_direction;
            }

            m_last_wiggle_direction = m_wiggle_direction;

            m_wiggle_direction *= amount;
        }

        // Moves in local x and z at the scaled direction, measured per second.
        m_transform.Translate(m_wiggle_direction.x * Time.deltaTime, 0, m_wiggle_direction.y * Time.deltaTime);

        m_wiggle_t += Time.deltaTime;
    }
    #endregion


}
