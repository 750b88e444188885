/*
 * Shown in the lobby after a popup closes or a screen shows, if the gate passes. When positioned,
 * it moves the machines screen's WidgetCollect under its interaction element and remembers the old
 * parent. on_dismiss_start puts the widget back. While shown, it waits for the next
 * limited-currency collection, hides its display and dismisses itself once that amount's flyoff
 * duration has passed.
 */
using UnityEngine;

public class TutorialScreenMachine01 : TutorialBase
{
    [SerializeField] private GameObject m_display;

    /// <summary>
    /// Set in position_interaction and used in on_dismiss_start to return the widget to
    /// m_screen_widget_parent.
    /// </summary>
    private WidgetCollect m_screen_widget;
    private Transform m_screen_widget_parent;

    private void on_currency_limited_collected_listener(int amount)
    {
        // Reacts to one collection only.
        PlayerResourceCurrencyLimited.on_currency_limted_collected_event -= on_currency_limited_collected_listener;
        NGUITools.SetActive(m_display, false);
        
        float duration = MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffScreenCurrencyLimited>(amount);
        // The dismissal waits for the flyoff of the collected amount.
        GameHelper.wait_to_call(this, dismiss, duration);
    }

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        UIHelper.reparent(m_screen_widget, m_screen_widget_parent, false);
    }

    private static void on_popup_dismiss_listener(PopupBase popup)
    {
        unsubscribe_and_show();
    }

    private static void on_screen_show_listener(ScreenBase screen)
    {
        unsubscribe_and_show();
    }

    protected override void on_show_start() 
    {
        base.on_show_start();

        PlayerResourceCurrencyLimited.on_currency_limted_collected_event += on_currency_limited_collected_listener;
    }

    protected override void position_interaction()
    {
        m_screen_widget = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMachines>().WidgetCollect;
        m_interaction.transform.position = m_screen_widget.transform.position;
        m_screen_widget_parent = m_screen_widget.transform.parent;
        // The parent is saved before reparenting, so dismissal can restore the widget's original
        // place.
        UIHelper.reparent(m_screen_widget, m_interaction.transform, false);
    }

    public static void register()
    {
        if (!MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialScreenMachine01>())
        {
            PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
            ScreenBase.on_screen_show_event += on_screen_show_listener;
        }
    }

    // Shown in the lobby while the free coins are ready to collect.
    private static void unsubscribe_and_show()
    {
        // A failed check keeps both listeners, so the next popup dismissal or screen show checks
        // again.
        if (MonoBehaviourSingleton<ScreenManager>.Instance.is_active<ScreenMachines>() && PlayerResourceCurrencyLimited.Instance.CanCollect && !TutorialBase.is_ui_busy(false))
        {
            PopupBase.on_popup_dismiss_event -= on_popup_dismiss_listener;
            ScreenBase.on_screen_show_event -= on_screen_show_listener;
            MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialScreenMachine01>();
        }
    }
}
