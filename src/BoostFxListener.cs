/*
 * Mirrors whether the boost of the configured type is active by playing or stopping particle
 * systems and a looping sound. Awake subscribes to the static Boost events and the save-load
 * completion event, then syncs with BoostManager's current state; a finished load syncs it again.
 * If deactivation delay is enabled and the claw is waiting to return or raise, switching off is
 * deferred until the claw reports the Opening state.
 */
using UnityEngine;

public class BoostFxListener : MonoBehaviour
{
    #region Variables - Inspector

    [SerializeField] private BoostType m_type;
    [SerializeField] private bool m_toggle_emitters;
    [SerializeField] private bool m_delay_deactive_till_claw_open;
    [SerializeField] private SoundType m_looping_sound = SoundType.None;

    #endregion

    #region Variables

    private ParticleSystem m_particle_system;
    private ParticleSystem[] m_particle_systems_in_children;

    #endregion

    #region Methods

    private void Awake()
    {
        m_particle_system = GetComponent<ParticleSystem>();
        m_particle_systems_in_children = GetComponentsInChildren<ParticleSystem>();

        Boost.on_boost_activated_event += on_boost_activated_listener;
        Boost.on_boost_deactivated_event += on_boost_deactivated_listener;
        SaveSystem.on_load_game_state_finished_event += on_load_game_state_finished_listener;

        refresh_fx();
    }

    private void on_boost_activated_listener(Boost boost, BoostActivationType activation_type, float time_added)
    {
        if (boost.BoostType == m_type)
        {
            // A new activation cancels any pending delayed switch-off, so the effects stay on.
            ClawLogic.on_claw_state_change_event -= on_claw_state_change_listener;
            toggle_fx(true);
        }
    }

    private void on_boost_deactivated_listener(Boost boost)
    {
        if (boost.BoostType == m_type)
        {
            if(m_delay_deactive_till_claw_open && (ClawManager.Current.State == ClawState.WaitingForReturn
                 || ClawManager.Current.State == ClawState.WaitingForRaise))
            { 
                // Removing before adding keeps the handler registered only once if deactivation
                // arrives twice while the claw is still waiting.
                ClawLogic.on_claw_state_change_event -= on_claw_state_change_listener;
                ClawLogic.on_claw_state_change_event += on_claw_state_change_listener;
            }
            else
            {
                toggle_fx(false);
            }
        }
    }

    /// <summary>
    /// The handler unsubscribes itself on the first Opening state, so each deferral switches the
    /// effects off only once.
    /// </summary>
    private void on_claw_state_change_listener(ClawState state)
    {
        if (state == ClawState.Opening)
        {
            ClawLogic.on_claw_state_change_event -= on_claw_state_change_listener;
            toggle_fx(false);
        }
    }

    private void on_load_game_state_finished_listener(bool success)
    {
        refresh_fx();
    }

    private void refresh_fx()
    {
        Boost boost = MonoBehaviourSingleton<BoostManager>.Instance.get_boost(m_type);
        // If BoostManager has no boost of this type, the effects are treated as inactive and
        // switched off.
        toggle_fx(boost != null && boost.IsActive);
    }

    private void toggle_fx(bool enabled)
    {
        // Without a ParticleSystem on this object, nothing changes at all, not even the child
        // emitters or the sound.
        if(m_particle_system != null)
        {
            if (m_toggle_emitters)
            {
                // GetComponentsInChildren also returns this object's own particle system, so the
                // toggle covers it together with the children.
                for(int i = 0; i < m_particle_systems_in_children.Length; i++)
                {
                    m_particle_systems_in_children[i].enableEmission = enabled;

                    if (enabled)
                    {
                        m_particle_systems_in_children[i].Play();
                    }
                    else
                        m_particle_systems_in_children[i].Stop();
                }
            }               
            else if(enabled)
            {
               m_particle_system.Play();
            }
            else
                m_particle_system.Stop();

            // The looping sound follows the same on/off state as the particles.
            if (enabled)
                MonoBehaviourSingleton<SoundManager>.Instance.play_looping_sound(m_looping_sound);
            else
                MonoBehaviourSingleton<SoundManager>.Instance.stop_sound(m_looping_sound);
        }
    }

    #endregion
}
