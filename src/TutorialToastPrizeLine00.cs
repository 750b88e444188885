/*
 * Shows a prize-line toast tutorial after a bin prize finishes flying to the prize line, if the
 * HUD grab tutorial is complete and no popup or screen is open. While shown, it pauses the toast
 * and can fade the toaster background. Dismissal dismisses the toast and removes the fade.
 * register subscribes only while the tutorial is incomplete.
 */
using UnityEngine;

public class TutorialToastPrizeLine00 : TutorialBase
{
    /// <summary>
    /// The same flag is read on show and on dismiss, so a fade turned on is always turned off
    /// again.
    /// </summary>
    [SerializeField] private bool m_toaster_faded_background;

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        UIManager.Toaster.ToastPrizeLine.dismiss();

        if (m_toaster_faded_background)
        {
            UIManager.Toaster.faded_background_off();
        }
    }

    private static void on_flyoff_bin_prize_finished_listener()
    {
        // If a popup or screen is open, the listener stays subscribed, so the tutorial waits for a
        // later fly-off.
        if (TutorialManager.Instance.has_completed_tutorial<TutorialHUDBottomGrab00>() &&
            !PopupManager.Instance.is_any_active() && !ScreenManager.Instance.is_any_active())
        {
            ToastPrizeLine.on_flyoff_bin_prize_finished_event -= on_flyoff_bin_prize_finished_listener;

            TutorialManager.Instance.show_tutorial<TutorialToastPrizeLine00>();
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        UIManager.Toaster.ToastPrizeLine.pause();

        if (m_toaster_faded_background)
        {
            UIManager.Toaster.faded_background_on();
        }
    }

    public static void register()
    {
        if (!TutorialManager.Instance.has_completed_tutorial<TutorialToastPrizeLine00>())
        {
            ToastPrizeLine.on_flyoff_bin_prize_finished_event += on_flyoff_bin_prize_finished_listener;
        }
    }
}
