/*
 * Keeps rotating the object around Z while the tween runs: one turn per duration, or per second if
 * duration is not positive, scaled by the tween factor.
 */
using UnityEngine;

public class TweenSpin : UITweener
{
    [SerializeField] private bool m_clockwise;

    private Transform m_transform;
    
    private void Awake()
    {
        m_transform = transform;
    }

    protected override void OnUpdate(float factor, bool is_finished)
    {
        if (!is_finished && m_transform != null)
        {
            // Example: duration 2, factor 1, deltaTime 0.02 gives 3.6 degrees this frame, negated
            // when clockwise.
            m_transform.Rotate(0f, 0f, (m_clockwise ? -1f : 1f) * 360f * Time.deltaTime / (duration > 0f ? duration : 1f) * factor);
        }
    }
}
