/*
 * Shows when the claws screen opens, if the player does not own exactly one claw, at least one
 * claw is unviewed, and TutorialHUDBottomClaws00 is complete. Dismissing it calls view_new on the
 * claws screen.
 */
using UnityEngine;

public class TutorialScreenClaws00 : TutorialBase
{
    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenClaws>().view_new();
    }

    private static void on_screen_show_listener(ScreenBase screen)
    {
        if (screen.GetType() == typeof(ScreenClaws))
        {
            // A claws screen show that fails these checks leaves the listener subscribed, so the
            // next show is checked again.
            if (MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Count != 1 && MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Find(delegate(ClawSaveData x)
            {
                return !x.Viewed;
            }) != null && MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialHUDBottomClaws00>())
            {
                ScreenBase.on_screen_show_event -= on_screen_show_listener;
                MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialScreenClaws00>();
            }
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();
    }

    /// <summary>
    /// No interaction element is placed for this step.
    /// </summary>
    protected override void position_interaction()
    {
    }

    public static void register()
    {
        if (!MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialScreenClaws00>())
        {
            ScreenBase.on_screen_show_event += on_screen_show_listener;
        }
    }
}
