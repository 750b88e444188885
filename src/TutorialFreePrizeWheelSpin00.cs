/*
 * Prompts the player to use a free prize wheel spin. After each HUD bottom show or popup dismissal
 * it checks for a nonzero PrizeWheelSpin balance and an idle UI, then unsubscribes and shows
 * itself. Dismissing it opens the prize wheel screen.
 */
using System;

public class TutorialFreePrizeWheelSpin00 : TutorialBase
{
   
   public TutorialFreePrizeWheelSpin00()
   {
   }
   
   protected override void on_dismiss_start()
   {
      base.on_dismiss_start();
      MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeWheel>().show();
   }
   
   private static void on_hud_bottom_show_listener()
   {
      TutorialFreePrizeWheelSpin00.unsubscribe_and_show();
   }
   
   private static void on_popup_dismiss_listener(PopupBase popup)
   {
      TutorialFreePrizeWheelSpin00.unsubscribe_and_show();
   }
   
   protected override void position_interaction()
   {
   }
   
   public static void register()
   {
      // Registration is skipped when TutorialManager's completion check over this tutorial and
      // TutorialScreenPrizeWheel01 returns true.
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialFreePrizeWheelSpin00, TutorialScreenPrizeWheel01>())
      {
         return;
      }
      PopupBase.on_popup_dismiss_event += new Action<PopupBase>(TutorialFreePrizeWheelSpin00.on_popup_dismiss_listener);
      HUDBottom.on_hud_bottom_show_event += new Action(TutorialFreePrizeWheelSpin00.on_hud_bottom_show_listener);
   }
   
   private static void unsubscribe_and_show()
   {
      // A zero balance or a busy UI leaves both listeners in place for the next event.
      if(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.PrizeWheelSpin) == 0 || TutorialBase.is_ui_busy(true))
      {
         return;
      }
      PopupBase.on_popup_dismiss_event -= new Action<PopupBase>(TutorialFreePrizeWheelSpin00.on_popup_dismiss_listener);
      HUDBottom.on_hud_bottom_show_event -= new Action(TutorialFreePrizeWheelSpin00.on_hud_bottom_show_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialFreePrizeWheelSpin00>();
   }
}
