using UnityEngine;
using System;
using System.Linq;

public class WidgetStarProgression : MonoBehaviour
{
    private const float STAR_DELAY = 0.2f;

    /// <summary>
    /// The animation clip responsible to indicating a star is being filled
    /// </summary>
    [SerializeField]
    private AnimationClip m_clip_motion;

    /// <summary>
    /// The main animation that plays the motion clip
    /// </summary>
    [SerializeField]
    private Animation m_animation;

    /// <summary>
    /// The motion sprite visible during the transition between
    /// an empty and a filled star on the seesaw widget
    /// </summary>
    [SerializeField]
    private UISprite m_motion;

    /// <summary>
    /// The glow state sprite indicating
    /// the player is on this star
    /// </summary>
    [SerializeField]
    private UISprite m_glow;

    /// <summary>
    /// The filled state sprite indicating
    /// this star has been unlocked
    /// </summary>
    [SerializeField]
    private UISprite m_filled;

    /// <summary>
    /// The empty state sprite indicating
    /// this is an upcoming star
    /// </summary>
    [SerializeField]
    private UISprite m_empty;

    /// <summary>
    /// Trigged once the Level has been changed through the public Level
    /// 
    /// @event OnLevelAssigned
    /// </summary>
    public static event Action<WidgetStarProgression> on_level_assigned_event;

    /// <summary>
    /// Triggered once the star progression widget transition state has completed
    /// 
    /// @event OnToggleComplete
    /// </summary>
    public static event Action<WidgetStarProgression> on_toggle_complete_event;

    public static float s_animation_delay = 1;

    /// <summary>
    /// The last index which has been animated
    /// </summary>
    public static int s_animation_index;

    /// <summary>
    /// The player level that is needed to unlock this seesaw star
    /// </summary>
    private int m_level;

    /// <summary>
    /// All of the tweens for this object. This
    /// includes the widget animations as well as
    /// child object tweens
    /// </summary>
    private UITweener[] m_tweens;

    private void on_animation_motion_complete()
    {
        // Turn off motion sprites, and toggle visiblity of empty/filled/glow states
        toggle_sprites();

        // The highest index which has been animated
        WidgetStarProgression.s_animation_index = Mathf.Max(Level, WidgetStarProgression.s_animation_index);
    }

    private void play_animation()
    {
        // Turn on the motion sprite
        NGUITools.SetActive(m_motion, true);

        // Play the animation that shows the transition from empty to filled
        m_animation.Play(m_clip_motion.name);

        // Start up a game helper to tell us when the motion clip has stopped
        GameHelper.wait_to_call(this, on_animation_motion_complete, m_clip_motion.length, false);
    }

    /// <summary>
    /// Reset the sprites and prepare for a possible animation change
    /// </summary>
    public void refresh()
    {
        reset();

        // Check if the star is visible on the seesaw object
        if (this.gameObject.activeSelf == true && Level <= MonoBehaviourSingleton<Player>.Instance.Level)
        {
            // Animate if this star hasn't been unlocked yet
            if (Level <= WidgetStarProgression.s_animation_index)
            {
                // This star has been seen already, toggle the sprites immediately
                toggle_sprites();
            }
            else if (Level <= MonoBehaviourSingleton<Player>.Instance.Level)
            {
                // Animate the stars unlocking
                GameHelper.wait_to_call(this, play_animation, s_animation_delay, false);

                float ratio = (float) MonoBehaviourSingleton<Player>.Instance.Level /
                    (float) MonoBehaviourSingleton<MachineManager>.Instance.Machines[MonoBehaviourSingleton<MachineManager>.Instance.Machines.Count - 1].UnlockLevel;

                // Animate stars unlocking faster the higher the player level
                // 
                // 0.2 means it should take around 20 seconds to reach level 16
                // 
                // 0.02 means it should take around 2 seconds to reach level 100
                WidgetStarProgression.s_animation_delay += Mathf.Lerp(WidgetStarProgression.STAR_DELAY, 0.02f, ratio * ratio);
            }
        }
    }

    /// <summary>
    /// Resets the progress bar level widget state <see cref="WidgetStarProgression"/>
    /// </summary>
    private void reset()
    {
        // Clean up everything
        StopAllCoroutines();

        // Grab all of the child tweens
        if (m_tweens == null)
        {
            m_tweens = GetComponentsInChildren<UITweener>(true);
        }

        // Do not display if this level is 1 or below
        NGUITools.SetActive(this.gameObject, Level > 1);

        // Limit what sprites we are drawing
        NGUITools.SetActive(m_motion, false);
        NGUITools.SetActive(m_empty, true);
        NGUITools.SetActive(m_filled, false);
        NGUITools.SetActive(m_glow, false);

        // Reset tweens
        UIHelper.reset_tweens(m_tweens);

        Array.ForEach(m_tweens, x => GameHelper.reset_locals(x.transform));
    }

    /// <summary>
    /// Resets all animation data initialized by <see cref="WidgetStarProgression"/>
    /// 
    /// Intended to be run while within the HQ
    /// </summary>
    public static void reset_animation_index()
    {
        WidgetStarProgression.s_animation_index = 0;
        WidgetStarProgression.s_animation_delay = 1;
    }

    private void toggle_sprites()
    {
        // Make sure the motion clip is off
        NGUITools.SetActive(m_motion, false);

        // Allow the empty star to show
        NGUITools.SetActive(m_empty, Level > MonoBehaviourSingleton<Player>.Instance.Level);

        // Activate the filled star sprite
        NGUITools.SetActive(m_filled, Level <= MonoBehaviourSingleton<Player>.Instance.Level);

        // Turn on the glow if this is the last achieved star on the progress bar
        NGUITools.SetActive(m_glow, Level == MonoBehaviourSingleton<Player>.Instance.Level);

        // Tween the glow in
        if (Level == MonoBehaviourSingleton<Player>.Instance.Level)
        {
            // Fade in any glow tweens
            UIHelper.play_tweens(m_tweens, true, true);
        }

        // Notify listeners that the toggle has completed
        if (on_toggle_complete_event != null)
        {
            on_toggle_complete_event(this);
        }
    }

    /// <summary>
    /// The player level that is needed to unlock this seesaw star
    /// </summary>
    public int Level
    {
        get { return m_level; }
        set {
            m_level = value;
            reset();

            // (!) OnLevelAssigned should be the last thing heard from us during assignment phase
            if (on_level_assigned_event != null)
            {
                on_level_assigned_event(this);
            }
        }
    }
}
