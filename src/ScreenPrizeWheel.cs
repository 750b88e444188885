/*
 * Runs a prize wheel screen. The player can press the spin button or drag the wheel around its
 * center, and a long enough drag starts a paid spin. spin charges one spin token or, failing that,
 * the premium-currency cost. It then asks PrizeWheelLogic for the winning slot and starts
 * spin_coroutine, which turns the wheel whole rotations plus the offset to that slot while easing
 * the speed down. fanfare_coroutine then awards resource loot through flyoffs or the jackpot
 * widget, or shows the prize popup. The popup, jackpot and flyoff completion handlers reset the
 * screen through WheelSpinOver and raise on_prize_wheel_complete_event. A non-null m_winning_slot
 * marks a spin in progress, and Direction and CurrentSpeed are shared by the input handler and
 * both coroutines.
 */
using UnityEngine;
using System;
using System.Collections;

/**
* Screen for displaying and managing functionality of the prize wheel.
*/
public class ScreenPrizeWheel : ScreenBase
{
    /// <summary>
    /// Largest change in degrees between two drag events that still counts as motion. Larger jumps,
    /// such as the wrap Atan2 makes between 180 and -180, are left out of m_angles_rotated and
    /// Direction.
    /// </summary>
    private const float DELTA_LIMIT = 45.0f;

    /// <summary>
    /// Event broadcast when the spin is complete.
    /// </summary>
    public static event Action on_prize_wheel_complete_event;

    /// <summary>
    /// Event broadcast when the player hits the spin or jackpot buttons.
    /// </summary>
    public static event Action<LootBase, bool> on_prize_wheel_spin_event;

    /// <summary>
    /// Layout data. Used by the editor to save visual and oddity data for use at runtime.
    /// </summary>
    [Serializable]
    public class Layout
    {
        /// <summary>
        /// Themes copied from the first slot only; load_layout gives this same array to every slot.
        /// </summary>
        [SerializeField] public SlotPrizeWheel.VisualTheme[] m_slot_themes;
        /// <summary>
        /// One slot type per slot, in the order get_sorted_component_list returns the slots.
        /// </summary>
        [SerializeField] public PrizeWheelSlotType[] m_slot_types;
    }

	[SerializeField] MachineType    m_machine_type = 0;

    [SerializeField] Collider       m_input_collider = null;

    /// <summary>
    /// Indexed by (int)MachineType; editor_cache_layout pads the list with nulls so that the index
    /// exists.
    /// </summary>
    [HideInInspector]
    [SerializeField] System.Collections.Generic.List<Layout> m_layouts = new System.Collections.Generic.List<Layout>();
    /// <summary>
    /// spin_coroutine picks a whole number of turns between m_min_rotations and m_max_rotations,
    /// both included.
    /// </summary>
    [Range(1.0f, 20.0f)]
    [SerializeField] int            m_min_rotations = 1;
    [Range(1.0f, 20.0f)]
    [SerializeField] int            m_max_rotations = 1;
    [Range(-1.0f, 1.0f)]
    [SerializeField] int            m_default_direction = 1;
    [SerializeField] UITweener[]    m_tweens_glow = null;
    [SerializeField] WidgetPrizeWheelInfo m_info_large = null;
    [SerializeField] WidgetPrizeWheelInfo m_info_small = null;
    [SerializeField] WidgetJackpot  m_jackpot = null;
    [SerializeField] Choreography   m_choreography_zoom_in = null;
    [SerializeField] Choreography   m_choreography_zoom_out = null;
    [SerializeField] Transform      m_wheel_transform = null;
    /// <summary>
    /// Seconds fanfare_coroutine waits before showing the popup for non-resource loot.
    /// </summary>
    [SerializeField] float          m_popup_wait = 0.0f;
    /// <summary>
    /// Speed in degrees per second for button spins, and the top of the ease in spin_coroutine.
    /// </summary>
    [SerializeField]
    [Range(100.0f, 900.0f)]
    float m_default_speed = 0.0f;
    /// <summary>
    /// Smallest per-frame step in degrees, so the wheel keeps moving and the coroutines finish even
    /// when the speed is near zero.
    /// </summary>
    [SerializeField]
    [Range(0.1f, 10.0f)]
    float m_min_delta = 0.0f;
    /// <summary>
    /// Total degrees a drag must cover to count as a spin; shorter drags only coast under friction.
    /// </summary>
    [Range(1.0f, 180.0f)]
    [SerializeField] float          m_angle_requirement = 0.0f;
    /// <summary>
    /// Degrees per second of speed that friction_coroutine removes each second.
    /// </summary>
    [SerializeField]
    [Range(1.0f, 200.0f)]
    float m_friction_wind_down = 0.0f;

