/*
 * A static listener remembers the most recently completed prize line. The tutorial shows on the
 * next ScreenPrizeLines show once a line has completed and TutorialToastPrizeLine02 is done. When
 * the interaction activates, the description and bonus-level widget are filled from that
 * remembered line.
 */
using UnityEngine;

public class TutorialScreenPrizeLines00 : TutorialBase
{
    [SerializeField] private WidgetBonusLevel m_widget_bonus_level;
    [SerializeField] private UILabel m_description;

    /// <summary>
    /// Static, so it keeps the last completed line across tutorial instances; it stays null until a
    /// line completes.
    /// </summary>
    private static PrizeLine s_complete_prize_line;

    private static void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
    {
        s_complete_prize_line = prize_line;
    }

    private static void on_screen_show_listener(ScreenBase screen)
    {
        // All three conditions must hold; otherwise both listeners stay subscribed and later
        // screen shows are checked again.
        if (screen.GetType() == typeof(ScreenPrizeLines) && s_complete_prize_line != null && MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialToastPrizeLine02>())
        {
            ScreenBase.on_screen_show_event -= on_screen_show_listener;
            PrizeLine.on_prize_line_complete_event -= on_prize_line_complete_listener;
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialScreenPrizeLines00>();
        }
    }

    protected override void position_interaction()
    {
    }

    public static void register()
    {
        if (!MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialScreenPrizeLines00>())
        {
            ScreenBase.on_screen_show_event += on_screen_show_listener;
            PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
        }
    }

    protected override void set_interaction_active()
    {
        base.set_interaction_active();

        // Relies on s_complete_prize_line being set, which the show condition requires.
        m_description.text = StringDefinitions.build_description(s_complete_prize_line.BonusType);
        m_widget_bonus_level.set_level(s_complete_prize_line.Level);
    }
}
