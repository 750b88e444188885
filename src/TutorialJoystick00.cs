/*
 * Chains the joystick tutorial after the prize line tutorial. If TutorialToastPrizeLine00 is
 * already complete at registration, it waits for ScreenMachines to show; otherwise it waits for
 * that tutorial's dismissal. Either listener removes itself before showing the tutorial, and both
 * compare types exactly, so subclasses do not match.
 */
using System;

public class TutorialJoystick00 : TutorialBase
{
   
   public TutorialJoystick00()
   {
   }
   
   private static void on_screen_show_listener(ScreenBase screen)
   {
      if(screen.GetType() != typeof(ScreenMachines))
      {
         return;
      }
      ScreenBase.on_screen_show_event -= new Action<ScreenBase>(TutorialJoystick00.on_screen_show_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialJoystick00>();
   }
   
   private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
   {
      if(tutorial.GetType() != typeof(TutorialToastPrizeLine00))
      {
         return;
      }
      TutorialBase.on_tutorial_dismiss_event -= new Action<TutorialBase>(TutorialJoystick00.on_tutorial_dismiss_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialJoystick00>();
   }
   
   protected override void position_interaction()
   {
   }
   
   public static void register()
   {
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialJoystick00, TutorialToastPrizeLine01>())
      {
         return;
      }
      // Example: a player who finished TutorialToastPrizeLine00 earlier sees this tutorial on the
      // next ScreenMachines show rather than on a tutorial dismissal.
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialToastPrizeLine00>())
      {
         ScreenBase.on_screen_show_event += new Action<ScreenBase>(TutorialJoystick00.on_screen_show_listener);
      }
      else
      {
         TutorialBase.on_tutorial_dismiss_event += new Action<TutorialBase>(TutorialJoystick00.on_tutorial_dismiss_listener);
      }
   }
}
