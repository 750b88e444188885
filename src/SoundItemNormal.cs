/*
 * Supplies one fixed clip set in the inspector.
 */
using UnityEngine;

public class SoundItemNormal : SoundItemBase
{
    [SerializeField]
    private AudioClip m_audio_clip;

    public override AudioClip AudioClip
    {
        get
        {
            return this.m_audio_clip;
        }
    }
}
