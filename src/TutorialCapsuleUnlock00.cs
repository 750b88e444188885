/*
 * Spawns a capsule in the world and focuses on it after a level reward unlocks a capsule. register
 * subscribes static listeners unless the tutorial is complete. A Resource-type unlock is
 * remembered in s_unlock_capsule, and every popup or screen dismissal then retries
 * unsubscribe_and_show until the world is set up and the UI is idle. On show, get_capsule_to_spawn
 * chooses the capsule; subclasses override it and reuse the rest of this flow.
 */
using System;
using UnityEngine;

public class TutorialCapsuleUnlock00 : TutorialBase
{
   [SerializeField]
   private PlayerResourceType m_resource_type;
   /// <summary>
   /// Each class keeps its own record of the unlock; TutorialCapsuleUnlock01 and 02 declare their
   /// own field of the same name.
   /// </summary>
   private static RewardLevelUnlockCapsule s_unlock_capsule;
   
   public TutorialCapsuleUnlock00()
   {
   }
   
   protected virtual LootCapsule get_capsule_to_spawn()
   {
      foreach(LootCapsule capsule in MonoBehaviourSingleton<CapsuleManager>.Instance.get_current_capsules<LootCapsuleResource>())
      {
         LootCapsuleResource resource_capsule = (LootCapsuleResource)capsule;
         // Takes the first matching capsule in the list's order; a capsule whose Utility is
         // exactly zero is skipped.
         if(resource_capsule != null && resource_capsule.Utility != 0f && resource_capsule.RewardGenerator.Type == this.m_resource_type)
         {
            return resource_capsule;
         }
      }
      return null;
   }
   
   protected override void on_dismiss_start()
   {
      base.on_dismiss_start();
      MonoBehaviourSingleton<TutorialManager>.Instance.remove_focus_on_world_object();
   }
   
   private static void on_level_reward_unlock_capsule_listener(RewardLevelUnlockCapsule unlock_capsule)
   {
      if(unlock_capsule.CapsuleType == CapsuleType.Resource)
      {
         TutorialCapsuleUnlock00.s_unlock_capsule = unlock_capsule;
      }
   }
   
   private static void on_popup_dismiss_listener(PopupBase popup)
   {
      TutorialCapsuleUnlock00.unsubscribe_and_show();
   }
   
   private static void on_screen_dismiss_listener(ScreenBase screen)
   {
      TutorialCapsuleUnlock00.unsubscribe_and_show();
   }
   
   protected override void on_show_start()
   {
      base.on_show_start();
      LootCapsule capsule = this.get_capsule_to_spawn();
      if(capsule == null)
      {
         // With no capsule to spawn, the tutorial closes at once.
         this.dismiss();
         return;
      }
      WorldObject world_object = MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(capsule, SpawnSource.Tutorial, true);
      MonoBehaviourSingleton<TutorialManager>.Instance.focus_on_world_object(world_object, float.MaxValue);
   }
   
   public static void register()
   {
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialCapsuleUnlock00>())
      {
         return;
      }
      PopupBase.on_popup_dismiss_event += new Action<PopupBase>(TutorialCapsuleUnlock00.on_popup_dismiss_listener);
      ScreenBase.on_screen_dismiss_event += new Action<ScreenBase>(TutorialCapsuleUnlock00.on_screen_dismiss_listener);
      RewardLevelUnlockCapsule.on_level_reward_unlock_capsule_event += new Action<RewardLevelUnlockCapsule>(TutorialCapsuleUnlock00.on_level_reward_unlock_capsule_listener);
   }
   
   private static void unsubscribe_and_show()
   {
      if(TutorialCapsuleUnlock00.s_unlock_capsule == null || !Main.IsWorldSetup || TutorialBase.is_ui_busy(true))
      {
         return;
      }
      // Only the dismissal listeners are removed here; the reward listener stays subscribed.
      PopupBase.on_popup_dismiss_event -= new Action<PopupBase>(TutorialCapsuleUnlock00.on_popup_dismiss_listener);
      ScreenBase.on_screen_dismiss_event -= new Action<ScreenBase>(TutorialCapsuleUnlock00.on_screen_dismiss_listener);
      MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialCapsuleUnlock00>();
   }
}