    /// <summary>
    /// Set by a successful spin and cleared by WheelSpinOver and show_info_large; while it is set,
    /// drag input is ignored and slot changes beep and glow.
    /// </summary>
    SlotPrizeWheel  m_winning_slot = null;
    SlotPrizeWheel[] m_slots = null;
    bool            m_zoomed_in = false;
    /// <summary>
    /// Time.time when a drag began on the wheel collider, or -1 when the touch began elsewhere or
    /// the drag has been released.
    /// </summary>
    float           m_time_scrubbing_started = 0.0f;
    float           m_last_angle = 0.0f;
    bool            m_friction_coroutine_active = false;

    float       m_degrees_per_slot  = 0.0f;
    /// <summary>
    /// Difference between the touch angle and the wheel's angle at touch start, so the wheel
    /// follows the finger without jumping.
    /// </summary>
    float       m_base_angle        = 0.0f;
    /// <summary>
    /// Sum of the absolute drag deltas in degrees, used for both the spin requirement and the
    /// release speed.
    /// </summary>
    float       m_angles_rotated    = 0.0f;

    /// <summary>
    /// Slot under the marker at the previous update, kept so a change of slot can be detected.
    /// </summary>
    int         m_last_slot_index   = -1;

    protected override void Awake()
    {
        base.Awake();

        // Each slot's Index matches its place in m_slots, which spin_coroutine uses to compute the
        // target angle.
        m_slots = SortingHelper.get_sorted_component_list<SlotPrizeWheel>(m_wheel_transform.gameObject, false);
        for (int i = 0; i < m_slots.Length; ++i)
        {
            m_slots[i].Index = i;
        }

        // Determine the number of degrees between each slot.
        m_degrees_per_slot = 360.0f / m_slots.Length;

        // Popup dismissal and jackpot completion drive the reset after a spin.
        PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;

        WidgetJackpot.on_jackpot_choreography_complete_event += on_jackpot_choreography_complete_listener;
        WidgetJackpot.on_jackpot_dismiss_complete_event      += on_jackpot_dismiss_complete_listener;
    }   
    
    /// <summary>
    /// Clears all the 'glow' tweens playing, or any slot that may have already glowed.
    /// </summary>
    private void clear_glow()
    {
        UIHelper.reset_tweens(m_tweens_glow);

        foreach (SlotPrizeWheel slot in m_slots)
        {
            slot.IsHighlighted = false;
        }
    }

    /// <summary>
    /// Same as on_spin_click, but lets the caller choose the landing slot; -1 leaves the choice to
    /// PrizeWheelLogic.
    /// </summary>
    public void debug_spin(int slot_index = -1)
    {
        Direction = m_default_direction;
        CurrentSpeed = m_default_speed;
        spin(slot_index);
    }

