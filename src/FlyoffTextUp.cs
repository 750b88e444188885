using UnityEngine;

public class FlyoffTextUp : FlyoffBase
{
    protected UnityEngine.Vector3[]            m_path_default;
    protected UnityEngine.Vector3[]            m_path_shifted;

    protected void build_paths()
    {
        // build the shifted path. This path points upwards to the destination
        Vector3 offset = m_bezier.Points[0] - m_bezier.Points[m_bezier.Points.Length - 1];
        m_path_default = new UnityEngine.Vector3[m_bezier.Points.Length];
        m_path_shifted = new UnityEngine.Vector3[m_bezier.Points.Length];

        for (int i = 0; i < m_bezier.Points.Length; i++)
        {
            m_path_default[i] = m_bezier.Points[i];
            m_path_shifted[i] = m_bezier.Points[i] + offset;
        }
    }

    public override void play(Choreography.Options options)
    {
        // build the paths
        if (m_path_default == null)
        {
            build_paths();
        }

        // if the destination if below the origin, then use a path shifted upwards
        if (options.bezier_options.end != null)
        {
            Vector3 destination = (options.bezier_options.end as UnityEngine.Transform).position;
            if (destination.y <= options.choreography_origin.transform.position.y)
            {
                m_bezier.Points = m_path_shifted;
            }
            else
            {
                m_bezier.Points = m_path_default;
            }
        }
        else
        {
            m_bezier.Points = m_path_default;
        }

        base.play(options);
    }

    // Plays along the path the subclass has already chosen.
    protected void play_on_chosen_path(Choreography.Options options)
    {
        base.play(options);
    }
}
