/*
 * Returns a clip picked by GameHelper's random-entry helper from the serialized array on each
 * read, so two reads may differ.
 */
using UnityEngine;

public class SoundItemRandom : SoundItemBase
{
    [SerializeField]
    private AudioClip[] m_audio_clips;

    public override AudioClip AudioClip
    {
        get
        {
            return GameHelper.get_random_entry<AudioClip>(this.m_audio_clips);
        }
    }
}