    /// <summary>
    /// Editor exposure for caching the layout of the current machine type.
    /// </summary>
    public void editor_cache_layout()
    {
        SlotPrizeWheel[] slots = SortingHelper.get_sorted_component_list<SlotPrizeWheel>(m_wheel_transform.gameObject, false);
        if (slots.Length > 0)
        {
            Layout layout = new Layout();
            layout.m_slot_types = new PrizeWheelSlotType[slots.Length];
            layout.m_slot_themes = new SlotPrizeWheel.VisualTheme[slots[0].Themes.Length];
            for (int i = 0; i < layout.m_slot_themes.Length; ++i)
            {
                layout.m_slot_themes[i] = new SlotPrizeWheel.VisualTheme(slots[0].Themes[i]);
            }

            for (int i = 0; i < slots.Length; ++i)
            {
                layout.m_slot_types[i] = slots[i].PrizeWheelSlotType;
            }

            int index = (int)m_machine_type;
            // Pads with nulls so m_layouts[index] exists. For example, index 2 on an empty list
            // adds three nulls and then entry 2 is replaced. Existing entries are kept.
            for (int i = 0; i <= index; ++i)
            {
                if (m_layouts.Count <= i)
                {
                    m_layouts.Add(null);
                }
            }

            m_layouts[index] = layout;
        }
    }

    /// <summary>
    /// Plays the fanfare animations, sounds, and glow when winning.
    /// </summary>
    private IEnumerator fanfare_coroutine()
    {
        UIHelper.play_tweens(m_tweens_glow, true, true);
        // Resource loot is awarded here; any other loot was registered with PopupPrizeWheel in
        // spin and is shown by the popup.
        LootPrizeWheelResource resource = m_winning_slot.Loot as LootPrizeWheelResource;

        if (resource != null)
        {            
            show_resource_flyoffs(resource);
        }
        else
        {
            // After the wait, input comes back and on_popup_dismiss_listener finishes the round.
            yield return(new WaitForSeconds(m_popup_wait));
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPrizeWheel>().show();
            UIManager.HUDTop.enable_input(this);
            enable_input(this);

        }
        yield return (null);
    }

    /// <summary>
    /// Bleeds off quantum speed over time.
    /// </summary>
    private IEnumerator friction_coroutine()
    {
        // Only one friction loop runs at a time. Clearing m_friction_coroutine_active, as
        // on_input_listener does before spinning, stops a running loop on its next frame.
        if (!m_friction_coroutine_active)
        {
            m_friction_coroutine_active = true;
            while (m_friction_coroutine_active && CurrentSpeed > 0.0f)
            {
                // At 300 degrees per second and a 0.02 s frame the step is 6 degrees. The
                // m_min_delta floor keeps the wheel creeping until the speed falls to zero.
                float delta = Mathf.Clamp(CurrentSpeed * Time.deltaTime, m_min_delta, 180.0f);
                m_wheel_transform.Rotate(0.0f, 0.0f, delta * Direction);

                // Linear decay; once the speed is no longer positive, the loop ends.
                CurrentSpeed -= Time.deltaTime * m_friction_wind_down;

                update_sounds_and_glow();
                yield return (new WaitForEndOfFrame());
            }
            m_friction_coroutine_active = false;
        }
    }

    /// <summary>
    /// Returns the slot that is closest to the marker.
    /// </summary>
    private int get_current_index()
    {
        // Turns the wheel's z angle (0 to 360) into the nearest slot. With 8 slots, 100 degrees
        // gives 2.22, which rounds to 2, and 350 degrees gives 7.78, which rounds to 8; the modulo
        // wraps that to 0.
        return (Mathf.RoundToInt(m_slots.Length * m_wheel_transform.rotation.eulerAngles.z / 360.0f) % m_slots.Length);
    }

    /// <summary>
    /// Provides the slot type for the slot at the given index.
    /// </summary>
    public PrizeWheelSlotType get_slot_type(int slot_index)
    {
        // An index outside m_slots gives Invalid.
        if (!GameHelper.is_index_valid(m_slots, slot_index))                                return (PrizeWheelSlotType.Invalid);
        return (m_slots[slot_index].PrizeWheelSlotType);
    }

