/*
 * Base for sound entries, holding serialized settings for a sound's type, volume, minimum gap
 * between plays and whether it pauses with the world. It also keeps a settable LastPlayTime, and
 * each subclass decides which clip AudioClip returns.
 */
using UnityEngine;

public abstract class SoundItemBase : MonoBehaviour
{
    [SerializeField]
    private float m_delay_between_plays;
    [SerializeField]
    private SoundType m_sound = SoundType.None;
    [SerializeField]
    private float m_volume = 1f;
    [SerializeField]
    private bool m_pause_with_world;

    // Methods
    protected virtual void Awake()
    {
        // Starting one full delay in the past means a play at time zero already sees a gap of
        // DelayBetweenPlays; with a delay of 0.5 the start value is -0.5.
        this.LastPlayTime = -this.m_delay_between_plays;
    }

    // Properties
    public float DelayBetweenPlays
    {
        get
        {
            return this.m_delay_between_plays;
        }
    }

    public float LastPlayTime { get; set; }

    public bool PauseWithWorld
    {
        get
        {
            return this.m_pause_with_world;
        }
    }

    public SoundType SoundType
    {
        get
        {
            return this.m_sound;
        }
    }

    public float Volume
    {
        get
        {
            return this.m_volume;
        }
        set
        {
            this.m_volume = value;
        }
    }

    public abstract AudioClip AudioClip { get; }
}
