/*
 * Shows a prize-wheel tutorial the first time the prize wheel screen appears after the free-spin
 * tutorial is complete. While the tutorial is up, it forces the slot the wheel will land on, and
 * dismissing it spins the wheel. register subscribes the static listener only while this tutorial
 * is incomplete. The listener removes itself before showing the tutorial, so it fires once.
 */
using UnityEngine;

public class TutorialScreenPrizeWheel00 : TutorialBase
{
    [SerializeField] private PrizeWheelSlotType m_forced_slot_type;

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        // Dismissing presses spin for the player, and by then on_show_start has already set the
        // forced slot type.
        ScreenManager.Instance.get<ScreenPrizeWheel>().on_spin_click();
    }

    private static void on_screen_show_listener(ScreenBase screen)
    {
        if (screen.GetType() == typeof(ScreenPrizeWheel) && TutorialManager.Instance.has_completed_tutorial<TutorialFreePrizeWheelSpin00>())
        {
            ScreenBase.on_screen_show_event -= on_screen_show_listener;

            TutorialManager.Instance.show_tutorial<TutorialScreenPrizeWheel00>();
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        // The slot type comes from the serialized field, so each tutorial prefab picks its own
        // landing slot.
        PrizeWheelLogic.Instance.ForcedSlotType = m_forced_slot_type;
    }
    
    protected override void position_interaction()
    { }

    public static void register()
    {
        if (!TutorialManager.Instance.has_completed_tutorial<TutorialScreenPrizeWheel00>())
        {
            ScreenBase.on_screen_show_event += on_screen_show_listener;
        }
    }
}
