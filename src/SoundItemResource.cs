/*
 * Loads its clip through ResourceManager on first read and caches it in a protected field, which
 * subclasses may clear to force a reload.
 */
using UnityEngine;

public class SoundItemResource : SoundItemBase
{
    protected AudioClip m_audio_clip;
    [SerializeField]
    protected ResourceID m_resource_id = new ResourceID();

    // Methods
    protected override void Awake()
    {
        base.Awake();
    }

    // Properties
    public override AudioClip AudioClip
    {
        get
        {
            if (this.m_audio_clip == null)
            {
                // A null load result is not kept, so the next read tries again.
                this.m_audio_clip = ResourceManager.load<AudioClip>(this.m_resource_id);
            }
            return this.m_audio_clip;
        }
    }
}
