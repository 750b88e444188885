using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A widget that represents the jackpot.
/// </summary>
public class WidgetJackpot : MonoBehaviour
{
    //
    // Events
    //
    public static event Action on_jackpot_choreography_complete_event;
    public static event Action on_jackpot_dismiss_complete_event;

    //
    // Inspector Fields
    //
    [SerializeField] Choreography[] m_choreos_show     = null; // Show cycle choreographies.
    [SerializeField] Choreography[] m_choreos_dismiss  = null; // Dismiss cycle choreographies.
    [SerializeField] UITweener[]    m_tweens_show      = null; // UI alpha tweeners.
    [SerializeField] GameObject     m_lights_sign      = null; // Parent of light sign to delegage tweeners.
    [SerializeField] GameObject     m_lights_wheel     = null; // Parent of light wheel to delegate tweeners.
    [SerializeField] GameObject     m_cannon_left      = null; // Cannon left tweener.
    [SerializeField] GameObject     m_cannon_right     = null; // Cannon right tweener.
    [SerializeField] Transform      m_flyoff_origin    = null; // Screen position of the wheel (origin), where the prize flyoff will start.
    [SerializeField] UIButton       m_button_share     = null; // Share from jackpot button.
    [SerializeField] UIEventTrigger m_trigger_dismiss  = null; // Screen trigger for dismissing.
    [SerializeField] UILabel        m_label_amount     = null; // Label for the amount won.
    [SerializeField] float          m_label_frame_delta= 0.0f; // How fast the label text increments.
    [SerializeField] float          m_delay_light_sign = 0.0f; // Time between playing next tween for light sign.
    [SerializeField] float          m_delay_light_wheel= 0.0f; // Time between playing next tween for light wheel.
    [SerializeField] float          m_delay_flyoffs    = 0.0f; // Delay before prize flyoffs.
    [SerializeField] float          m_delay_sound_confetti= 0.0f;// Delay between playing confetti sound.
    [SerializeField] float          m_delay_sound_pony = 0.0f; // Delay between playing pony sound.

    //
    // Fields
    //
    UITweener[]            m_tweens_light_wheel   = null; // UI alpha tweeners for lights (wheel).
    UITweener[]            m_tweens_light_sign    = null; // UI alpha tweeners for lights (sign).
    int                    m_amount               = 0;    // Amount won. Use for wheel flyoff prefab instantiation.
    UITweener[]            m_tweens_cannon_left   = null; // UI fill tweeners to update cannon left fill.
    ParticleSystem[]       m_particle_systems     = null; // Particles that play when the widget is shown.
    float                  m_display_value        = 0.0f; // Temporary value to hold current displayed amount when animating.
    UITweener[]            m_tweens_cannon_right  = null; // UI fill tweeners to update cannon right fill.

    //
    // Properties
    //
    public bool ChoreographyComplete
    {
        get { return m_trigger_dismiss.collider.enabled; }
    }

    //
    // Methods
    //
    void Awake()
    {
        // Auto-find components
        m_tweens_cannon_left  = m_cannon_left.GetComponents<UITweener>();
        m_tweens_cannon_right = m_cannon_right.GetComponents<UITweener>();
        m_tweens_light_sign   = SortingHelper.get_sorted_component_list<UITweener>(m_lights_sign, false);
        m_tweens_light_wheel  = SortingHelper.get_sorted_component_list<UITweener>(m_lights_wheel, false);
        m_particle_systems    = GetComponentsInChildren<ParticleSystem>();

        // Hide on start to prevent showing it immediately.
        NGUITools.SetActive(gameObject, false);
    }

    public void dismiss() // Call from C# only: do not connect to UI.
    {
        if(gameObject.activeSelf && ChoreographyComplete) // Make sure that the jackpot isn't dismissed before it's shown.
        {
            m_trigger_dismiss.collider.enabled = false;

            // Stop particles from playing.
            foreach(ParticleSystem ps in m_particle_systems)
                ps.Stop();

            // Choreos for dismiss cycle.
            foreach(Choreography choreo in m_choreos_dismiss)
                choreo.play();

            UITweener show_tween = UIHelper.play_tweens(m_tweens_show, false, false);

            GameHelper.wait_to_call(this, on_dismiss_complete, show_tween.duration + show_tween.delay, false);
        }
    }

