/*
 * Runs the tornado power. Each activation instantiates a tornado prefab and starts its effect
 * along the shared waypoints for a duration that grows with level. It tracks the effect in
 * m_tornados, starts the looping tornado sound and reports the active count through a static
 * event. When an EffectTornado reports that it stopped, it is removed, and the sound stops once
 * none remain. Machine setup start stops every tracked effect. PulledObjects merges what all
 * active tornados are pulling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//==============================================================================
// PowerTornado
//==============================================================================
public class PowerTornado : PowerBase
{
    /// <summary>
    /// Receives the number of tracked tornados after the new one is added.
    /// </summary>
    public static event Action<int> on_power_tornado_activate_event;

    [SerializeField] private List<Transform> m_waypoints;
    [SerializeField] private GameObject      m_tornado_prefab;
    [SerializeField] private GameObject      m_tornado_fx_prefab;
    /// <summary>
    /// Duration is base + Σ multiplier * k^exponent for k = 1..level. With multiplier 2, exponent 1
    /// and level 3, that is 2*3 + 2*2 + 2*1 = 12 added to base.
    /// </summary>
    [SerializeField] private float           m_duration_base;
    [SerializeField] private float           m_duration_level_multiplier;
    [SerializeField] private float           m_duration_level_exponent;

    /// <summary>
    /// Tornados added on activation and removed when their stop event fires.
    /// </summary>
    private List<EffectTornado> m_tornados = new List<EffectTornado>();

    //--------------------------------------------------------------------------
    // Activate
    //--------------------------------------------------------------------------
    public override void activate(PowerActivationType type,
                                  int                 level)
    {
        base.activate(type, level);
        // The prefab needs an EffectTornado component on its root.
        EffectTornado tornado = (GameObject.Instantiate(m_tornado_prefab) as GameObject).GetComponent<EffectTornado>();

        float duration = get_duration(level);
        tornado.start_tornado_effect(m_tornado_fx_prefab, m_waypoints, duration);

        m_tornados.Add(tornado);
        // Count is at least one right after Add, so the looping sound is requested on every
        // activation.
        if (m_tornados.Count > 0)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.play_looping_sound(SoundType.Tornado, true);
        }

        if (on_power_tornado_activate_event != null)
        {
            // Listeners can react to several tornados being active at once.
            on_power_tornado_activate_event.Invoke(m_tornados.Count);
        }
    }

    //--------------------------------------------------------------------------
    // GetDuration
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private float get_duration(int level)
    {
        return m_duration_base + get_duration_scaling_value(level);
    }

    //--------------------------------------------------------------------------
    // GetDurationScalingValue
    //--------------------------------------------------------------------------
    private float get_duration_scaling_value(int level)
    {
        // Recurses once per level down to 1, so recursion depth equals level. Any level of 1 or
        // less returns multiplier * level^exponent directly, e.g. level 0 gives 0 when exponent is
        // positive.
        float value = m_duration_level_multiplier * Mathf.Pow(level, m_duration_level_exponent);
        return (level <= 1) ? value : value + get_duration_scaling_value(level - 1);
    }

    //--------------------------------------------------------------------------
    // OnMachineSetupStartListener
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private void on_machine_setup_start_listener(Machine machine)
    {
        // Stop all effects
        m_tornados.ForEach(x => x.stop_tornado_effect());
    }

    //--------------------------------------------------------------------------
    // OnSetup
    //--------------------------------------------------------------------------
    public override void on_setup()
    {
        base.on_setup();

        // The event is static, so stops from any EffectTornado arrive here. Removing an untracked
        // one leaves the list unchanged.
        EffectTornado.on_tornado_effect_stopped_event += on_tornado_effect_stopped_listener;
        Main.on_machine_setup_start_event             += on_machine_setup_start_listener;
    }

    //--------------------------------------------------------------------------
    // OnTornadoEffectStoppedListener
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    private void on_tornado_effect_stopped_listener(EffectTornado effect_tornado)
    {
        m_tornados.Remove(effect_tornado);
        if (m_tornados.Count == 0)
        {
            // The sound stops only when the last tracked tornado has stopped.
            MonoBehaviourSingleton<SoundManager>.Instance.stop_sound(SoundType.Tornado);
        }
    }

    //--------------------------------------------------------------------------
    // PowerType
    //--------------------------------------------------------------------------
    public override PowerType PowerType
    {
        get { return PowerType.Tornado; }
    }

    //--------------------------------------------------------------------------
    // PulledObjects
    //--------------------------------------------------------------------------
    //--------------------------------------------------------------------------
    public List<WorldObject> PulledObjects
    {
        get
        {
            // A new list is built on each access, so callers can change it without affecting the
            // tornados.
            List<WorldObject> pulled_objects = new List<WorldObject>();
            m_tornados.ForEach(x => pulled_objects.AddRange(x.PulledObjects));
            return pulled_objects;
        }
    }
}
