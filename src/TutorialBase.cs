/*
 * Gives tutorial overlays a shared lifecycle. Showing one activates its interaction object,
 * optionally after a delay, disables input on the active HUDs, the toaster and optionally the
 * joystick, pauses boosts and ducks music. Dismissing re-enables whichever of these are active at
 * that moment and lifts the music. Show completion and dismissal completion raise static events
 * that subclasses use to chain tutorials, and the object is destroyed after dismissal, so each
 * instance is shown once. Subclasses add a static register method and may override
 * position_interaction.
 */
using System;
using UnityEngine;

public abstract class TutorialBase : UIBase
{
   [SerializeField]
   protected bool m_disable_joystick;
   [SerializeField]
   protected bool m_dismisses_on_hardware;
   [SerializeField]
   protected bool m_uses_faded_background;
   [SerializeField]
   protected GameObject m_interaction;
   [SerializeField]
   protected float m_interaction_delay;
   [SerializeField]
   protected UITweener[] m_show_tweens;
   
   public bool UsesFadedBackground {
      get {
         return this.m_uses_faded_background;
      }
   }
   public static event Action<TutorialBase> on_tutorial_dismiss_event;
   
   public static event Action<TutorialBase> on_tutorial_show_event;
   
   protected TutorialBase()
   {
   }
   
   public virtual void cache()
   {
   }
   
   /// <summary>
   /// Busy means a level-up popup is pending, or any popup or tutorial is active, or, when
   /// include_screens is true, any screen is active.
   /// </summary>
   protected static bool is_ui_busy(bool include_screens = true)
   {
      return PopupLevelUp.Pending
         || MonoBehaviourSingleton<PopupManager>.Instance.is_any_active()
         || MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active()
         || (include_screens && MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active());
   }
   
   public override bool navigate_backwards()
   {
      // Without m_dismisses_on_hardware the back navigation is refused by returning false, and the
      // tutorial stays up.
      if(!this.m_dismisses_on_hardware)
      {
         return false;
      }
      return base.navigate_backwards();
   }
   
   protected sealed override void on_dismiss_complete()
   {
      base.on_dismiss_complete();
      if(on_tutorial_dismiss_event != null)
      {
         on_tutorial_dismiss_event(this);
      }
      // The event is raised before Destroy, so listeners still get this instance and can check its
      // type.
      UnityEngine.Object.Destroy(base.gameObject);
   }
   
   protected override void on_dismiss_start()
   {
      base.on_dismiss_start();
      MonoBehaviourSingleton<BoostManager>.Instance.IsPaused = false;
      if(this.m_disable_joystick)
      {
         Joystick.enable_input(this);
      }
      if(MonoBehaviourSingleton<UIManager>.Instance.is_active<HUDBottom>(null))
      {
         UIManager.HUDBottom.enable_input(this);
      }
      if(MonoBehaviourSingleton<UIManager>.Instance.is_active<HUDTop>(null))
      {
         UIManager.HUDTop.enable_input(this);
      }
      if(MonoBehaviourSingleton<UIManager>.Instance.is_active<Toaster>(null))
      {
         UIManager.Toaster.enable_input(this);
      }
      MonoBehaviourSingleton<SoundManager>.Instance.lift_music(0f);
   }
   
   protected override void on_load_game_state_finished_listener(bool success)
   {
      base.on_load_game_state_finished_listener(success);
      // A tutorial already recorded as completed closes as soon as game state finishes loading.
      if(MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial(this))
      {
         this.dismiss();
      }
   }
   
   protected sealed override void on_show_complete()
   {
      if(on_tutorial_show_event != null)
      {
         on_tutorial_show_event(this);
      }
   }
   
   protected override void on_show_start()
   {
      base.on_show_start();
      if(this.m_interaction != null)
      {
         // The interaction is hidden first so it cannot appear before the delay elapses.
         if(this.m_interaction_delay > 0f)
         {
            NGUITools.SetActive(this.m_interaction, false);
            GameHelper.wait_to_call(this, new Action(this.set_interaction_active), this.m_interaction_delay, false);
         }
         else
         {
            this.set_interaction_active();
         }
      }
      if(MonoBehaviourSingleton<UIManager>.Instance.is_active<HUDBottom>(null))
      {
         UIManager.HUDBottom.disable_input(this);
      }
      if(MonoBehaviourSingleton<UIManager>.Instance.is_active<HUDTop>(null))
      {
         UIManager.HUDTop.disable_input(this);
      }
      if(MonoBehaviourSingleton<UIManager>.Instance.is_active<Toaster>(null))
      {
         UIManager.Toaster.disable_input(this);
      }
      UIHelper.play_tweens(this.m_show_tweens, true, true);
      if(this.m_disable_joystick)
      {
         Joystick.disable_input(this);
      }
      MonoBehaviourSingleton<BoostManager>.Instance.IsPaused = true;
      MonoBehaviourSingleton<SoundManager>.Instance.duck_music(0f);
   }
   
   protected virtual void position_interaction()
   {
   }
   
   protected virtual void set_interaction_active()
   {
      // Positioning runs right after activation, on both the delayed and the immediate path.
      NGUITools.SetActive(this.m_interaction, true);
      this.position_interaction();
   }
}
