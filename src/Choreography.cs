/*
 * Plays one animated piece, such as a reward flying to its target, in fixed stages: an optional
 * delay, show tweens, a bezier flight with path tweens, then landing tweens, after which it
 * reports finished. play resets the tweens, label, icon and position from an Options value; a
 * coroutine then waits out the delay, starts the sub-choreographies with their matching
 * sub_options and chains the stages through callbacks. Two static events are shared by every
 * instance, so a parent hears when a child finishes or is destroyed and finishes itself only once
 * all its children are done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manage a sequence of tweens and other actions. 
/// </summary>
public class Choreography : MonoBehaviour
{
    /// <summary>
    /// Per-play settings; a default value means no delay override, no origin, no text and no extra
    /// flags, and m_options returns to default after every finish.
    /// </summary>
    public struct Options
    {
        public BezierPath.Options bezier_options;
        /// <summary>
        /// Matched to m_sub_choreography by index; missing entries fall back to a default Options.
        /// </summary>
        public Options[] sub_options;

        public Transform choreography_origin;

        public UIAtlas atlas;
        public ResourceID widget_id;
        public string sprite_name;
        public string text;

        public float show_delay;
        
        public bool hide_target_after_land;
        public bool screen_space;
        public bool destroy_on_finish;
    }

    //--------------------------------------------------------------------------
    // VARIABLES

    [SerializeField] protected UITweener[] m_tweens_show = null;
    [SerializeField] protected UITweener[] m_tweens_path = null;
    [SerializeField] protected UITweener[] m_tweens_land = null;

    [SerializeField] protected List<Choreography> m_sub_choreography = null;

    [SerializeField] protected BezierPath m_bezier = null;

    [SerializeField] protected UILabel m_label = null;
    [SerializeField] protected WidgetIcon2D m_icon = null;
    [SerializeField] protected Transform m_widget_attach = null;

    [SerializeField] private SoundType m_on_bezier_play_sound = SoundType.None;
    [SerializeField] private SoundType m_on_bezier_finish_sound = SoundType.None;

    /// <summary>
    /// Used only when the Options show_delay is zero or negative.
    /// </summary>
    [SerializeField] protected float m_show_delay = 0.0f;

    [SerializeField] protected bool m_hide_target_after_land = false;
    [SerializeField] protected bool m_screen_space = false;

    /// <summary>
    /// Scale is randomized only when both min and max differ from 1.
    /// </summary>
    [Range(0.01f, 10.0f)]
    [SerializeField] protected float m_min_scale = 1.0f;
    [Range(0.01f, 10.0f)]
    [SerializeField] protected float m_max_scale = 1.0f;

    [Range(-179.0f, 179.0f)]
    [SerializeField] protected float m_random_rotation = 0.0f;

    /// <summary>
    /// Options of the play in progress; play_path adds the bezier finish callback to its
    /// bezier_options.
    /// </summary>
    protected Options m_options = new Options();

    protected bool m_playing = false;

    protected Transform m_transform = null;

    //--------------------------------------------------------------------------
    // ACCESSORS

    public BezierPath BezierPath { set { m_bezier = value;} get{ return m_bezier; } }
    /// <summary>
    /// True while this instance or any sub-choreography, checked recursively, is still running.
    /// </summary>
    public bool Playing
    {
        get
        {
            // check sub
            if (m_sub_choreography != null)
            {
                foreach (Choreography c in m_sub_choreography)
                {
                    if (c.Playing)
                        return true;
                }
            }

            return m_playing;
        }
    }

    /// <summary>
    /// Static, so every instance hears every other instance's finish and destroy; the listeners
    /// filter by membership in m_sub_choreography.
    /// </summary>
    protected static event Action<Choreography> on_finished_event = null;
    protected static event Action<Choreography> on_destroy_event = null;

    //--------------------------------------------------------------------------
    // INITIALIZATION

    protected virtual void Awake()
    {
        m_transform = transform;

        // Subscribing here and unsubscribing in OnDestroy keeps the static events from holding
        // destroyed instances.
        set_listeners();
    }

    //--------------------------------------------------------------------------
    // CLASS METHODS

    public float calculate_duration(Options options = default(Options))
    {
        // Sums the delay, show tweens, land tweens and bezier time; path tweens are not added
        // since they start with the bezier, and sub-choreographies are not counted. For example a
        // 0.5 delay, 0.3 show, 0.2 land and 1.0 bezier give 2.0 seconds.
        float duration = (options.show_delay > 0.0f)
            ? options.show_delay
            : m_show_delay;

        duration += UIHelper.get_tween_duration(m_tweens_show);
        duration += UIHelper.get_tween_duration(m_tweens_land);
        duration += m_bezier.Duration;

        return duration;
    }
    private void on_bezier_finished()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(m_on_bezier_finish_sound);

        // play landing tweeners
        UITweener final_tween = UIHelper.play_tweens(m_tweens_land);
        // Waits for the tween that play_tweens returns, its delay plus duration, before ending the
        // landing; with no land tweens the choreography finishes at once.
        if (final_tween != null)
        {
            GameHelper.wait_to_call(this, on_land_finished, final_tween.delay + final_tween.duration);
        }
        else
        {
            on_land_finished();
        }
    }
    private void on_destroy_listener(Choreography choreography)
    {
        if (m_sub_choreography != null && m_sub_choreography.Contains(choreography))
        {
            m_sub_choreography.Remove(choreography);
        }
    }
    protected virtual bool on_finished()
    {
        // Cleared before the check so Playing reflects only the sub-choreographies.
        m_playing = false;

        // A sub still running defers the finish; on_finished_listener retries when that sub
        // reports its own finish.
        if (Playing)
            return false;

        // notify
        if (on_finished_event != null)
        {
            on_finished_event(this);
        }

        // destroy_on_finish comes only from the play Options, so a plain play() never destroys the
        // object.
        if (m_options.destroy_on_finish)
        {
            Destroy(gameObject);
        }

        // A later play starts from default settings unless new Options are passed.
        m_options = new Options();

        return true;
    }
    private void on_finished_listener(Choreography choreography)
    {
        // Runs only when this instance has ended its own stages, is active and the sender is one
        // of its subs; on_finished then rechecks any other subs.
        if (!m_playing && gameObject.activeSelf && m_sub_choreography != null && m_sub_choreography.Contains(choreography))
        {
            on_finished();
        }
    }
    private void on_land_finished()
    {
        // Either the serialized flag or the per-play option hides the target once landing ends.
        if (m_hide_target_after_land || m_options.hide_target_after_land)
        {
            m_bezier.Target.gameObject.SetActive(false);
        }

        on_finished();
    }
    protected virtual void on_show()
    {
        // Reactivates the target that reset_to_begining hid for the show delay.
        if (!m_bezier.Target.gameObject.activeSelf)
        {
            m_bezier.Target.gameObject.SetActive(true);
        }
    }
    private void OnDestroy()
    {
        remove_listeners();

        // notify
        if (on_destroy_event != null)
        {
            // Lets any parent remove this instance from its sub list so its Playing no longer
            // waits on it.
            on_destroy_event(this);
        }
    }

    //--------------------------------------------------------------------------
    // PLAY METHODS

    public void play()
    {
        play(new Options());
    }
    public virtual void play(BezierPath.Options bezier_options)
    {
        Options options = new Options();
        options.bezier_options = bezier_options;

        play(options);
    }
    public virtual void play(Options options)
    {
        // Set first so Playing reports true during the delay.
        m_playing = true;

        // show the entire choreography
        gameObject.SetActive(true);

        // reset to the beginning values
        reset_to_begining(options);

        // The rest of the sequence runs from this coroutine, so the object must stay active until
        // the path starts.
        StartCoroutine(wait_to_show_coroutine());
    }
    public virtual void play(Action on_bezier_finished_listener)
    {
        BezierPath.Options options = new BezierPath.Options();
        // The listener is attached to the bezier options, so it fires when the flight ends, before
        // the landing tweens.
        options.on_finished_event += on_bezier_finished_listener;

        play(options);
    }
    private void play_path()
    {
        // Appended to the options passed in, so a caller's own bezier listener still runs
        // alongside on_bezier_finished.
        m_options.bezier_options.on_finished_event += on_bezier_finished;

        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(m_on_bezier_play_sound);

        // start the bezier
        m_bezier.play(m_options.bezier_options);
        // play path tweeners
        UIHelper.play_tweens(m_tweens_path);

        // add a random rotation for physics effect
        if (m_random_rotation != 0.0f)
        {
            // Passes the target's current angles, including the random tilt from
            // reset_to_begining, and a zero rotation to UIHelper.begin_rotation over the bezier
            // duration.
            UIHelper.begin_rotation(m_bezier.Target, m_bezier.Duration,
                m_bezier.Target.transform.localRotation.eulerAngles,
                MathHelper.VECTOR3_ZERO
                );
        }
    }

    //--------------------------------------------------------------------------
    // RESET METHODS

    protected virtual void remove_listeners()
    {
        on_finished_event -= on_finished_listener;
        on_destroy_event -= on_destroy_listener;
    }
    public void reset_to_begining()
    {
        reset_to_begining(new Options());
    }
    public void reset_to_begining(Options options)
    {
        m_options = options;

        // World-space choreographies move to the origin: its world position goes to screen space
        // through the UI camera when it is on the Interface layer, or the main game camera
        // otherwise, then back to UI world space.
        if(!m_options.screen_space && !m_screen_space && m_options.choreography_origin != null)
        {
            Vector3 position = MathHelper.VECTOR3_ZERO;
             
            // convert into screen space first
            if (m_options.choreography_origin.gameObject.layer == LayerDefinitions.Interface)
            {
                position = UICamera.mainCamera.WorldToScreenPoint(m_options.choreography_origin.position);
            }
            else
            {
                position = Main.Camera.WorldToScreenPoint(m_options.choreography_origin.position);
            }

            // now convert screen to UI world space
            gameObject.transform.position = UICamera.mainCamera.ScreenToWorldPoint(position);
        }

        // update the text
        if (m_label != null)
        {
            // An empty text hides the label through alpha instead of deactivating it.
            if (!string.IsNullOrEmpty(m_options.text))
            {
                m_label.text = m_options.text;
                m_label.alpha = 1.0f;
            }
            else
            {
                m_label.alpha = 0.0f;
            }
        }
        if (m_icon != null)
        {
            m_icon.change_sprite(m_options.sprite_name, m_options.atlas);
            m_icon.Sprite.alpha = 1.0f;
        }
        if (m_widget_attach != null)
        {
            UIHelper.attach_widget(m_options.widget_id, m_widget_attach);
        }

        // reset tweens
        if (m_tweens_land != null)
        {
            // All three tween groups are rewound so a replay starts from their first frame.
            foreach (UITweener tween in m_tweens_land)
            {
                tween.ResetToBeginning();
            }
        }
        if (m_tweens_path != null)
        {
            foreach (UITweener tween in m_tweens_path)
            {
                tween.ResetToBeginning();
            }
        }
        if (m_tweens_show != null)
        {
            foreach (UITweener tween in m_tweens_show)
            {
                tween.ResetToBeginning();
            }
        }

        // reset the path
        m_bezier.reset_to_beginning(m_options.bezier_options);

        // hide target until the delay runs out
        if (m_options.show_delay > 0.0f || m_show_delay > 0.0f)
        {
            // The target stays hidden until on_show runs after the delay.
            m_bezier.Target.gameObject.SetActive(false);
        }

        // add a random rotation for fun effect
        if(m_random_rotation != 0.0f)
        {
            // Adds a random angle between zero and m_random_rotation to the current rotation; for
            // example -30 gives a value between -30 and 0 degrees.
            m_bezier.Target.transform.Rotate(0.0f, 0.0f, (m_random_rotation >= 0.0f) ? UnityEngine.Random.Range(0.0f, m_random_rotation) : UnityEngine.Random.Range(m_random_rotation, 0.0f));
        }

        // randomize scale
        if(m_min_scale != 1.0f && m_max_scale != 1.0f)
        {
            // One uniform factor, e.g. from 0.8 to 1.2, applied to all three axes and replacing
            // the previous scale.
            m_bezier.Target.transform.localScale = MathHelper.VECTOR3_ONE * UnityEngine.Random.Range(m_min_scale, m_max_scale);
        }
    }
    protected virtual void set_listeners()
    {
        on_finished_event += on_finished_listener;
        on_destroy_event += on_destroy_listener;
    }

    //--------------------------------------------------------------------------
    // COROUTINES

    private IEnumerator wait_to_show_coroutine()
    {
        // The per-play delay overrides the serialized one only when positive.
        yield return new WaitForSeconds((m_options.show_delay > 0.0f) ? m_options.show_delay : m_show_delay);

        on_show();

        // Subs start after this delay but before this instance's show tweens, then run alongside
        // it.
        if (m_sub_choreography != null)
        {
            for (int i = 0; i < m_sub_choreography.Count; ++i)
            {
                Options sub_params = (m_options.sub_options != null && i < m_options.sub_options.Length) ? m_options.sub_options[i] : new Options();

                m_sub_choreography[i].play(sub_params);
            }
        }

        // start route after showing
        UITweener final_tween = UIHelper.play_tweens(m_tweens_show);
        // The path starts once the tween returned by play_tweens has run its delay and duration.
        if (final_tween != null)
        {
            GameHelper.wait_to_call(this, play_path, final_tween.delay + final_tween.duration);
        }
        else
        {
            play_path();
        }
    }
}
