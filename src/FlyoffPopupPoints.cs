/*
 * Collects the child particle systems, inactive ones included, on the first show and keeps them.
 * When the flyoff finishes, each system is stopped and cleared before the base finish logic runs.
 */
using UnityEngine;

public class FlyoffPopupPoints : FlyoffBase
{
    private ParticleSystem[]                m_particle_systems;

    protected override bool on_finished()
    {

        // stop the particle systems
        foreach(ParticleSystem ps in m_particle_systems)
        {
            ps.Stop();
            ps.Clear();
        }

        return base.on_finished();
    }

    protected override void on_show()
    {
        base.on_show();

        // cache the particle systems
        if (m_particle_systems == null)
        {
            m_particle_systems = GetComponentsInChildren<ParticleSystem>(true);
        }
    }
}
