/*
 * Repeats the grab tutorial right after a TutorialJoystick01 is dismissed, matching by exact type.
 * On show it keeps the inherited rope centering, then schedules removal of TutorialManager's world
 * focus with zero delay.
 */
using System;

public class TutorialHUDBottomGrab01 : TutorialHUDBottomGrab00
{
   
   public TutorialHUDBottomGrab01()
   {
   }
   
   protected override void on_show_start()
   {
      base.on_show_start();
      // Scheduled after base.on_show_start has already used CurrentFocusObject to center the rope.
      GameHelper.wait_to_call(this, new Action(MonoBehaviourSingleton<TutorialManager>.Instance.remove_focus_on_world_object), 0f, false);
   }
   
   private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
   {
      if(tutorial.GetType() != typeof(TutorialJoystick01))
      {
         return;
      }
      TutorialBase.on_tutorial_dismiss_event -= new Action<TutorialBase>(TutorialHUDBottomGrab01.on_tutorial_dismiss_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialHUDBottomGrab01>();
   }
   
   public static void register()
   {
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialHUDBottomGrab01, TutorialToastPrizeLine01>())
      {
         return;
      }
      TutorialBase.on_tutorial_dismiss_event += new Action<TutorialBase>(TutorialHUDBottomGrab01.on_tutorial_dismiss_listener);
   }
}
