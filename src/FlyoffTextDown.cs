using UnityEngine;

public class FlyoffTextDown : FlyoffTextUp
{
    public override void play(Choreography.Options options)
    {
        // build the paths
        if (m_path_default == null)
        {
            build_paths();
        }

        // if the destination is not below the origin, then use the shifted path
        if (options.bezier_options.end != null)
        {
            Vector3 destination = (options.bezier_options.end as UnityEngine.Transform).position;
            if (destination.y >= options.choreography_origin.transform.position.y)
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
        
        play_on_chosen_path(options);
    }
}
