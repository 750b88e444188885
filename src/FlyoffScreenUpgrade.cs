/*
 * An upgrade flyoff whose sprite and two particle systems take their colours from a theme. Child
 * particle systems are gathered on each show and switched on one deferred call later. On finish
 * they are stopped, cleared, switched off and forgotten, so the next show gathers them again.
 * While cached, they are switched off whenever any screen is shown. Its registration records only
 * a duration, shortened by the land tweens.
 */
using UnityEngine;

public class FlyoffScreenUpgrade : FlyoffBase
{
    [SerializeField] private UISprite               m_flyoff_00 = null;
    [SerializeField] private ParticleSystem         m_flyoff_01 = null;
    [SerializeField] private ParticleSystem         m_flyoff_02 = null;
    
    private ParticleSystem[]                        m_particle_systems;

    public void apply_theme(WidgetClawAttribute.VisualTheme theme)
    {
        m_flyoff_00.color = theme.ColorFlyoff00;
        m_flyoff_01.startColor = theme.ColorFlyoff01;
        m_flyoff_02.startColor = theme.ColorFlyoff02;
    }

    protected override bool on_finished()
    {

        // stop the particle systems
        foreach (ParticleSystem ps in m_particle_systems)
        {
            ps.Stop();
            ps.Clear();
        }

        // disable the particle systems (necessary when refreshing an existing View)
        for (int i = 0; i < m_particle_systems.Length; i++)
        {
            NGUITools.SetActive(m_particle_systems[i].gameObject, false);
        }

        // Clearing the cache makes the next on_show collect the children again and marks the
        // flyoff as not showing for the screen listener.
        m_particle_systems = null;

        return base.on_finished();
    }

    private void on_screen_show_listener(ScreenBase screen)
    {
        // The cache is null before the first show and after each finish, so there is nothing to
        // switch off then.
        if (m_particle_systems == null)
        {
            return;
        }

        for (int i = 0; i < m_particle_systems.Length; i++)
        {
            NGUITools.SetActive(m_particle_systems[i].gameObject, false);
        }
    }

    protected override void on_show()
    {
        base.on_show();

        // cache the particle systems
        if (m_particle_systems == null)
        {
            m_particle_systems = GetComponentsInChildren<ParticleSystem>(true);
        }

        // setting inactive particle systems to active *appears* to cause no performance flucutation
        GameHelper.wait_to_call(this, () =>
        {
            for (int i = 0; i < m_particle_systems.Length; i++)
            {
                NGUITools.SetActive(m_particle_systems[i].gameObject, true);
            }
        }, 0f);
    }

    protected override void register()
    {
        // The land tweens' length is subtracted, so the duration that get_flyoff_duration builds
        // on excludes the landing.
        float register_duration = calculate_duration(new Choreography.Options()) - UIHelper.get_tween_duration(m_tweens_land);
        FlyoffManager.Instance.register_duration(GetType(), register_duration);
    }

    protected override void set_listeners()
    {
        base.set_listeners();

        // Matched by the removal in remove_listeners, so the listener is held only between those
        // two calls.
        ScreenBase.on_screen_show_event += on_screen_show_listener;
    }

    protected override void remove_listeners()
    {
        base.remove_listeners();

        ScreenBase.on_screen_show_event -= on_screen_show_listener;
    }
}
