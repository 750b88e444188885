/*
 * Reuses the show and dismiss behaviour of TutorialToastPrizeLine00 but triggers after the second
 * HUD grab tutorial. The listener and register are hidden with new, so each class keeps its own
 * static subscription. Calling register on this type subscribes only this listener.
 */
using UnityEngine;

public class TutorialToastPrizeLine01 : TutorialToastPrizeLine00
{
    private static new void on_flyoff_bin_prize_finished_listener()
    {
        if (TutorialManager.Instance.has_completed_tutorial<TutorialHUDBottomGrab01>() &&
            !PopupManager.Instance.is_any_active() && !ScreenManager.Instance.is_any_active())
        {
            ToastPrizeLine.on_flyoff_bin_prize_finished_event -= on_flyoff_bin_prize_finished_listener;

            TutorialManager.Instance.show_tutorial<TutorialToastPrizeLine01>();
        }
    }

    public new static void register()
    {
        if (!TutorialManager.Instance.has_completed_tutorial<TutorialToastPrizeLine01>())
        {
            ToastPrizeLine.on_flyoff_bin_prize_finished_event += on_flyoff_bin_prize_finished_listener;
        }
    }
}
