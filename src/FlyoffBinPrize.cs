/*
 * Shows its child particle systems only while no screen is active, and hides them if a screen
 * opens during the flyoff. When finished, it stops, clears and hides them.
 */
using UnityEngine;

public class FlyoffBinPrize : FlyoffBase
{
  ParticleSystem[] m_particle_systems;

  protected override bool on_finished()
  {
    for (int p = 0; p < m_particle_systems.Length; ++p)
    {
			ParticleSystem particle_system = m_particle_systems[p];
			particle_system.Stop();
			particle_system.Clear();
    }

    for (int p = 0; p < m_particle_systems.Length; ++p)
      NGUITools.SetActive(m_particle_systems[p].gameObject, false);

    // Clearing the cache lets the screen listener return early and makes on_show collect the
    // particle systems again.
    m_particle_systems = null;

    return base.on_finished();
  }

  void on_screen_show_listener(ScreenBase screen)
  {
    if (m_particle_systems == null)
      return;

    for (int p = 0; p < m_particle_systems.Length; ++p)
      NGUITools.SetActive(m_particle_systems[p].gameObject, false);
  }

  protected override void on_show()
  {
    base.on_show();

    // Includes inactive children, so systems hidden earlier are still found.
    if (m_particle_systems == null)
      m_particle_systems = GetComponentsInChildren<ParticleSystem>(true);

    for (int p = 0; p < m_particle_systems.Length; ++p)
      NGUITools.SetActive(m_particle_systems[p].gameObject, !MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active());
  }

  protected override void set_listeners()
  {
    base.set_listeners();

    ScreenBase.on_screen_show_event += on_screen_show_listener;
  }

  protected override void remove_listeners()
  {
    base.remove_listeners();

    ScreenBase.on_screen_show_event -= on_screen_show_listener;
  }
}
