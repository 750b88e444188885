/*
 * Runs one timed boost: each frame the remaining time counts down while the world, the
 * BoostManager and any pending claw swap are all unpaused, and Value switches between the active
 * and inactive values. activate adds time and raises the static activated event. The deactivated
 * event fires on the frame the countdown reaches zero. load and save keep the remaining time under
 * a key built from the boost type, so a boost continues across sessions.
 */
using UnityEngine;
using System;

public class Boost : MonoBehaviour, IUtilityObject
{
    #region Variables - Inspector

    [SerializeField] private BoostType m_type;
    [SerializeField] private string m_display_name;
    [SerializeField] private ResourceID m_widget_id;
    [SerializeField] private float m_utility;
    [SerializeField] private float m_active_value;
    [SerializeField] private float m_inactive_value;

    #endregion

    #region Variables

    private float m_time_remaining;

    #endregion

    #region Properties

    public float ActivationDuration
    {
        get
        {
            float duration = 0f;

            switch (BoostType)
            {
                case BoostType.ResourceMultiplier: duration = ABVariables.BOOST_DURATION_RESOURCE_MULTIPLIER.Value;  break;
                case BoostType.MagnetClaw:         duration = ABVariables.BOOST_DURATION_MAGNET_CLAW.Value;          break;
                case BoostType.FastRope:           duration = ABVariables.BOOST_DURATION_FAST_ROPE.Value;            break;
            }
            // Unlisted types get a base of 0, so they always yield 0. Otherwise the base is scaled
            // by one plus the BonusManager modifier: a base of 30 with a modifier of 0.5 gives 45
            // seconds.
            return duration * (1 + MonoBehaviourSingleton<BonusManager>.Instance.get_boost_duration_modifier(BoostType));
        }
    }

    public float ActivationDurationIAP
    {
        get
        {
            switch (BoostType)
            {
                case BoostType.ResourceMultiplier: return ABVariables.BOOST_DURATION_IAP_RESOURCE_MULTIPLIER.Value;
                case BoostType.MagnetClaw:         return ABVariables.BOOST_DURATION_IAP_MAGNET_CLAW.Value;
                case BoostType.FastRope:           return ABVariables.BOOST_DURATION_IAP_FAST_ROPE.Value;
            }
            // Any other boost type gets no time from a shop activation.
            return 0;
        }
    }

    public BoostType BoostType
    {
        get { return m_type; }
    }

    public string DisplayName
    {
        get { return m_display_name; }
    }

    public bool IsActive
    {
        // The setter clamps TimeRemaining at zero, so a boost counts as active only while the time
        // is strictly positive.
        get { return TimeRemaining > 0; }
    }

    public float Value
    {
        get { return IsActive ? m_active_value : m_inactive_value; }
    }

    public float TimeRemaining
    {
        get { return m_time_remaining; }
        // The clamp means that a frame delta larger than the time left lands on zero instead of
        // going negative.
        private set { m_time_remaining = Mathf.Max(value, 0); }
    }

    private string TimeRemainingSaveKey
    {
        // The type's integer value is padded to two digits, so a value of 3 gives
        // "Boost03::TimeRemaining".
        get { return "Boost" + ((int)BoostType).ToString("00") + "::TimeRemaining"; }
    }

    float IUtilityObject.Utility
    {
        get { return m_utility; }
    }

    public ResourceID WidgetID
    {
        get { return m_widget_id; }
    }

    #endregion

    #region Events

    public static event Action<Boost, BoostActivationType, float> on_boost_activated_event;
    public static event Action<Boost> on_boost_deactivated_event;

    #endregion

    #region Methods

    public virtual void activate(BoostActivationType activation_type, float? seconds = null)
    {
        // Explicit seconds always win. Without them, Shop activations use the IAP duration and all
        // others use ActivationDuration. The time is added to what remains, so activating an
        // active boost extends it.
        var time_to_add = seconds ?? (activation_type == BoostActivationType.Shop ? ActivationDurationIAP : ActivationDuration);

        TimeRemaining += time_to_add;
        if (on_boost_activated_event != null) on_boost_activated_event(this, activation_type, time_to_add);
    }

    protected virtual void Awake()
    {

    }

    public void debug_deactivate()
    {
        // Leaves exactly one frame's delta. If nothing is paused, the Update call then reaches
        // zero and raises the deactivation event through the normal path.
        TimeRemaining = Time.deltaTime;
        Update();
    }

    public void load()
    {
        TimeRemaining = SaveSystem.get_float(TimeRemainingSaveKey, 0f);
    }

    public void save()
    {
        SaveSystem.set_float(TimeRemainingSaveKey, TimeRemaining);
    }

    private void Update()
    {
        bool update_remaining_time = !Main.IsWorldPaused &&
                        !MonoBehaviourSingleton<BoostManager>.Instance.IsPaused &&
                        !MonoBehaviourSingleton<ClawManager>.Instance.PendingSwap &&
                        IsActive;

        if (update_remaining_time)
        {
            TimeRemaining -= Time.deltaTime;

            // The event fires only on the frame the time crosses to zero, because later frames
            // fail the IsActive check and skip this block.
            if (!IsActive && on_boost_deactivated_event != null)
                on_boost_deactivated_event(this);
        }
    }

    #endregion
}
