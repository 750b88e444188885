/*
 * Plays the child particle systems whenever a claw bonus procs, either for any bonus or for one
 * chosen type. It activates their objects, plays them, and deactivates them after the time
 * UIHelper.play_particles returns. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class ClawBonusFxListener : MonoBehaviour
{
    [SerializeField] private bool m_any_type;
    [SerializeField] private ClawBonusType m_specific_type;

    public bool AnyType { get { return m_any_type; } }
    public ClawBonusType ClawBonusType { get { return m_specific_type; } }

    private ParticleSystem[] m_particle_systems;

    private void Awake()
    {
        // Passing true includes inactive children, since these objects are kept inactive between
        // procs.
        m_particle_systems = GetComponentsInChildren<ParticleSystem>(true);
        ClawBonusBase.on_claw_proc_event += on_claw_proc_listener;
    }

    private void on_claw_proc_listener(ClawBonusBase claw_bonus)
    {
        // m_any_type overrides the type match, so m_specific_type is unused when it is set.
        if(m_any_type || claw_bonus.ClawBonusType == m_specific_type)
        {
            if(m_particle_systems != null)
            {
                for(int i = 0; i < m_particle_systems.Length; i++)
                {
                    NGUITools.SetActive(m_particle_systems[i].gameObject, true);
                }

                float wait_time = UIHelper.play_particles(m_particle_systems);
                GameHelper.wait_to_call(this, on_particles_complete, wait_time);
            }
        }
    }

    private void on_particles_complete()
    {
        for(int i = 0; i < m_particle_systems.Length; i++)
        {
            NGUITools.SetActive(m_particle_systems[i].gameObject, false);
        }
    }

    private void OnDestroy()
    {
        ClawBonusBase.on_claw_proc_event -= on_claw_proc_listener;
    }
}
