/*
 * Plays a completion effect, either snapping its tweens to their end state at once or playing
 * sound, tweens and particles. After the particles' duration it hides them and raises a static
 * event carrying this widget. reset rewinds the tweens.
 */
using UnityEngine;
using System;

public class WidgetComplete : MonoBehaviour {
    [SerializeField]
    private SoundType m_sound_complete = SoundType.None;
    [SerializeField]
    private float m_sound_complete_delay = 0f;
    [SerializeField]
    private ParticleSystem[] m_particles_complete;
    [SerializeField]
    private UITweener[] m_tweens_complete;
   
    /// <summary>
    /// Static, so a single subscriber hears every widget and tells them apart by the argument.
    /// </summary>
    public static event Action<WidgetComplete> on_particles_complete_event;
    private void on_particles_complete() {
        NGUITools.SetActive(this.m_particles_complete, false);
        if(WidgetComplete.on_particles_complete_event != null)
            WidgetComplete.on_particles_complete_event(this);
    }
    public void play(bool instant) {
        NGUITools.SetActive(this.gameObject, true);
        if(instant) {
            // Sampling at factor 1 jumps to the tween end. The instant path plays no sound or
            // particles and never raises the event.
            foreach(UITweener tween in this.m_tweens_complete)
                tween.Sample(1f, true);    
        } else {
            MonoBehaviourSingleton<SoundManager>.Instance.play_sound(this.m_sound_complete, this.m_sound_complete_delay);
            UIHelper.play_tweens(this.m_tweens_complete, true, true);
            NGUITools.SetActive(this.m_particles_complete, true);
            // The duration returned by play_particles becomes the delay before cleanup and the
            // event.
            float wait = UIHelper.play_particles(this.m_particles_complete);
            GameHelper.wait_to_call(this, new Action(this.on_particles_complete), wait, false);
        }
    }
    public void reset() {
        UIHelper.reset_tweens(this.m_tweens_complete);
    }
}
