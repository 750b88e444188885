/*
 * Handles boost capsules. A Boost-type level unlock is recorded, the next popup or screen
 * dismissal with the world set up and the UI idle shows the tutorial, and the inherited show logic
 * spawns the capsule picked here. Its static members are separate from those of
 * TutorialCapsuleUnlock00, so the two tutorials trigger independently.
 */
using System;
using UnityEngine;

public class TutorialCapsuleUnlock01 : TutorialCapsuleUnlock00
{
   [SerializeField]
   private BoostType m_boost;
   /// <summary>
   /// Hides the base class's field of the same name, so only Boost unlocks set it.
   /// </summary>
   private static RewardLevelUnlockCapsule s_unlock_capsule;
   
   public TutorialCapsuleUnlock01()
   {
   }
   
   protected override LootCapsule get_capsule_to_spawn()
   {
      foreach(LootCapsule capsule in MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules<LootCapsuleBoost>())
      {
         LootCapsuleBoost boost_capsule = (LootCapsuleBoost)capsule;
         // Compares the capsule's acquisition boost type with the serialized m_boost and skips
         // zero-Utility capsules; the first match in list order wins, and null is returned when
         // none match.
         if(boost_capsule.Utility != 0f && boost_capsule.AcquisitionBoostType == this.m_boost)
         {
            return boost_capsule;
         }
      }
      return null;
   }
   
   private static void on_level_reward_unlock_capsule_listener(RewardLevelUnlockCapsule unlock_capsule)
   {
      if(unlock_capsule.CapsuleType == CapsuleType.Boost)
      {
         TutorialCapsuleUnlock01.s_unlock_capsule = unlock_capsule;
      }
   }
   
   private static void on_popup_dismiss_listener(PopupBase popup)
   {
      TutorialCapsuleUnlock01.unsubscribe_and_show();
   }
   
   private static void on_screen_dismiss_listener(ScreenBase screen)
   {
      TutorialCapsuleUnlock01.unsubscribe_and_show();
   }
   
   public static void register()
   {
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialCapsuleUnlock01>())
      {
         return;
      }
      PopupBase.on_popup_dismiss_event += new Action<PopupBase>(TutorialCapsuleUnlock01.on_popup_dismiss_listener);
      ScreenBase.on_screen_dismiss_event += new Action<ScreenBase>(TutorialCapsuleUnlock01.on_screen_dismiss_listener);
      RewardLevelUnlockCapsule.on_level_reward_unlock_capsule_event += new Action<RewardLevelUnlockCapsule>(TutorialCapsuleUnlock01.on_level_reward_unlock_capsule_listener);
   }
   
   private static void unsubscribe_and_show()
   {
      if(TutorialCapsuleUnlock01.s_unlock_capsule == null || !Main.IsWorldSetup || TutorialBase.is_ui_busy(true))
      {
         return;
      }
      PopupBase.on_popup_dismiss_event -= new Action<PopupBase>(TutorialCapsuleUnlock01.on_popup_dismiss_listener);
      ScreenBase.on_screen_dismiss_event -= new Action<ScreenBase>(TutorialCapsuleUnlock01.on_screen_dismiss_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialCapsuleUnlock01>();
   }
}
