/*
 * Shown when TutorialScreenPrizeLines00 is dismissed; the listener unsubscribes on that first
 * match.
 */
using UnityEngine;

public class TutorialScreenPrizeLines01 : TutorialBase
{
    private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
    {
        if (tutorial.GetType() == typeof(TutorialScreenPrizeLines00))
        {
            TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialScreenPrizeLines01>();
        }
    }

    public static void register()
    {
        if (!MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialScreenPrizeLines01>())
        {
            TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
        }
    }
}
