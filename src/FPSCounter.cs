/*
 * Measures frame rate over windows of about 0.2 seconds of real time. It keeps the latest window's
 * rate, a running mean of all windows, and the lowest rate seen once ten windows have passed.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    float m_current_avg_fps;
    float m_last_interval;
    float m_update_interval = 0.2f;
    int m_count;
    int m_frames;

    float m_fps;
    const int MIN_SAMPLE_COUNT_FOR_LOWEST = 10;
    float m_lowest_fps = float.MaxValue;
    public float LowestFPS { get { return m_lowest_fps; } }
    public float AverageFPS { get { return m_current_avg_fps; } }
    public float FPS { get { return m_fps; } }

    void Awake()
    {
        m_last_interval = Time.realtimeSinceStartup;
    }

    void Update()
    {
        m_frames++;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > m_last_interval + m_update_interval)
        {
            m_fps = m_frames / (timeNow - m_last_interval);
            m_last_interval = timeNow;
            m_frames = 0;

            // Incremental mean: after readings of 60 and 30, the average goes from 60 to 60 + (30
            // - 60) / 2 = 45.
            m_current_avg_fps += (m_fps - m_current_avg_fps) / (++m_count);
            if (m_count >= MIN_SAMPLE_COUNT_FOR_LOWEST && m_fps < m_lowest_fps)
            {
                m_lowest_fps = m_fps;
            }
        }
    }
}
