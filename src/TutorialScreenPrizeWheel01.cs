/*
 * Shows a follow-up prize-wheel tutorial when the prize wheel popup closes, but only once the
 * first prize-wheel tutorial is complete. The tutorial dismisses itself when a prize wheel popup
 * shows again. register adds a static dismiss listener, which removes itself on its first match.
 * on_show_start adds an instance show listener, which on_dismiss_start removes.
 */
using UnityEngine;

public class TutorialScreenPrizeWheel01 : TutorialBase
{
    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        // Without this removal, a hidden tutorial would still react to later popups, and the
        // handler list would grow with each show.
        PopupBase.on_popup_show_event -= on_popup_show_listener;
    }

    private static void on_popup_dismiss_listener(PopupBase popup)
    {
        if (popup.GetType() == typeof(PopupPrizeWheel) && TutorialManager.Instance.has_completed_tutorial<TutorialScreenPrizeWheel00>())
        {
            PopupBase.on_popup_dismiss_event -= on_popup_dismiss_listener;

            TutorialManager.Instance.show_tutorial<TutorialScreenPrizeWheel01>();
        }
    }

    private void on_popup_show_listener(PopupBase popup)
    {
        if (popup.GetType() == typeof(PopupPrizeWheel))
        {
            dismiss();
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        PopupBase.on_popup_show_event += on_popup_show_listener;
    }
    
    protected override void position_interaction()
    { }

    public static void register()
    {
        if (!TutorialManager.Instance.has_completed_tutorial<TutorialScreenPrizeWheel01>())
        {
            PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
        }
    }
}
