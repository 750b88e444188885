/*
 * Shows a tutorial when a prize line completes with no popup or screen open, then opens the prize
 * lines screen for that line on dismissal. The completed line is held in a static field between
 * the event and dismissal. While shown, the interaction stays hidden until the toast's
 * choreography finishes, and a dialog appears once the XP fly-off ends. Both of these listeners
 * remove themselves after firing.
 */
using UnityEngine;

public class TutorialToastPrizeLine02 : TutorialToastPrizeLine00
{
    [SerializeField] private GameObject m_dialog;

    /// <summary>
    /// Set by the static listener just before show_tutorial and read in on_dismiss_start. It is
    /// never cleared.
    /// </summary>
    private static PrizeLine s_complete_prize_line;

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        // The choreography listener only removes itself when it fires, so this covers a dismissal
        // that comes before the choreography ends.
        ToastPrizeLine.on_prize_line_choreography_finished_event -= on_prize_line_choreography_finished_listener;

        ScreenManager.Instance.get<ScreenPrizeLines>().show(s_complete_prize_line);
    }

    private void on_flyoff_xp_finished_listener()
    {
        ToastPrizeLine.on_flyoff_xp_finished_event -= on_flyoff_xp_finished_listener;

        NGUITools.SetActive(m_dialog, true);
    }

    private void on_prize_line_choreography_finished_listener()
    {
        ToastPrizeLine.on_prize_line_choreography_finished_event -= on_prize_line_choreography_finished_listener;
        
        NGUITools.SetActive(m_interaction, true);
        // The base positioning is overridden below to do nothing, so the interaction appears
        // wherever it already sits.
        position_interaction();
    }

    private static void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
    {
        if (!PopupManager.Instance.is_any_active() && !ScreenManager.Instance.is_any_active())
        {
            s_complete_prize_line = prize_line;

            PrizeLine.on_prize_line_complete_event -= on_prize_line_complete_listener;

            TutorialManager.Instance.show_tutorial<TutorialToastPrizeLine02>();
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        ToastPrizeLine.on_flyoff_xp_finished_event += on_flyoff_xp_finished_listener;
        ToastPrizeLine.on_prize_line_choreography_finished_event += on_prize_line_choreography_finished_listener;

        // The interaction starts hidden, and on_prize_line_choreography_finished_listener turns it
        // back on.
        NGUITools.SetActive(m_interaction, false);
    }
    
    protected override void position_interaction()
    { }

    public static void register()
    {
        if (!TutorialManager.Instance.has_completed_tutorial<TutorialToastPrizeLine02>())
        {
            PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
        }
    }
}
