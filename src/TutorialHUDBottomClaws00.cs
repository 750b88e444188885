/*
 * Points the player to the claws button once they own an unviewed extra claw. HUD bottom shows,
 * popup dismissals and FlyoffBinClaw dismissals retry unsubscribe_and_show, which drops its
 * listeners and shows the tutorial only when every check passes. Dismissing the tutorial calls
 * HUDBottom.on_claws_click.
 */
using System;

public class TutorialHUDBottomClaws00 : TutorialBase
{
   
   public TutorialHUDBottomClaws00()
   {
   }
   
   protected override void on_dismiss_start()
   {
      base.on_dismiss_start();
      UIManager.HUDBottom.on_claws_click();
   }
   
   private static void on_flyoff_dismiss_listener(FlyoffBase flyoff)
   {
      // Other flyoffs are ignored; only the bin claw flyoff closing triggers a retry.
      if(flyoff is FlyoffBinClaw)
      {
         TutorialHUDBottomClaws00.unsubscribe_and_show();
      }
   }
   
   private static void on_hud_bottom_show_listener()
   {
      TutorialHUDBottomClaws00.unsubscribe_and_show();
   }
   
   private static void on_popup_dismiss_listener(PopupBase popup)
   {
      TutorialHUDBottomClaws00.unsubscribe_and_show();
   }
   
   protected override void position_interaction()
   {
   }
   
   public static void register()
   {
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialHUDBottomClaws00>())
      {
         return;
      }
      HUDBottom.on_hud_bottom_show_event += new Action(TutorialHUDBottomClaws00.on_hud_bottom_show_listener);
      FlyoffBase.on_dismiss_event += new Action<FlyoffBase>(TutorialHUDBottomClaws00.on_flyoff_dismiss_listener);
      PopupBase.on_popup_dismiss_event += new Action<PopupBase>(TutorialHUDBottomClaws00.on_popup_dismiss_listener);
   }
   
   private static void unsubscribe_and_show()
   {
      // Owning exactly one claw returns here; with zero claws the next check also returns because
      // Find finds nothing, so two or more claws are needed.
      if(MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Count == 1)
      {
         return;
      }
      if(MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Find(claw => !claw.Viewed) == null)
      {
         return;
      }
      // Waits while the bin claw flyoff is still active; its dismissal retries through
      // on_flyoff_dismiss_listener.
      if(MonoBehaviourSingleton<FlyoffManager>.Instance.is_active<FlyoffBinClaw>() || TutorialBase.is_ui_busy(true))
      {
         return;
      }
      HUDBottom.on_hud_bottom_show_event -= new Action(TutorialHUDBottomClaws00.on_hud_bottom_show_listener);
      FlyoffBase.on_dismiss_event -= new Action<FlyoffBase>(TutorialHUDBottomClaws00.on_flyoff_dismiss_listener);
      PopupBase.on_popup_dismiss_event -= new Action<PopupBase>(TutorialHUDBottomClaws00.on_popup_dismiss_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialHUDBottomClaws00>();
   }
}
