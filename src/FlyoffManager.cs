/*
 * Pools, spawns and tracks animated flyoffs, parenting each under a panel chosen by its depth.
 * Flyoff subclasses register a duration, a resource and bonus status per type. show_flyoff draws
 * an instance from the per-type pool or instantiates one, records it as active by type and by
 * resource, and plays it. The static dismiss event feeds finished flyoffs back: they leave both
 * active lists and return to the pool. show_resource_flyoffs builds on this to send a batch of
 * coins from a start point to a HUD widget, pause the widget until the first coin lands, and show
 * a rising text once the batch is done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlyoffManager : MonoBehaviourSingleton<FlyoffManager>
{
    /// <summary>
    /// Follows the claw in show_claw_resource_flyoffs, where its transform is the start point of
    /// the claw coins; that method switches it on for a batch and off again after the batch's
    /// duration.
    /// </summary>
    [SerializeField] private TransformTracker                           m_claw_tracker                  = null;
    [SerializeField] private UnityEngine.Transform                       m_panel_transform_popups        = null;
    [SerializeField] private UnityEngine.Transform                       m_panel_transform_screens       = null;
    [SerializeField] private UnityEngine.Transform                       m_panel_transform_world         = null;
    /// <summary>
    /// Gap between the show delays of consecutive flyoffs in a batch, also added once per flyoff to
    /// a batch's duration.
    /// </summary>
    [SerializeField] private float                                      m_spawn_delay                   = 0f;
    /// <summary>
    /// Extra show delay given only to the text of a type registered as bonus.
    /// </summary>
    [SerializeField] private float                                      m_bonus_text_delay              = 0f;
    [SerializeField] private float                                      m_count_exponent                = 0f;
    [SerializeField] private int                                        m_count_max                     = 0;
    [SerializeField] private int                                        m_count_linear_cap              = 0; // the maximum number of 3D coins spawned linearly, before transitioning to a power curve
    [SerializeField] private int                                        m_total_resource_max            = 0; // the maximum number of active flyoffs

    /// <summary>
    /// Filled in Awake; every lookup by FlyoffDepth, including those in the dismiss listener and
    /// toggle_depth, needs all three depths present.
    /// </summary>
    private Dictionary<FlyoffDepth, UnityEngine.Transform>              m_panel_transforms              = new Dictionary<FlyoffDepth, UnityEngine.Transform>();
    /// <summary>
    /// One flyoff's duration per type, written by register_duration; get_flyoff_duration returns -1
    /// for a type that has none.
    /// </summary>
    private Dictionary<Type, float>                                     m_durations                     = new Dictionary<Type, float>();
    /// <summary>
    /// Idle instances per runtime type, refilled by the dismiss listener; show_flyoff takes from
    /// the front of the list.
    /// </summary>
    private Dictionary<Type, List<FlyoffBase>>                          m_flyoff_pool                   = new Dictionary<Type, List<FlyoffBase>>();
    /// <summary>
    /// Types listed here get the bonus string and m_bonus_text_delay for their text.
    /// </summary>
    private List<Type>                                                  m_bonus_types                   = new List<Type>();
    private Dictionary<PlayerResourceType, List<FlyoffBase>>            m_active_flyoffs_resource        = new Dictionary<PlayerResourceType, List<FlyoffBase>>(); // a collection of all active flyoffs by resource
    private Dictionary<Type, List<FlyoffBase>>                          m_active_flyoffs                = new Dictionary<Type, List<FlyoffBase>>(); // a collection of all active flyoffs by type
    /// <summary>
    /// Types without an entry are not counted by resource, and show_resource_flyoffs returns -1 for
    /// them.
    /// </summary>
    private Dictionary<Type, PlayerResourceType>                        m_flyoff_to_player_resource     = new Dictionary<Type, PlayerResourceType>();

    public static readonly UnityEngine.Vector3                          HIDDEN_SCALE                    = new UnityEngine.Vector3(0.0001f, 0.0001f, 0.0001f);

#region MonoBehaviourSingleton

    /// <summary>
    /// Sets the singleton and fills the depth-to-panel map before any lookup, then listens to the
    /// static dismiss event, which reaches this listener for any flyoff.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        m_panel_transforms[FlyoffDepth.Popups]      = m_panel_transform_popups;
        m_panel_transforms[FlyoffDepth.Screens]     = m_panel_transform_screens;
        m_panel_transforms[FlyoffDepth.World]       = m_panel_transform_world;

        FlyoffBase.on_dismiss_event += on_flyoff_dimsiss_listener;
    }

#endregion

    /// <summary>
    /// Linear up to m_count_linear_cap, then the cap plus the excess raised to m_count_exponent,
    /// rounded up and limited to m_count_max. With cap 10, exponent 0.5 and max 20: 5 gives 5, 46
    /// gives 6 + 10 = 16, 110 gives 10 + 10 = 20. Amounts at or below the cap skip the m_count_max
    /// limit.
    /// </summary>
    private int get_flyoff_count(int amount)
    {
        return amount <= m_count_linear_cap ? amount : Mathf.Min(Mathf.CeilToInt(Mathf.Pow(amount - m_count_linear_cap, m_count_exponent)) + m_count_linear_cap, m_count_max);
    }

    /// <summary>
    /// Returns one flyoff's registered duration plus one spawn delay per flyoff the amount maps to;
    /// duration 1.5, a count of 4 and delay 0.1 give 1.9. An unknown type is first given a pooled
    /// instance, and if it still has no duration, -1 is returned.
    /// </summary>
    public float get_flyoff_duration<T>(int amount = 1) where T:FlyoffBase
    {
        if (!m_durations.ContainsKey(typeof(T)))
        {
            register_flyoff<T>();
        }

        float duration = 0;
        if (!m_durations.TryGetValue(typeof(T), out duration))
        {
            return -1f;
        }

        return duration + get_flyoff_count(amount) * m_spawn_delay;
    }

    /// <summary>
    /// The text shows at the given delay from the widget's text origin; bonus types get the bonus
    /// string and extra delay, others the plain string for the amount.
    /// </summary>
    private Choreography.Options get_resource_text_options<T>(WidgetPlayerResource widget, int amount, float delay) where T:FlyoffPlayerResource
    {
        Choreography.Options options    = new Choreography.Options();
        options.show_delay              = delay;
        options.choreography_origin     = widget.FlyoffTextOrigin;

        if (m_bonus_types.Contains(typeof(T)))
        {
            options.text                = StringDefinitions.build_bonus_string(widget.ResourceType, amount);
            options.show_delay          += m_bonus_text_delay;
        }
        else
        {
            options.text                = StringDefinitions.build_string(widget.ResourceType, amount, 1);
        }

        return options;
    }

    /// <summary>
    /// Counts only flyoffs that show_flyoff recorded under typeof(T) itself.
    /// </summary>
    public bool is_active<T>() where T:FlyoffBase
    {
        List<FlyoffBase> active_flyoffs = null;
        return m_active_flyoffs.TryGetValue(typeof(T), out active_flyoffs) && active_flyoffs.Count > 0;
    }

    /// <summary>
    /// Invalid always answers false; otherwise true while any flyoff of a type mapped to this
    /// resource is active.
    /// </summary>
    public bool is_any_active(PlayerResourceType resource_type)
    {
        if (resource_type == PlayerResourceType.Invalid)
        {
            return false;
        }

        List<FlyoffBase> active_flyoffs = null;
        return m_active_flyoffs_resource.TryGetValue(resource_type, out active_flyoffs) && active_flyoffs.Count > 0;
    }
    
    /// <summary>
    /// A null list checks every type; listed types are skipped even if they have active flyoffs.
    /// </summary>
    public bool is_any_active(List<Type> exclusions = null)
    {
        foreach (KeyValuePair<Type, List<FlyoffBase>> entry in m_active_flyoffs)
        {
            if ((exclusions == null || !exclusions.Contains(entry.Key)) && entry.Value.Count > 0)
            {
                return true;
            };
        }

        return false;
    }

    /// <summary>
    /// Sums every type, text flyoffs included, and show_resource_flyoffs measures this against
    /// m_total_resource_max.
    /// </summary>
    public int num_active_flyoffs()
    {
        int count = 0;
        foreach (KeyValuePair<Type, List<FlyoffBase>> entry in m_active_flyoffs)
        {
            count += entry.Value.Count;
        }

        return count;
    }

    /// <summary>
    /// Only a flyoff parented directly under its depth's panel is handled; any other is neither
    /// removed from the active lists nor pooled. Lists are found by the instance's runtime type.
    /// </summary>
    private void on_flyoff_dimsiss_listener(FlyoffBase flyoff)
    {
        if (flyoff.transform.parent == m_panel_transforms[flyoff.Depth])
        {
            Type t = flyoff.GetType();

            // remove the flyoff from the "active count" by resource, if it exists
            List<FlyoffBase>    active_flyoffs = null;
            PlayerResourceType  resource_type = PlayerResourceType.Invalid;
            if (m_flyoff_to_player_resource.TryGetValue(t, out resource_type) && m_active_flyoffs_resource.TryGetValue(resource_type, out active_flyoffs) && active_flyoffs.Contains(flyoff))
            {
                active_flyoffs.Remove(flyoff);
            }

            // remove the flyoff from the "active count" by type
            if (m_active_flyoffs.TryGetValue(t, out active_flyoffs) && active_flyoffs.Contains(flyoff))
            {
                active_flyoffs.Remove(flyoff);
            }

            // add the flyoff back to the pool
            if (!m_flyoff_pool.TryGetValue(t, out active_flyoffs))
            {
                active_flyoffs = new List<FlyoffBase>();
                m_flyoff_pool[t] = active_flyoffs;
            }

            // active_flyoffs here holds this type's pool list, created on the first return.
            active_flyoffs.Add(flyoff);
        }
    }

    public void register_bonus(Type type)
    {
        m_bonus_types.Add(type);
    }

    public void register_duration(Type type, float duration)
    {
        m_durations[type] = duration;
    }

    /// <summary>
    /// Creates an inactive instance under its depth panel and runs it through the dismiss listener
    /// so it lands in the pool for show_flyoff to reuse. Callers then check the registration tables
    /// again.
    /// </summary>
    private T register_flyoff<T>() where T:FlyoffBase
    {
        T flyoff = UIPrefabReferences.instantiate<T>(false);
        GameHelper.add_child_to_parent(flyoff.transform, m_panel_transforms[flyoff.Depth]);
        NGUITools.SetActive(flyoff.gameObject, false);
        on_flyoff_dimsiss_listener(flyoff);

        return flyoff;
    }

    public void register_resource(Type type, PlayerResourceType resource)
    {
        m_flyoff_to_player_resource[type] = resource;
    }

    /// <summary>
    /// Sends claw coins from the tracked claw position to the HUD. Only CurrencyLimited,
    /// CurrencyPrimary, CurrencyPremium and XP spawn anything; any other resource leaves duration
    /// 0, so the tracker is switched off again with no wait.
    /// </summary>
    public float show_claw_resource_flyoffs(PlayerResourceType resource_type, int amount, float delay = 0)
    {
        NGUITools.SetActive(m_claw_tracker.gameObject, true);
        m_claw_tracker.Target = ClawManager.Current.transform;

        float duration = 0;

        if (resource_type == PlayerResourceType.CurrencyLimited)
        {
            duration = show_resource_flyoffs<FlyoffClawCurrencyLimited>(amount, 0f, m_claw_tracker.Transform);
        }
        else if (resource_type == PlayerResourceType.CurrencyPrimary)
        {
            duration = show_resource_flyoffs<FlyoffClawCurrencyPrimary>(amount, 0f, m_claw_tracker.Transform);
        }
        else if (resource_type == PlayerResourceType.CurrencyPremium)
        {
            duration = show_resource_flyoffs<FlyoffClawCurrencyPremium>(amount, 0f, m_claw_tracker.Transform);
        }
        else if (resource_type == PlayerResourceType.XP)
        {
            duration = show_resource_flyoffs<FlyoffClawXP>(amount, 0f, m_claw_tracker.Transform);
        }

        // Switches the tracker off once the batch's duration has passed.
        GameHelper.wait_to_call(this, () =>
        {
            NGUITools.SetActive(m_claw_tracker.gameObject, false);
        }, duration);

        return duration;
    }

    /// <summary>
    /// Takes the first pooled instance, or creates one under its depth panel when none is
    /// available. It records the flyoff as active by resource, when T has one, and by type before
    /// playing it. Only the dismiss listener returns it to the pool.
    /// </summary>
    public T show_flyoff<T>(Choreography.Options options) where T:FlyoffBase
    {
        T flyoff = null;

        List<FlyoffBase> active_flyoffs = null;
        if (m_flyoff_pool.TryGetValue(typeof(T), out active_flyoffs) && active_flyoffs.Count > 0)
        {
            flyoff = active_flyoffs[0] as T;
            active_flyoffs.RemoveAt(0);
        }

        if (flyoff == null)
        {
            flyoff = UIPrefabReferences.instantiate<T>(false);
            GameHelper.add_child_to_parent(flyoff.transform, m_panel_transforms[flyoff.Depth]);
        }

        // add the flyoff to the "active count" by resource
        PlayerResourceType resource_type = PlayerResourceType.Invalid;
        if (m_flyoff_to_player_resource.TryGetValue(typeof(T), out resource_type))
        {

            if (!m_active_flyoffs_resource.TryGetValue(resource_type, out active_flyoffs))
            {
                active_flyoffs = new List<FlyoffBase>();
                m_active_flyoffs_resource[resource_type] = active_flyoffs;
            }

            active_flyoffs.Add(flyoff);
        }

        // add the flyoff to the "active count" by type
        if (!m_active_flyoffs.TryGetValue(typeof(T), out active_flyoffs))
        {
            active_flyoffs = new List<FlyoffBase>();
            m_active_flyoffs[typeof(T)] = active_flyoffs;
        }

        active_flyoffs.Add(flyoff);

        flyoff.play(options);

        return flyoff;
    }

    /// <summary>
    /// Show delays start at delay and step by m_spawn_delay: with delay 0.5 and spawn delay 0.1,
    /// three flyoffs start at 0.5, 0.6 and 0.7. The returned duration leaves out the starting
    /// delay.
    /// </summary>
    public float show_flyoffs<T>(Choreography.Options options_template, int flyoff_count, float delay = 0) where T:FlyoffBase
    {
        for (int i = 0; i < flyoff_count; i++)
        {
            Choreography.Options options       = options_template;
            options.show_delay = delay;

            show_flyoff<T>(options);

            delay += m_spawn_delay;
        }

        return get_flyoff_duration<T>(flyoff_count);
    }

    /// <summary>
    /// Locks the HUD top's input for the requesting UI, which is the requestor if it is a UIBase,
    /// else the nearest UIBase above it. Input is restored after the coins plus one text flyoff's
    /// duration. variant selects between two premium types and is ignored for other resources; an
    /// unmatched resource or variant returns 0.
    /// </summary>
    public float show_popup_resource_flyoffs(MonoBehaviour requestor, PlayerResourceType resource_type, int amount, float delay, UnityEngine.Transform origin, int variant = 0, int min_digits_to_display = 1)
    {
        // disable the HUD top
        UIBase ui = (requestor is UIBase) ? (requestor as UIBase) : NGUITools.FindInParents<UIBase>(requestor.transform);
        UIManager.HUDTop.disable_input(ui);
        
        float duration = 0;
        if (resource_type == PlayerResourceType.CurrencyLimited)
        {
            duration = show_resource_flyoffs<FlyoffPopupCurrencyLimited00>(amount, 0f, origin, true, min_count: min_digits_to_display);
        }
        else if (resource_type == PlayerResourceType.CurrencyPrimary)
        {
            duration = show_resource_flyoffs<FlyoffPopupCurrencyPrimary00>(amount, 0f, origin, true, min_count: min_digits_to_display);
        }
        else if (resource_type == PlayerResourceType.CurrencyPremium)
        {
            if (variant == 0) duration = show_resource_flyoffs<FlyoffPopupCurrencyPremium00>(amount, 0f, origin, true, min_count: min_digits_to_display);
            else if (variant == 1) duration = show_resource_flyoffs<FlyoffPopupCurrencyPremium01>(amount, 0f, origin, true, min_count: min_digits_to_display);
        }
        else if (resource_type == PlayerResourceType.XP)
        {
            duration = show_resource_flyoffs<FlyoffPopupXP>(amount, 0f, origin, true, min_count: min_digits_to_display);
        }

        // enable the HUD top
        UIManager.HUDTop.enable_input(ui, duration + get_flyoff_duration<FlyoffTextUp>());

        return duration;
    }

    /// <summary>
    /// Returns the batch duration. It returns -1 when T maps to no resource even after an instance
    /// has been created.
    /// </summary>
    public float show_resource_flyoffs<T>(int amount, float delay, object start, bool pull_widget = false, bool show_text = true, int min_count = 1) where T:FlyoffPlayerResource
    {
        if (!m_flyoff_to_player_resource.ContainsKey(typeof(T)))
        {
            register_flyoff<T>();
        }

        // get the corresponding root widget
        PlayerResourceType resource_type = PlayerResourceType.Invalid;
        if (!m_flyoff_to_player_resource.TryGetValue(typeof(T), out resource_type))
        {
            return -1f;
        }

        WidgetPlayerResource widget = UIManager.HUDTop.get_widget(resource_type);

        // pause the widget value changes for as long as the flyoffs are alive and hit the widget
        // if there were no previously active flyoffs
        if (!is_any_active(resource_type) && !widget.Paused)
        {
            // Started only when no flyoff of this resource is active and the widget is not already
            // paused, so overlapping batches share one pause; the first coin of each batch calls
            // unpause when it finishes its path.
            widget.pause(-1);
        }

        if (pull_widget)
        {
            // Brought to the foreground when the first coin is due to start.
            GameHelper.wait_to_call(this, widget.pull_to_foreground, delay);
        }

        // total number of coins
        int flyoff_count            = Mathf.Max(min_count, Mathf.Min(get_flyoff_count(amount), m_total_resource_max - num_active_flyoffs()));

        // total duration of the flyoffs
        float show_duration         = get_flyoff_duration<T>(flyoff_count);

        // show the text
        if (show_text)
            show_flyoff<FlyoffTextUp>(get_resource_text_options<T>(widget, amount, show_duration + delay));
        // flyoff_count is the amount's count capped by the room left under m_total_resource_max,
        // then raised to min_count: amount 5, total max 30 and 28 active give min(5, 2) = 2. It
        // can be 0 only when min_count is 0 or less. Then no coin would unpause the widget, so
        // unpausing is scheduled for when the text starts, at the batch duration plus the delay.
        if (flyoff_count == 0)
            GameHelper.wait_to_call(this, widget.unpause, show_duration + delay);

        // show the coins    
        for (int i = 0; i < flyoff_count; i++)
        {
            Choreography.Options options    = new Choreography.Options();
            options.show_delay              = delay;
            options.bezier_options.start    = start;
            options.bezier_options.end      = widget.FlyoffDestination;

            if (i == 0)
            {
                // Only the first coin carries the unpause handler, so the widget resumes as soon
                // as the first coin lands.
                options.bezier_options.on_finished_event += widget.unpause;
            }

            show_flyoff<T>(options);

            delay += m_spawn_delay;
        }

        if (pull_widget)
        {
            // Returns the widget to its parent after the batch and one text flyoff.
            GameHelper.wait_to_call(this, widget.restore_parent, show_duration + get_flyoff_duration<FlyoffTextUp>());
        }

        return show_duration;
    }

    public void toggle_all_depths(bool visible)
    {
        toggle_depth(FlyoffDepth.Popups, visible);
        toggle_depth(FlyoffDepth.Screens, visible);
        toggle_depth(FlyoffDepth.World, visible);
    }

    public void toggle_depth(FlyoffDepth depth, bool visible)
    {
        // Hiding scales the panel to HIDDEN_SCALE instead of deactivating it, so flyoffs under it
        // stay active; visible restores unit scale.
        m_panel_transforms[depth].localScale = visible ? MathHelper.VECTOR3_ONE : HIDDEN_SCALE;
    }

#region Accessors

    public float SpawnDelay
    {
        get { return m_spawn_delay; }
    }

#endregion
}
