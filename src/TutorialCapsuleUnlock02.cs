/*
 * Handles claw capsules. It waits for a Claw-type level unlock, then shows on the next popup or
 * screen dismissal once the world is set up and the UI is idle. The capsule is looked up by the
 * serialized m_capsule_id rather than searched for, and the inherited show logic dismisses the
 * tutorial if that lookup returns null.
 */
using System;
using UnityEngine;

public class TutorialCapsuleUnlock02 : TutorialCapsuleUnlock00
{
   [SerializeField]
   private string m_capsule_id;
   private static RewardLevelUnlockCapsule s_unlock_capsule;
   
   public TutorialCapsuleUnlock02()
   {
   }
   
   protected override LootCapsule get_capsule_to_spawn()
   {
      return MonoBehaviourSingleton<CapsuleManager>.Instance.get_capsule(this.m_capsule_id);
   }
   
   private static void on_level_reward_unlock_capsule_listener(RewardLevelUnlockCapsule unlock_capsule)
   {
      // Resource and Boost unlocks are ignored here; the other two capsule tutorials record those.
      if(unlock_capsule.CapsuleType == CapsuleType.Claw)
      {
         TutorialCapsuleUnlock02.s_unlock_capsule = unlock_capsule;
      }
   }
   
   private static void on_popup_dismiss_listener(PopupBase popup)
   {
      TutorialCapsuleUnlock02.unsubscribe_and_show();
   }
   
   private static void on_screen_dismiss_listener(ScreenBase screen)
   {
      TutorialCapsuleUnlock02.unsubscribe_and_show();
   }
   
   public static void register()
   {
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialCapsuleUnlock02>())
      {
         return;
      }
      PopupBase.on_popup_dismiss_event += new Action<PopupBase>(TutorialCapsuleUnlock02.on_popup_dismiss_listener);
      ScreenBase.on_screen_dismiss_event += new Action<ScreenBase>(TutorialCapsuleUnlock02.on_screen_dismiss_listener);
      RewardLevelUnlockCapsule.on_level_reward_unlock_capsule_event += new Action<RewardLevelUnlockCapsule>(TutorialCapsuleUnlock02.on_level_reward_unlock_capsule_listener);
   }
   
   private static void unsubscribe_and_show()
   {
      // All three conditions are rechecked on every dismissal, so an unlock seen before the world
      // is set up still shows the tutorial later.
      if(TutorialCapsuleUnlock02.s_unlock_capsule == null || !Main.IsWorldSetup || TutorialBase.is_ui_busy(true))
      {
         return;
      }
      PopupBase.on_popup_dismiss_event -= new Action<PopupBase>(TutorialCapsuleUnlock02.on_popup_dismiss_listener);
      ScreenBase.on_screen_dismiss_event -= new Action<ScreenBase>(TutorialCapsuleUnlock02.on_screen_dismiss_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialCapsuleUnlock02>();
   }
}
