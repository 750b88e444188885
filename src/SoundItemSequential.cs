/*
 * Returns the serialized clips in turn, one per read of AudioClip, wrapping to the first after the
 * last.
 */
using UnityEngine;

public class SoundItemSequential : SoundItemBase
{
    [SerializeField]
    private AudioClip[] m_audio_clips;
    private AudioClip m_current_sound;
    private int m_index;

    // Properties
    public override AudioClip AudioClip
    {
        get
        {
            // An empty array returns null and leaves the index unchanged.
            if (this.m_audio_clips.Length == 0)
            {
                return null;
            }
            this.m_current_sound = this.m_audio_clips[this.m_index];
            this.m_index++;
            // With 3 clips, reads return clips 0, 1 and 2, then 0 again as the index wraps.
            if (this.m_index >= this.m_audio_clips.Length)
            {
                this.m_index = 0;
            }
            return this.m_current_sound;
        }
    }
}
