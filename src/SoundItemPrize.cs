/*
 * Loads a prize's clip on demand through its base class and drops it whenever the active machine
 * changes, so only the current machine's prize sounds stay in memory.
 */
using System;
using UnityEngine;

public class SoundItemPrize : SoundItemResource
{
    [SerializeField]
    private string m_prize_unique_id;

    // Methods
    protected override void Awake()
    {
        base.Awake();
        // Subscribing on Awake lets every machine change release the cached clip.
        MachineManager.on_machine_changed_event += new Action<MachineType, MachineType>(this.on_machine_changed_listener);
    }

    private void OnDestroy()
    {
        MachineManager.on_machine_changed_event -= new Action<MachineType, MachineType>(this.on_machine_changed_listener);
    }

    public void debug_set(int resource_id, string unique_id)
    {
        // resource_id is not used; an empty unique id keeps the current one.
        if (!string.IsNullOrEmpty(unique_id))
        {
            this.m_prize_unique_id = unique_id;
        }
    }

    private void on_machine_changed_listener(MachineType previous, MachineType current)
    {
        // The field is cleared before unloading, so the next AudioClip read loads the clip again.
        UnityEngine.AudioClip unloaded_clip = this.m_audio_clip;
        this.m_audio_clip = null;
        Resources.UnloadAsset(unloaded_clip);
    }

    // Properties
    public string PrizeUniqueId
    {
        get
        {
            return this.m_prize_unique_id;
        }
    }
}