    /// <summary>
    /// Loads layout data depending upon the current machine type.
    /// </summary>
    public void load_layout()
    {
        // Does nothing when there is no layout for this machine type. Slots beyond m_slot_types
        // keep their current values.
        if (GameHelper.is_index_valid(m_layouts, (int)m_machine_type))
        {
            SlotPrizeWheel[] slot_transforms = SortingHelper.get_sorted_component_list<SlotPrizeWheel>(m_wheel_transform.gameObject, false);
            for (int i = 0; i < slot_transforms.Length; ++i)
            {
                Layout layout = m_layouts[(int)m_machine_type];
                if (GameHelper.is_index_valid(layout.m_slot_types, i)               &&
                    layout.m_slot_themes != null)
                {
                    slot_transforms[i].Themes                = layout.m_slot_themes;
                    slot_transforms[i].PrizeWheelSlotType    = layout.m_slot_types[i];
                }
            }
        }
    }

    public override bool navigate_backwards()
    {
        // Back dismisses the jackpot only after its choreography has finished; otherwise the base
        // handling runs.
        if (m_jackpot.gameObject.activeSelf && m_jackpot.ChoreographyComplete)
        {
            m_jackpot.dismiss();
            return (true);
        }

        return (base.navigate_backwards());
    }

    /// <summary>
    /// Perform any pre-closed operations.
    /// </summary>
    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();
        // Undoes the input subscription and the music duck set up in on_show_start.
        InputHandler.on_input_event              -= on_input_listener;
        MonoBehaviourSingleton<SoundManager>.Instance.lift_music(0.0f);
    }

    /// <summary>
    /// Called through wait_to_call once the flyoffs' duration has passed.
    /// </summary>
    private void on_flyoffs_complete()
    {
        show_info_small();
        if (on_prize_wheel_complete_event != null)
        {
            on_prize_wheel_complete_event();
        }
    }

    private void on_input_listener(InputEventData data)
    {
        // Drags are ignored while input is disabled or a spin result is pending.
        if (!InputDisabled && m_winning_slot == null)
        {
            // On release of a valid drag, speed is degrees dragged per second, so 90 degrees over
            // 0.5 s gives 180. A drag that meets m_angle_requirement becomes a paid spin at that
            // speed; a shorter one coasts under friction.
            if (data.Phase == TouchPhase.Ended && m_time_scrubbing_started > 0.0f)
            {
                CurrentSpeed = m_angles_rotated / (Time.time - m_time_scrubbing_started);
                // -1 marks the drag as over, so later events skip the scrub handling.
                m_time_scrubbing_started = -1.0f;
                if (Mathf.Abs(m_angles_rotated) >= m_angle_requirement)
                {
                    m_angles_rotated = 0.0f;
                    m_friction_coroutine_active = false;
                    spin();
                }
                else
                {
                    StartCoroutine(friction_coroutine());
                }
            }
            else
            {
                // A drag starts only when the touch begins on the wheel collider.
                if (data.Phase == TouchPhase.Began)
                {
                    // This is not wrong determining if the hover object is the input collider.
                    //      Since the wheel rotates, so will the collider, but the hover object is set at the time that
                    //      the touch began.
					if (UICamera.hoveredObject.collider == m_input_collider)
					{
                        Vector2 pos_bounds;
                        Vector3 wheel_world_to_screen_point = UICamera.mainCamera.WorldToScreenPoint(m_wheel_transform.position);
                        pos_bounds                          = data.CurrentTouchPosition - new Vector2(wheel_world_to_screen_point.x, wheel_world_to_screen_point.y);
                        m_base_angle                        = Mathf.Atan2(pos_bounds.y, pos_bounds.x) * Mathf.Rad2Deg;
                        m_base_angle                        -= Mathf.Atan2(m_wheel_transform.right.y, m_wheel_transform.right.x) * Mathf.Rad2Deg;
                        // Sentinel so that the first move adds no delta.
                        m_last_angle                        = float.MaxValue;
                        m_time_scrubbing_started            = Time.time;
                    }
                    else
                    {
                        m_time_scrubbing_started = -1.0f;
                    }
                    // Any new touch sets the speed to zero, which also ends a coasting friction
                    // loop.
                    m_angles_rotated    = 0.0f;
                    CurrentSpeed        = 0.0f;

                    clear_glow();
                }

                if (m_time_scrubbing_started != -1.0f)
                {
                    if (data.Phase == TouchPhase.Ended)
                    {
                        // This branch runs only when the start time is not positive, so it sets
                        // the start time to zero and clears the drag total.
                        m_time_scrubbing_started = m_time_scrubbing_started > 0.0f ? Time.time : 0.0f;
                        m_angles_rotated = 0.0f;
                    }
                    else if (data.Phase == TouchPhase.Moved && m_time_scrubbing_started > 0.0f)
                    {
                        Vector2 pos_bounds;
                        Vector3 wheel_world_to_screen_point = UICamera.mainCamera.WorldToScreenPoint(m_wheel_transform.position);
                        pos_bounds                          = data.CurrentTouchPosition - new Vector2(wheel_world_to_screen_point.x, wheel_world_to_screen_point.y);
                        float angle                         = Mathf.Atan2(pos_bounds.y, pos_bounds.x) * Mathf.Rad2Deg - m_base_angle;
                        m_wheel_transform.rotation          = Quaternion.AngleAxis(angle, Vector3.forward);

                        // The delta is positive when the angle decreased. For example, going from
                        // 30 to 20 gives 10, so Direction becomes -1 and 10 is added to the total.
                        float delta_angle   = m_last_angle == float.MaxValue ? 0.0f : m_last_angle - angle;
                        if (Mathf.Abs(delta_angle) < DELTA_LIMIT)
                        {
                            Direction  = delta_angle > 0.0f ? -1 : 1;
                            m_angles_rotated    += Mathf.Abs(delta_angle);
                        }
                        m_last_angle        = angle;
                    }
                    // m_winning_slot is null here, so this only records the current slot index.
                    update_sounds_and_glow();
                }
            }
        }
    }

    private void on_jackpot_choreography_complete_listener()
    {
        // The top HUD gets input back once the jackpot animation ends; the round finishes when the
        // jackpot is dismissed.
        UIManager.HUDTop.enable_input(this);
    }

    private void on_jackpot_dismiss_complete_listener()
    {
        show_info_small();
        if (on_prize_wheel_complete_event != null)
        {
            on_prize_wheel_complete_event();
        }
    }

    /// <summary>
    /// Processes dismissal handling for the given popup.
    /// </summary>
    protected override void on_popup_dismiss_listener(PopupBase popup)
    {
        base.on_popup_dismiss_listener(popup);

        PopupPrizeWheel popup_prize_wheel = popup as PopupPrizeWheel;
        if (popup_prize_wheel != null)
        {
            // Both branches end in WheelSpinOver; zoom_out also clears the glow.
            if (popup_prize_wheel.SpinAgain)			
            {
                MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeWheel>().show_info_small();
            }
            else
            {
                zoom_out();
            }

            // Raised whether or not the player chose to spin again.
            if (on_prize_wheel_complete_event != null)
            {
                on_prize_wheel_complete_event();
            }
        }
    }

    /// <summary>
    /// Listens for popup show events.
    /// </summary>
    protected override void on_popup_show_listener(PopupBase popup)
    {
        base.on_popup_show_listener(popup);
        // Showing any popup hides the jackpot widget.
        m_jackpot.dismiss();
    }

    public void on_share_click()
    {
        m_jackpot.dismiss();
        try_post_to_feed();
    }

    /// <summary>
    /// Perform any special operations before show starts.
    /// </summary>
    protected override void on_show_start()
    {
        base.on_show_start();

        // The machine type is read before load_layout so the slot themes match the current
        // machine.
        MachineType = MachineManager.CurrentMachineType;

        load_layout();

        UIHelper.reset_tweens(m_tweens_glow);
        NGUITools.SetActive(m_info_small, false);

        show_info_large();

        // Puts slot 0 under the marker; spin_coroutine relies on the same starting angle.
        m_wheel_transform.rotation = Quaternion.identity;

        // Balanced by the removal in on_dismiss_start.
        InputHandler.on_input_event += on_input_listener;
        MonoBehaviourSingleton<SoundManager>.Instance.duck_music(0.0f);

        refresh();
    }

    public void on_spin_click()
    {
        Direction = m_default_direction;
        CurrentSpeed = m_default_speed;
        spin();
    }

    protected override void post_to_feed(string picture_name, string post_name, string description, FeedPostType type)
    {
        // Ignores its arguments and always posts the fixed jackpot picture and text.
        base.post_to_feed(SocialManager.PICTURE_NAME_JACKPOT, "Jackpot!", "I hit the Jackpot on the Prize Wheel!", FeedPostType.Jackpot);
    }

    /// <summary>
    /// Refresh the data in this screen.
    /// </summary>
    public override void refresh()
    {
        base.refresh();

        m_jackpot.dismiss();
        clear_glow();
    }

    private void show_info_large()
    {
        m_winning_slot = null;
        MonoBehaviourSingleton<PrizeWheelLogic>.Instance.determine_quantities(m_slots);
        m_info_large.show(MonoBehaviourSingleton<PrizeWheelLogic>.Instance.CostPerSpin, true);
    }

    private void show_info_small()
    {
        WheelSpinOver();        
    }

    private void WheelSpinOver()
    {        
        m_winning_slot = null;
        MonoBehaviourSingleton<PrizeWheelLogic>.Instance.determine_quantities(m_slots);
        // Unlike show_info_large, this passes false to show.
        m_info_large.show(MonoBehaviourSingleton<PrizeWheelLogic>.Instance.CostPerSpin, false);
        
        // Restores the input and the spin button that spin disabled; clearing m_winning_slot lets
        // drags work again.
        UIManager.HUDTop.enable_input(this);
        enable_input(this);
        m_info_large.enableButton();
    }

    private void show_resource_flyoffs(LootPrizeWheelResource prize_wheel_resource)
    {
        UIManager.HUDTop.unpause_all_widgets();

        // Grants the resource before choosing how to present it.
        prize_wheel_resource.on_acquisition(AcquisitionType.PrizeWheel);
        RewardResource reward = prize_wheel_resource.AcquisitionReward;

        if (reward.ResourceType == PlayerResourceType.CurrencyPremium)
        {
            // Premium currency goes to the jackpot widget instead of flyoffs; the round ends in
            // on_jackpot_dismiss_complete_listener.
            m_jackpot.show(reward.Amount);
            m_winning_slot.IsHighlighted = false;
        }
        else
        {
            MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.RareItemSpawned);
            // Resource types other than limited or primary currency get no flyoffs and complete
            // after a zero wait.
            float wait_time = 0.0f;
            if (reward.ResourceType == PlayerResourceType.CurrencyLimited)
            {
                wait_time = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffScreenCurrencyLimited>(reward.Amount, 0.0f, m_winning_slot.WidgetAttach, show_text: false);
            }
            else if (reward.ResourceType == PlayerResourceType.CurrencyPrimary)
            {
                wait_time = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffScreenCurrencyPrimary>(reward.Amount, 0.0f, m_winning_slot.WidgetAttach, show_text: false);
            }
            GameHelper.wait_to_call(this, on_flyoffs_complete, wait_time);
        }
    }

    /// <summary>
    /// Spins the wheel.
    /// </summary>
    /// <param name="slot_index">The slot to land on. (-1) indicates random.</param>
    private void spin(int slot_index = -1)
    {
        clear_glow();

        // Read before charging: true when a spin token was available, which the first
        // remove_amount then uses.
        bool     was_free = MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.PrizeWheelSpin, 1);

        // Because of short-circuit evaluation, premium currency is charged only if removing a
        // token fails; if both fail, no spin happens.
        if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.PrizeWheelSpin, 1, PlayerResourceSource.PrizeWheel)                                              ||
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.CurrencyPremium, MonoBehaviourSingleton<PrizeWheelLogic>.Instance.CostPerSpin, PlayerResourceSource.PrizeWheel))
        {
            // Determine the winning slot.
            m_winning_slot = MonoBehaviourSingleton<PrizeWheelLogic>.Instance.determine_slot(m_slots, slot_index);

            if (m_winning_slot != null)
            {
                // Non-resource loot is registered now so the popup in fanfare_coroutine can show
                // it.
                if (!(m_winning_slot.Loot is LootPrizeWheelResource))
                {
                    MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPrizeWheel>().register(m_winning_slot.Loot);
                }

                // Locks the HUD, this screen and the spin button, and closes open popups for the
                // length of the spin.
                UIManager.HUDTop.disable_input(this);
                MonoBehaviourSingleton<PopupManager>.Instance.dismiss_all();
                disable_input(this);
                m_info_large.disableButton();

                StartCoroutine(spin_coroutine());

                // Reports the loot and whether a token paid for the spin.
                if (on_prize_wheel_spin_event != null)
                {
                    on_prize_wheel_spin_event(m_winning_slot.Loot, was_free);
                }
            }
        }
    }

    /// <summary>
    /// Animates the wheel spinning, then switches to the fanfare phase.
    /// </summary>
    private IEnumerator spin_coroutine()
    {
        // Rotation restarts from identity, so the target angle is measured from slot 0 at the
        // marker.
        m_wheel_transform.rotation = Quaternion.identity;

        float rotations = UnityEngine.Random.Range(m_min_rotations, m_max_rotations + 1);
        // With 8 slots (45 degrees each), 3 turns and winning index 2, a positive direction gives
        // 1080 + 90 = 1170 degrees. A negative direction gives 1080 + 6 × 45 = 1350 degrees turned
        // backwards, which lands on the same 90 degrees.
        float degrees   = rotations * 360.0f + (Direction > 0 ? m_winning_slot.Index : m_slots.Length - m_winning_slot.Index) * m_degrees_per_slot;

        float remaining = degrees;
        
        // Stops within one degree of the target; the last steps use the m_min_delta floor.
        while (remaining > 1.0f)
        {
            float delta = Mathf.Clamp(CurrentSpeed * Time.deltaTime, m_min_delta, 180.0f);
            m_wheel_transform.Rotate(0.0f, 0.0f, delta * Direction);
            remaining -= delta;

            // Speed eases linearly from m_default_speed toward 0.1 as the remaining angle shrinks.
            // After the first frame this replaces any speed that came from a drag.
            CurrentSpeed = Mathf.Lerp(0.1f, m_default_speed, remaining / degrees);
            update_sounds_and_glow();
            yield return (new WaitForEndOfFrame());
        }

        StartCoroutine(fanfare_coroutine());
    }

    /// <summary>
    /// Listens for slot changes while the wheel is spinning in order to play sounds.
    /// </summary>
    private void update_sounds_and_glow()
    {
        int slot_index = get_current_index();
        if (m_last_slot_index != slot_index)
        {
            if (m_winning_slot != null)
            {
                // Beeps only while a spin result is pending, once per slot change.
                MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.FlapperBeep);
            }
        }

        if (m_winning_slot != null)
        {
            // Handles glow outside of the main coroutine to allow the user to manually 
            //      look at which slots they end on.
            for (int i = 0; i < m_slots.Length; ++i)
            {
                m_slots[i].IsHighlighted = i == slot_index;
            }
        }
        m_last_slot_index = slot_index;
    }

    /// <summary>
    /// Clears the glow and returns the screen to its state for the next spin.
    /// </summary>
    private void zoom_out()
    {        
        clear_glow();

        WheelSpinOver();
    }

    public float CurrentSpeed
    {
        get;
        private set;
    }

    public int Direction
    {
        get;
        private set;
    }

    public MachineType MachineType
    {
        get { return m_machine_type; }
        private set { m_machine_type = value; }
    }

    public int NumSlots
    {
        get { return (m_slots.Length); }
    }


    public Transform TransformButtonSpin
    {
        get
        {
            if (m_info_large.gameObject.activeSelf)
            {
                return (m_info_large.TransformButtonSpin);
            }

            return (m_info_small.TransformButtonSpin);
        }
    }
}
