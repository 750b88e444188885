/*
 * Shows a one-time tutorial when the player runs short of limited currency while more can be
 * collected. register subscribes six static listeners. Application resume, HUD bottom show and
 * popup dismissal call unsubscribe_and_show every time. The claw and rope listeners call it only
 * for an idle claw, an idle rope, or the rope leaving the bin. On dismissal it resets
 * TutorialScreenMachine01 and schedules a back click on HUDTop.
 */
using System;
using UnityEngine;

public class TutorialCurrencyLimited01 : TutorialBase
{
   public TutorialCurrencyLimited01()
   {
   }
   
   private static void on_application_resume_listner(bool new_session)
   {
      TutorialCurrencyLimited01.unsubscribe_and_show();
   }
   
   private static void on_claw_state_change_listener(ClawState state)
   {
      if(state == ClawState.Idle)
      {
         TutorialCurrencyLimited01.unsubscribe_and_show();
      }
   }
   
   protected override void on_dismiss_start()
   {
      base.on_dismiss_start();
      MonoBehaviourSingleton<TutorialManager>.Instance.reset_tutorial<TutorialScreenMachine01>();
      // The back click is scheduled on HUDTop with zero delay instead of being called directly.
      GameHelper.wait_to_call(UIManager.HUDTop, new Action(UIManager.HUDTop.on_back_click), 0f, false);
   }
   
   private static void on_hud_bottom_show_listener()
   {
      TutorialCurrencyLimited01.unsubscribe_and_show();
   }
   
   private static void on_popup_dismiss_listener(PopupBase popup)
   {
      TutorialCurrencyLimited01.unsubscribe_and_show();
   }
   
   private static void on_rope_above_bin_listener(bool above_bin)
   {
      // Reacts only when the rope moves off the bin.
      if(!above_bin)
      {
         TutorialCurrencyLimited01.unsubscribe_and_show();
      }
   }
   
   private static void on_rope_state_change_listener(RopeState state)
   {
      if(state == RopeState.Idle)
      {
         TutorialCurrencyLimited01.unsubscribe_and_show();
      }
   }
   
   /// <summary>
   /// Leaves the interaction where the prefab places it; the base version also does nothing.
   /// </summary>
   protected override void position_interaction()
   {
   }
   
   public static void register()
   {
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialCurrencyLimited01>())
      {
         return;
      }
      SessionManager.OnApplicationResumeEvent += new Action<bool>(TutorialCurrencyLimited01.on_application_resume_listner);
      ClawLogic.on_claw_state_change_event += new Action<ClawState>(TutorialCurrencyLimited01.on_claw_state_change_listener);
      HUDBottom.on_hud_bottom_show_event += new Action(TutorialCurrencyLimited01.on_hud_bottom_show_listener);
      PopupBase.on_popup_dismiss_event += new Action<PopupBase>(TutorialCurrencyLimited01.on_popup_dismiss_listener);
      Rope.on_rope_above_bin_event += new Action<bool>(TutorialCurrencyLimited01.on_rope_above_bin_listener);
      Rope.on_rope_state_change_event += new Action<RopeState>(TutorialCurrencyLimited01.on_rope_state_change_listener);
   }
   
   // Shown when the player can no longer pay for a grab while the free coins wait in the lobby.
   private static void unsubscribe_and_show()
   {
      // Example: with a grab costing 10, 7 currency held, a collectable balance and an idle claw,
      // the tutorial shows; holding 10 or more makes it wait for the next event.
      if(!Main.IsWorldSetup || TutorialBase.is_ui_busy(true) || ClawManager.Current.State != ClawState.Idle
         || !PlayerResourceCurrencyLimited.Instance.CanCollect
         || MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyLimited) >= MachineManager.CurrentMachine.GrabAttemptCost.ChangeAmount)
      {
         return;
      }
      // All six listeners come off together, so the tutorial is requested once.
      SessionManager.OnApplicationResumeEvent -= new Action<bool>(TutorialCurrencyLimited01.on_application_resume_listner);
      ClawLogic.on_claw_state_change_event -= new Action<ClawState>(TutorialCurrencyLimited01.on_claw_state_change_listener);
      HUDBottom.on_hud_bottom_show_event -= new Action(TutorialCurrencyLimited01.on_hud_bottom_show_listener);
      PopupBase.on_popup_dismiss_event -= new Action<PopupBase>(TutorialCurrencyLimited01.on_popup_dismiss_listener);
      Rope.on_rope_above_bin_event -= new Action<bool>(TutorialCurrencyLimited01.on_rope_above_bin_listener);
      Rope.on_rope_state_change_event -= new Action<RopeState>(TutorialCurrencyLimited01.on_rope_state_change_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialCurrencyLimited01>();
   }
}
