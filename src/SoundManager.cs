/*
 * Plays music and sound effects through one music AudioSource and two pools of effect sources, one
 * looping and one one-shot, using SoundItemBase children found by SoundType or by prize id. Each
 * effect request takes a pooled source from get_next_available_audio_source and records which item
 * it holds, so that stopping, muting and world pausing can find it later. Music changes go through
 * transition_music_coroutine, which moves the volume along a curve and updates m_music_state; a
 * shared counter lets a newer transition take over from an older one. Awake builds the lookups
 * before on_setup hooks the pause, resume and machine-setup events, and load and save keep the two
 * mute flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
    private const string MUTE_MUSIC_SAVE_KEY = "SoundManager::MuteMusic";
    /// <summary>
    /// Limit on each effect pool; get_next_available_audio_source only adds a new source while a
    /// pool holds fewer than this.
    /// </summary>
    private const int MAX_NUM_AUDIO_SOURCE = 16;
    private const string MUTE_SFX_SAVE_KEY = "SoundManager::MuteSFX";

    [SerializeField]
    private AudioSource m_music_source;
    [SerializeField]
    private AnimationCurve m_music_fade_in_curve;
    [SerializeField]
    private float m_music_fade_in_duration;
    [SerializeField]
    private AnimationCurve m_music_fade_out_curve;
    [SerializeField]
    private float m_music_fade_out_duration;
    [SerializeField, Range(0, 1)]
    private float m_music_ducked_modifier;
    [SerializeField]
    private AnimationCurve m_music_ducking_curve;
    [SerializeField]
    private float m_music_ducking_duration;
    [SerializeField]
    private AnimationCurve m_music_lifting_curve;
    [SerializeField]
    private float m_music_lifting_duration;
    [SerializeField]
    private GameObject m_node_audio_sources_looping;
    [SerializeField]
    private GameObject m_node_audio_sources_standard;

    /// <summary>
    /// Filled in Awake from child components; an item whose SoundType is None is never stored.
    /// </summary>
    private Dictionary<SoundType, SoundItemBase> m_sounds;
    private Dictionary<string, SoundItemBase> m_prize_sounds = new Dictionary<string, SoundItemBase>();
    /// <summary>
    /// The initial capacity of 33 (16 looping + 16 standard + 1) leaves room for every pooled
    /// source plus the music source. An entry marks a source as paused by this class, and its value
    /// is the playback time at which the source resumes.
    /// </summary>
    private Dictionary<AudioSource, float> m_audio_source_pause_times = new Dictionary<AudioSource, float>(MAX_NUM_AUDIO_SOURCE * 2 + 1);
    /// <summary>
    /// A null value marks a source that has never been handed a sound; stop_sound clears the clip
    /// but leaves the item in place.
    /// </summary>
    private Dictionary<AudioSource, SoundItemBase> m_audio_sources_standard = new Dictionary<AudioSource, SoundItemBase>(MAX_NUM_AUDIO_SOURCE);
    private Dictionary<AudioSource, SoundItemBase> m_audio_sources_looping = new Dictionary<AudioSource, SoundItemBase>(MAX_NUM_AUDIO_SOURCE);

    private bool m_mute_music;
    /// <summary>
    /// Each transition coroutine takes the next value of this counter, and only the one holding the
    /// latest value may change the music volume.
    /// </summary>
    private int m_music_transition_coroutine_id;
    private MusicState m_music_state;
    /// <summary>
    /// Volume of the current music item; lift_music restores the music to this level after ducking.
    /// </summary>
    private float m_music_volume = 1.0f;

    private bool m_mute_sfx;

    public MusicState MusicState { get{ return m_music_state; } }

    public bool MuteMusic
    {
        get { return m_mute_music; }

        set 
        { 
            m_mute_music = value;
            m_music_source.mute = value;
        }
    }

    public bool MuteSFX
    {
        get { return m_mute_sfx; }

        set 
        { 
            m_mute_sfx = value;
            
            foreach (var key_value_pair in m_audio_sources_looping)
            {
                key_value_pair.Key.mute = value;
            }

            foreach (var key_value_pair in m_audio_sources_standard)
            {
                key_value_pair.Key.mute = value;
            }

            // NGUI's global sound volume is also set to 0 or 1, so interface sounds follow the
            // same flag.
            NGUITools.soundVolume = (value == true) ? 0.0f : 1.0f;
        }
    }

    private void Awake()
    {
        MonoBehaviourSingleton<SoundManager>.Instance = this;
        SoundItemBase[] components = base.gameObject.GetComponentsInChildren<SoundItemBase>();
        m_sounds = new Dictionary<SoundType, SoundItemBase>(components.Length);

        // Get sound types
        foreach (SoundItemBase item in components)
        {
            // If two items share a SoundType, the later one in the child order replaces the
            // earlier one.
            if (item.SoundType != SoundType.None)
            {
                m_sounds[item.SoundType] = item;
            }
        }

        // Every AudioSource already on each node joins its pool as free; the pool needs at least
        // one, because new sources are added to the first source's GameObject.
        Array.ForEach(m_node_audio_sources_looping.GetComponents<AudioSource>(), x => m_audio_sources_looping.Add(x, null));
        Array.ForEach(m_node_audio_sources_standard.GetComponents<AudioSource>(), x => m_audio_sources_standard.Add(x, null));

        on_awake_internal();
    }

    public void duck_music(float delay = 0.0f)
    {
        if (delay > 0.0f)
        {
            GameHelper.wait_to_call(this, () => { duck_music(0.0f); }, delay, false);
        }
        else
        {
            // Ducking starts only from a state not listed below, so a request made while already
            // ducking, fading out, paused or stopped is ignored.
            switch (m_music_state)
            {
                case MusicState.Stopped:
                case MusicState.Paused:
                case MusicState.FadingOut:
                case MusicState.Ducking:
                case MusicState.Ducked:
                    break;

                default:
                    // The ducked target is the modifier value itself, not a fraction of
                    // m_music_volume.
                    StartCoroutine(transition_music_coroutine(MusicState.Ducking, MusicState.Ducked, m_music_ducked_modifier, m_music_ducking_duration, m_music_ducking_curve));
                    break;
            }
        }
    }

    public AudioSource get_audio_source(SoundType sound_type, bool looping)
    {
        if (get_sound(sound_type) != null)
        {
            // Returns the first source in the chosen pool whose recorded item has this type,
            // whether or not it is still playing.
            Dictionary<AudioSource, SoundItemBase> sources = (looping == true) ? m_audio_sources_looping : m_audio_sources_standard;

            foreach (var key_value_pair in sources)
            {
                if (key_value_pair.Value != null && key_value_pair.Value.SoundType == sound_type)
                {
                    return key_value_pair.Key;
                }
            }
        }

        return null;
    }

    public float get_default_volume(SoundType sound)
    {
        SoundItemBase sound_item = get_sound(sound);

        if (sound_item == null)
        {
            return 0.0f;
        }

        return sound_item.Volume;
    }

    public float get_duration(SoundType sound)
    {
        SoundItemBase sound_item = get_sound(sound);

        if (sound_item == null)
        {
            return 0.0f;
        }

        // Clip length in seconds.
        return sound_item.AudioClip.length;
    }

    private AudioSource get_next_available_audio_source(Dictionary<AudioSource, SoundItemBase> sources)
    {
        AudioSource audio_source = null;
        float shortest_play_time = float.MaxValue;

        foreach (var key_value_pair in sources)
        {
            // A source counts as free if it never held an item, had its clip cleared, or has
            // finished playing without being paused by this class. The first free source found
            // wins at once.
            if (key_value_pair.Value == null || key_value_pair.Key.clip == null || (key_value_pair.Key.isPlaying == false && m_audio_source_pause_times.ContainsKey(key_value_pair.Key) == false))
            {
                audio_source = key_value_pair.Key;
                break;
            }

            // Once the pool is full, the busy source with the shortest clip is taken instead. For
            // example, among clips of 3 s and 1.2 s, the 1.2 s source is reused.
            if (sources.Count == MAX_NUM_AUDIO_SOURCE)
            {
                if (audio_source == null || key_value_pair.Key.clip.length < shortest_play_time)
                {
                    audio_source = key_value_pair.Key;
                    shortest_play_time = audio_source.clip.length;
                }
            }
        }

        if (audio_source == null)
        {
            // Reached only when the pool is below its limit and nothing is free; the new source
            // goes onto the first source's GameObject and joins the pool.
            audio_source = sources.Keys.First().gameObject.AddComponent<AudioSource>();
            sources[audio_source] = null;
        }

        // Stops whatever was playing and drops any pause record, so a later world unpause cannot
        // resume the old clip on this source.
        audio_source.Stop();
        m_audio_source_pause_times.Remove(audio_source);
        audio_source.mute = MuteSFX;
        audio_source.playOnAwake = false;

        return audio_source;
    }

    private SoundItemBase get_sound(SoundType sound)
    {
        if (sound == SoundType.None)
        {
            return null;
        }

        SoundItemBase sound_item = null;

        if (m_sounds.TryGetValue(sound, out sound_item) == false)
        {
            return null;
        }

        return sound_item;
    }

    public void lift_music(float delay = 0.0f)
    {
        if (delay > 0.0f)
        {
            GameHelper.wait_to_call(this, () => { lift_music(0.0f); }, delay, false);
        }
        else
        {
            // Lifting starts only from a state not listed below, returning the music to
            // m_music_volume.
            switch (m_music_state)
            {
                case MusicState.Stopped:
                case MusicState.Playing:
                case MusicState.Paused:
                case MusicState.FadingIn:
                case MusicState.Lifting:
                    break;

                default:
                    StartCoroutine(transition_music_coroutine(MusicState.Lifting, MusicState.Playing, m_music_volume, m_music_lifting_duration, m_music_lifting_curve));
                    break;
            }
        }
    }

    public void load()
    {
        MuteMusic = SaveSystem.get_bool(MUTE_MUSIC_SAVE_KEY, false);
        MuteSFX = SaveSystem.get_bool(MUTE_SFX_SAVE_KEY, false);
    }

    private void on_application_pause_listener(bool should_start_new_session)
    {
        // Only the music source is paused here; effect sources pause through the world-pause
        // events instead.
        toggle_audio_source(m_music_source, true);
    }

    private void on_application_resume_listener(bool should_start_new_session)
    {
        // Music that was stopped stays silent, and toggle_audio_source resumes only if a pause
        // time was recorded.
        if (m_music_state != MusicState.Stopped)
        {
            toggle_audio_source(m_music_source, false);
        }
    }

    private void on_awake_internal()
    {
        SoundItemPrize[] prize_sound_items = base.gameObject.GetComponentsInChildren<SoundItemPrize>();

        for (int i = 0; i < prize_sound_items.Length; ++i)
        {
            m_prize_sounds[prize_sound_items[i].PrizeUniqueId] = prize_sound_items[i];
        }
    }

    private void on_machine_setup_start_listener(Machine machine)
    {
        // Rewinds the current music clip to its start when a machine begins setup.
        m_music_source.time = 0.0f;
    }

    public void on_setup()
    {
        // Must run after Awake; until then no pause, resume or machine-setup event reaches this
        // class.
        Main.on_world_pause_event += on_world_pause_listener;
        Main.on_world_unpause_event += on_world_unpause_listener;
        SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;

        on_setup_internal();
    }

    private void on_setup_internal()
    {
        Main.on_machine_setup_start_event += on_machine_setup_start_listener;
    }

    private void on_world_pause_listener()
    {
        toggle_sounds_that_pause_with_world(m_audio_sources_looping, true);
        toggle_sounds_that_pause_with_world(m_audio_sources_standard, true);
    }

    private void on_world_unpause_listener()
    {
        toggle_sounds_that_pause_with_world(m_audio_sources_looping, false);
        toggle_sounds_that_pause_with_world(m_audio_sources_standard, false);
    }

    public void pause_music(bool fade_out = false, float delay = 0.0f)
    {
        if (delay > 0.0f)
        {
            GameHelper.wait_to_call(this, () => { pause_music(fade_out, 0.0f); }, delay, false);
        }
        else
        {
            switch (m_music_state)
            {
                case MusicState.Stopped:
                case MusicState.Paused:
                    break;

                default:
                    // Fades to volume 0 and then pauses; with fade_out false the duration is 0, so
                    // the state switches at once.
                    StartCoroutine(transition_music_coroutine(MusicState.FadingOut, MusicState.Paused, 0.0f, fade_out == true ? m_music_fade_out_duration : 0.0f, m_music_fade_out_curve));
                    break;
            }
        }
    }

    public void play_looping_sound(SoundType sound_type, bool unique = true, float delay = 0.0f)
    {
        if (unique == true)
        {
            foreach (var key_value_pair in m_audio_sources_looping)
            {
                // With unique set, the request is dropped if a looping source is already playing
                // this type.
                if (key_value_pair.Value != null && key_value_pair.Value.SoundType == sound_type && key_value_pair.Key.isPlaying == true)
                {
                    return;
                }
            }
        }

        StartCoroutine(play_sound_coroutine(sound_type, true, delay));
    }

    public void play_loot_sound(LootBase loot, AcquisitionType acquisition_type, float delay = 0.0f)
    {
        // Mission-reward and prize-wheel acquisitions make no sound here. Prize loot plays its own
        // sound by unique id, and any other loot plays the generic acquired sound.
        if (loot != null && acquisition_type != AcquisitionType.MissionReward && acquisition_type != AcquisitionType.PrizeWheel)
        {
            LootPrize prize_loot = loot as LootPrize;

            if (prize_loot != null)
            {
                play_prize_sound(prize_loot.UniqueID, delay);
            }
            else
            {
                play_sound(SoundType.BinItemAcquired);
            }
        }
    }

    public void play_music(SoundType sound_type, bool fade_in = false, float delay = 0.0f)
    {
        SoundItemBase sound_item = get_sound(sound_type);
        
        if (sound_item != null)
        {
            StartCoroutine(play_music_coroutine(sound_item, fade_in, delay));
        }
    }

    private IEnumerator play_music_coroutine(SoundItemBase sound_item, bool fade_in, float delay)
    {
        if (delay > 0.0f)
        {
            yield return new WaitForSeconds(delay);
        }

        AudioClip clip = sound_item.AudioClip;

        if (clip != null)
        {
            m_music_source.clip = clip;
            // Kept so that a later lift_music returns to this item's volume.
            m_music_volume = sound_item.Volume;

            if (fade_in == true && m_music_state == MusicState.Stopped || m_music_state == MusicState.Paused)
            {
                m_music_source.volume = 0.0f;
            }

            // Music already playing is not restarted; only the clip and the volume transition
            // change.
            if (m_music_source.isPlaying == false)
            {
                m_music_source.Play();
            }

            // If the state is already Playing, the transition sets the target volume at once
            // instead of fading.
            StartCoroutine(transition_music_coroutine(MusicState.FadingIn, MusicState.Playing, sound_item.Volume, fade_in == true ? m_music_fade_in_duration : 0.0f, m_music_fade_in_curve));
        }
    }

    public void play_prize_sound(string prize_id, float delay = 0.0f)
    {
        if (string.IsNullOrEmpty(prize_id) == false)
        {
            SoundItemBase prize_sound_item = null;

            if (m_prize_sounds.TryGetValue(prize_id, out prize_sound_item) == true)
            {
                StartCoroutine(play_sound_coroutine(prize_sound_item, false, delay));
            }
            else
            {
                Debug.LogWarning("Missing SoundItemPrize for UniqueID: " + prize_id, this);
            }
        }
    }

    public void play_sound(SoundType sound_type, float delay = 0.0f)
    {
        StartCoroutine(play_sound_coroutine(sound_type, false, delay));
    }

    private IEnumerator play_sound_coroutine(SoundItemBase sound_item, bool looping, float delay)
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        AudioClip clip = null;

        // Throttles repeats. For example, with DelayBetweenPlays 0.5 and LastPlayTime 10.0, a
        // request at Time.time 10.3 is dropped and one at 10.5 plays. The clip is read only after
        // the throttle check passes.
        if ((sound_item.DelayBetweenPlays <= 0.0f || Time.time - sound_item.LastPlayTime >= sound_item.DelayBetweenPlays) && (clip = sound_item.AudioClip) != null)
        {
            Dictionary<AudioSource, SoundItemBase> sources = (looping == true) ? m_audio_sources_looping : m_audio_sources_standard;
            AudioSource available_source = get_next_available_audio_source(sources);

            // Records the item on the source so that stop_sound, get_audio_source and world
            // pausing can find it.
            sources[available_source] = sound_item;
            available_source.loop = looping;
            available_source.clip = clip;
            available_source.volume = sound_item.Volume;

            // While the world is paused, an item that pauses with the world is set up on the
            // source but not started, and its LastPlayTime stays unchanged.
            if (!sound_item.PauseWithWorld || !Main.IsWorldPaused)
            {
                sound_item.LastPlayTime = Time.time;
                available_source.Play();
            }
        }
    }

    private IEnumerator play_sound_coroutine(SoundType sound_type, bool looping, float delay)
    {
        SoundItemBase sound_item = get_sound(sound_type);

        if (sound_item != null)
        {
            StartCoroutine(play_sound_coroutine(sound_item, looping, delay));
        }

        // The delay is handled by the inner coroutine, so this one ends after a single frame.
        yield return null;
    }

    public void save()
    {
        SaveSystem.set_bool(MUTE_MUSIC_SAVE_KEY, MuteMusic);
        SaveSystem.set_bool(MUTE_SFX_SAVE_KEY, MuteSFX);
    }

    public void stop_music(bool fade_out = false, float delay = 0.0f)
    {
        if (delay > 0.0f)
        {
            GameHelper.wait_to_call(this, () => { stop_music(fade_out, 0.0f); }, delay, false);
        }
        else
        {
            switch (m_music_state)
            {
                case MusicState.Stopped:
                    break;

                default:
                    StartCoroutine(transition_music_coroutine(MusicState.FadingOut, MusicState.Stopped, 0.0f, fade_out == true ? m_music_fade_out_duration : 0.0f, m_music_fade_out_curve));
                    break;
            }
        }
    }

    public void stop_sound(SoundType sound_type)
    {
        stop_sound(m_audio_sources_looping, sound_type);
        stop_sound(m_audio_sources_standard, sound_type);
    }

    private void stop_sound(Dictionary<AudioSource, SoundItemBase> sources, SoundType sound_type)
    {
        foreach (var key_value_pair in sources)
        {
            if (key_value_pair.Value != null && key_value_pair.Value.SoundType == sound_type)
            {
                key_value_pair.Key.Stop();
                // Clearing the clip makes get_next_available_audio_source treat this source as
                // free.
                key_value_pair.Key.clip = null;
            }
        }
    }

    private void toggle_audio_source(AudioSource source, bool pause)
    {
        if (pause == true)
        {
            if (source.isPlaying == true)
            {
                // The time is saved before pausing so that resume can seek back to it, and the
                // entry keeps the source from being taken as free meanwhile.
                m_audio_source_pause_times[source] = source.time;
                source.Pause();
            }
        }
        else
        {
            float time = 0.0f;

            if (m_audio_source_pause_times.TryGetValue(source, out time) == true)
            {
                // Play comes first and the seek second, so playback resumes from the saved time
                // rather than from the start.
                source.Play();
                source.time = time;
                m_audio_source_pause_times.Remove(source);
            }
        }
    }

    private void toggle_sounds_that_pause_with_world(Dictionary<AudioSource, SoundItemBase> sources, bool pause)
    {
        foreach (var key_value_pair in sources)
        {
            if (key_value_pair.Value != null && key_value_pair.Value.PauseWithWorld == true)
            {
                toggle_audio_source(key_value_pair.Key, pause);
            }
        }
    }

    private IEnumerator transition_music_coroutine(MusicState state_start, MusicState state_end, float volume_end, float duration, AnimationCurve transition_curve)
    {
        // Taking a new id makes every older running transition stop touching the volume.
        int coroutine_id = ++m_music_transition_coroutine_id;
        float time_start = Time.time;
        float time_normilized = 0.0f;
        float volume_start = m_music_source.volume;

        // If the music is already in the end state or the duration is 0, the timed section is
        // skipped and only the final volume and state below are applied.
        if (m_music_state != state_end && duration > 0.0f)
        {
            m_music_state = state_start;
            
            // The loop ends when this coroutine reaches the end or when another caller changes
            // m_music_state.
            while (m_music_state == state_start)
            {
                yield return new WaitForFixedUpdate();

                if (coroutine_id == m_music_transition_coroutine_id)
                {
                    // Progress is elapsed time over duration, held so it never goes backwards. For
                    // example, after 1 s of a 2 s fade it is 0.5, and the volume is the lerp from
                    // start to end at curve(0.5).
                    time_normilized = Mathf.Max(time_normilized, (Time.time - time_start) / duration);
                    m_music_source.volume = Mathf.Lerp(volume_start, volume_end, transition_curve.Evaluate(time_normilized));

                    if (time_normilized >= 1.0f)
                    {
                        m_music_state = state_end;
                    }
                }
            }

            // A newer transition has taken over, so this one leaves the volume and state as the
            // newer one set them.
            if (coroutine_id != m_music_transition_coroutine_id)
            {
                yield break;
            }

            // Snaps to the exact target in case the curve ends short of 1.
            m_music_source.volume = volume_end;
            
            if (m_music_state == MusicState.Stopped)
            {
                m_music_source.Stop();
            }
            else if (m_music_state == MusicState.Paused)
            {
                m_music_source.Pause();
            }
        }

        m_music_source.volume = volume_end;
        m_music_state = state_end;
    }
}
