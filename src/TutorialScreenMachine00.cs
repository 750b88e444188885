/*
 * Three triggers funnel into one gate: a currency-limited collection, a ScreenMachines show and
 * any tutorial dismissal. When first-session collection is no longer possible and the UI is not
 * busy, all three listeners are removed and the tutorial is shown. Its play button dismisses the
 * tutorial, closes the machines screen and sets up the first machine.
 */
using UnityEngine;

public class TutorialScreenMachine00 : TutorialBase
{
    public void on_play_click()
    {
        // The tutorial is dismissed before the screen closes and machine 0 is set up.
        dismiss();
        MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().dismiss();
        MonoBehaviourSingleton<Main>.Instance.setup_machine(MonoBehaviourSingleton<MachineManager>.Instance.Machines[0], false);
    }

    private static void on_screen_show_listener(ScreenBase screen)
    {
        if (screen.GetType() == typeof(ScreenMachines))
        {
            unsubscribe_and_show();
        }
    }

    private static void on_currency_limted_collected_listener(int amount_collected)
    {
        unsubscribe_and_show();
    }

    private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
    {
        // Reacts to any dismissed tutorial, whatever its type.
        unsubscribe_and_show();
    }

    protected override void position_interaction()
    {
        m_interaction.transform.position = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().get_transform_of_play_button(0).position;
    }

    public static void register()
    {
        if (!MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialScreenMachine00>())
        {
            PlayerResourceCurrencyLimited.on_currency_limted_collected_event += on_currency_limted_collected_listener;
            ScreenBase.on_screen_show_event += on_screen_show_listener;
            TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
        }
    }

    /// <summary>
    /// A failed check leaves every subscription in place, so any later trigger tries again.
    /// </summary>
    private static void unsubscribe_and_show()
    {
        if (!PlayerResourceCurrencyLimited.Instance.CanCollectFirstSession && !TutorialBase.is_ui_busy(false))
        {
            PlayerResourceCurrencyLimited.on_currency_limted_collected_event -= on_currency_limted_collected_listener;
            ScreenBase.on_screen_show_event -= on_screen_show_listener;
            TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialScreenMachine00>();
        }
    }
}
