/*
 * Shown when TutorialScreenClaws00 is dismissed. On show it grants currency equal to the selected
 * claw's upgrade cost and points its interaction at the claws screen's upgrade button. Dismissing
 * it calls the screen's upgrade click.
 */
using UnityEngine;

public class TutorialScreenClaws01 : TutorialBase
{
    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenClaws>().on_upgrade_click();
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        ClawSaveData claw = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenClaws>().SelectedClawData;
        // Nothing is granted when no claw is selected.
        if (claw != null)
        {
            // The grant is tagged with the Tutorial source and equals the selected claw's upgrade
            // cost.
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(MonoBehaviourSingleton<ClawHelper>.Instance.get_upgrade_cost(claw), PlayerResourceSource.Tutorial);
        }
    }

    private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
    {
        if (tutorial.GetType() == typeof(TutorialScreenClaws00))
        {
            // Unsubscribes on the first matching dismissal, so one registration shows this step at
            // most once.
            TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialScreenClaws01>();
        }
    }

    protected override void position_interaction()
    {
        m_interaction.transform.position = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenClaws>().TransformButtonUpgrade.position;
    }

    public static void register()
    {
        if (!MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialScreenClaws01>())
        {
            TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
        }
    }
}
