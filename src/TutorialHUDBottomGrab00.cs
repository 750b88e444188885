/*
 * Teaches the grab button. The first HUD bottom show after registration displays the tutorial with
 * no further checks. While it shows, the rope is centered on TutorialManager's focus object, or on
 * the closest LootPrize when there is none, and the interaction is placed over the HUD grab
 * button. Dismissing it guarantees the next grip on the focus object and then performs the grab.
 */
using System;

public class TutorialHUDBottomGrab00 : TutorialBase
{
   
   public TutorialHUDBottomGrab00()
   {
   }
   
   protected override void on_dismiss_start()
   {
      base.on_dismiss_start();
      // The grip is guaranteed before the grab click, so the grab that follows uses it.
      ClawManager.Current.guarantee_next_grip(MonoBehaviourSingleton<TutorialManager>.Instance.CurrentFocusObject);
      UIManager.HUDBottom.on_grab_click();
   }
   
   private static void on_hud_bottom_show_listener()
   {
      HUDBottom.on_hud_bottom_show_event -= new Action(TutorialHUDBottomGrab00.on_hud_bottom_show_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialHUDBottomGrab00>();
   }
   
   protected void on_rope_center_on_object_listener()
   {
      Rope.on_rope_center_on_object_event -= new Action(this.on_rope_center_on_object_listener);
   }
   
   protected override void on_show_start()
   {
      base.on_show_start();
      Rope.on_rope_center_on_object_event += new Action(this.on_rope_center_on_object_listener);
      if(MonoBehaviourSingleton<TutorialManager>.Instance.CurrentFocusObject == null)
      {
         // With no focus object, centering on the closest prize is scheduled with zero delay
         // instead of run immediately.
         GameHelper.wait_to_call(this, new Action(() => MonoBehaviourSingleton<Rope>.Instance.center_on_closest_object<LootPrize>()), 0f, false);
      }
      else
      {
         MonoBehaviourSingleton<Rope>.Instance.center_on_object(MonoBehaviourSingleton<TutorialManager>.Instance.CurrentFocusObject);
      }
   }
   
   protected override void position_interaction()
   {
      this.m_interaction.transform.position = UIManager.HUDBottom.TransformGrab.position;
   }
   
   public static void register()
   {
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialHUDBottomGrab00, TutorialToastPrizeLine00>())
      {
         return;
      }
      HUDBottom.on_hud_bottom_show_event += new Action(TutorialHUDBottomGrab00.on_hud_bottom_show_listener);
   }
}