    /// <summary>
    /// Decrements the pay label over time.
    /// </summary>
    IEnumerator label_coroutine()
    {
        m_display_value = m_amount;
        while(m_display_value > 0)
        {
            yield return new WaitForFixedUpdate();

            if(Mathf.FloorToInt(m_display_value) > 0)
                m_display_value -= Mathf.Min(m_label_frame_delta * m_display_value, m_display_value);
            else
                m_display_value = 0.0f;

            m_label_amount.text = m_display_value.ToString("N0");
        }

        m_label_amount.text = string.Empty;
    }

    /// <summary>
    /// Plays the light sign UI tweeners.
    /// </summary>
    IEnumerator lights_sign_coroutine()
    {
        for(int i = 0; i < m_tweens_light_sign.Length; ++i)
        {
            m_tweens_light_sign[i].ResetToBeginning(); // Reset to beginning to recover from a previous dismiss premature.
            m_tweens_light_sign[i].PlayForward();
            yield return new WaitForSeconds(m_delay_light_sign);
        }
    }

    /// <summary>
    /// Plays the light wheel UI tweeners.
    /// </summary>
    IEnumerator lights_wheel_coroutine()
    {
        for(int i = 0; i < m_tweens_light_wheel.Length; ++i)
        {
            m_tweens_light_wheel[i].ResetToBeginning(); // Reset to beginning to recover from a previous dismiss premature.
            m_tweens_light_wheel[i].PlayForward();
            yield return new WaitForSeconds(m_delay_light_wheel);
        }
    }

    void on_dismiss_complete()
    {
        NGUITools.SetActive(gameObject, false);
        if(on_jackpot_dismiss_complete_event != null)
            on_jackpot_dismiss_complete_event();
    }

    void on_flyoffs_complete()
    {
        m_trigger_dismiss.collider.enabled = true; // Now tappable to dismiss.
        NGUITools.SetActive(m_button_share, true);
        m_button_share.IsAvailable = true;
        if(on_jackpot_choreography_complete_event != null)
            on_jackpot_choreography_complete_event();
    }

    /// <summary>
    /// Play the widget.
    /// </summary>
    public void show(int amount)
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(m_button_share, false);

        m_trigger_dismiss.collider.enabled = false;

        m_amount = amount;
        m_label_amount.text = m_amount.ToString("N0");
        UIHelper.play_tweens(m_tweens_cannon_left, true, true);
        UIHelper.play_tweens(m_tweens_cannon_right, true, true);

        foreach(ParticleSystem ps in m_particle_systems)
            ps.Play();

        foreach(Choreography choreo in m_choreos_show)
            choreo.play();

        // Guaranteed to show "0" in the resource HUD.
        UIManager.HUDTop.get_widget(PlayerResourceType.CurrencyPremium).pause(-1.0f);

        UITweener show_tween = UIHelper.play_tweens(m_tweens_show, true, false);

        GameHelper.wait_to_call(this, show_flyoffs, show_tween.duration + show_tween.delay + m_delay_flyoffs, false);

        StartCoroutine(sound_coroutine());
        StartCoroutine(lights_sign_coroutine());
        StartCoroutine(lights_wheel_coroutine());
    }

    void show_flyoffs()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.BinRareItemAcquired, 0f);

        StartCoroutine(label_coroutine()); // Sync label animation with prize flyoff animation.
        float duration = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffPrizeWheelCurrencyPremium>(m_amount, 0f, m_flyoff_origin, false);

        GameHelper.wait_to_call(this, on_flyoffs_complete, duration, false); // Wait until all prizes land.
    }

    /// <summary>
    /// Coroutine in charge of scheduling sounds related to the sign animation.
    /// </summary>
    IEnumerator sound_coroutine()
    {
        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.FlyoffPrizeLanding, 0f);
        yield return new WaitForSeconds(m_delay_sound_confetti);

        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.FlyoffPrizeLanding, 0f);
        yield return new WaitForSeconds(m_delay_sound_confetti);

        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.JackpotWin, 0f);
        yield return new WaitForSeconds(m_delay_sound_pony);

        MonoBehaviourSingleton<SoundManager>.Instance.play_prize_sound("ArcadePony03", 0f);
    }
}
