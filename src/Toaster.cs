/*
 * Runs the in-game toast layer. Awake caches the child boost-offer, message, prize-line and sorted
 * mission toasts, and setup_listeners routes game events to them; every listener relies on those
 * cached references. Log lines from GooglePlayGamesProxy are queued in m_debug_messages and shown
 * one at a time by a coroutine that on_show_start starts in debug builds. The faded background is
 * reference-counted through faded_background_on and faded_background_off, so several callers can
 * share it.
 */
using System;
using UnityEngine;

public class Toaster : UIBase
{
   /// <summary>
   /// Used both as each debug toast's display time and as the wait before the next one, so three
   /// queued messages take at least 10.5 seconds to show.
   /// </summary>
   private const float DEBUG_TOAST_POLL_RATE = 3.50f;
   private const string DEBUG_TOAST_SAVE_KEY = "Toaster::DebugToast";
   [SerializeField]
   private GameObject[] m_minimize_on_screen_show;
   [SerializeField]
   private UISprite m_faded_background;
   private int m_faded_background_requests;
   private System.Collections.Generic.List<string> m_debug_messages = new System.Collections.Generic.List<string>();
   private ToastBoostOffer m_toast_boost_offer;
   private ToastMessage m_toast_message;
   private ToastPrizeLine m_toast_prize_line;
   private ToastMission[] m_toasts_mission;
   private TweenAlpha m_tween_alpha_background;
   
   public bool IsDebugToastEnabled {
      get {
         return SaveSystem.get_bool(DEBUG_TOAST_SAVE_KEY, false);
      }
      set {
         SaveSystem.set_bool(DEBUG_TOAST_SAVE_KEY, value);
      }
   }
   
   public bool IsMissionProgressAnimating {
      get {
         return System.Array.FindAll<ToastMission>(this.m_toasts_mission, mission => mission.IsProgressAnimating).Length > 0;
      }
   }
   
   public ToastMessage ToastMessage {
      get {
         return this.m_toast_message;
      }
   }
   
   public ToastPrizeLine ToastPrizeLine {
      get {
         return this.m_toast_prize_line;
      }
   }
   
   /// <summary>
   /// Needs at least one ToastMission child; with none, indexing element 0 throws.
   /// </summary>
   public Transform TransformMission00 {
      get {
         return this.m_toasts_mission[0].transform;
      }
   }
   
   public Toaster()
   {
   }
   
   protected override void Awake()
   {
      base.Awake();
      this.m_toast_boost_offer = base.GetComponentInChildren<ToastBoostOffer>();
      this.m_toast_prize_line = base.GetComponentInChildren<ToastPrizeLine>();
      this.m_toast_message = base.GetComponentInChildren<ToastMessage>();
      // Mission toasts keep the order SortingHelper returns, and
      // on_machine_setup_complete_listener pairs them with mission slots in that order.
      this.m_toasts_mission = SortingHelper.get_sorted_component_list<ToastMission>(base.gameObject, false);
      this.m_tween_alpha_background = this.m_faded_background.GetComponent<TweenAlpha>();
   }
   
   private System.Collections.IEnumerator debug_toast_coroutine()
   {
      while(true)
      {
         yield return new WaitForFixedUpdate();
         // Checks once per fixed update; messages logged while the toaster is hidden stay queued
         // until it shows again.
         if(this.IsShowing && this.m_debug_messages.Count > 0)
         {
            this.m_toast_message.show(this.m_debug_messages[0], DEBUG_TOAST_POLL_RATE, null);
            this.m_debug_messages.RemoveAt(0);
            yield return new WaitForSeconds(DEBUG_TOAST_POLL_RATE);
         }
      }
   }
   
   public void faded_background_off()
   {
      // Extra off calls are ignored, so the counter never goes below zero.
      if(this.m_faded_background_requests == 0)
      {
         return;
      }
      this.m_faded_background_requests--;
      // Example: on, on, off leaves the count at 1 and the background up; the second off reaches
      // 0, plays the fade in reverse and deactivates the sprite after the tween's duration.
      if(this.m_faded_background_requests == 0)
      {
         this.m_tween_alpha_background.PlayReverse();
         GameHelper.wait_to_call(this, new Action(() => NGUITools.SetActive(this.m_faded_background.gameObject, false)), this.m_tween_alpha_background.duration, false);
      }
   }
   
   public void faded_background_on()
   {
      this.m_faded_background_requests++;
      if(this.m_faded_background_requests == 1)
      {
         NGUITools.SetActive(this.m_faded_background.gameObject, true);
         this.m_tween_alpha_background.ResetToBeginning();
         this.m_tween_alpha_background.PlayForward();
      }
   }
   
   private void on_boost_offer_available_listener(BoostOffer offer)
   {
      this.m_toast_boost_offer.show(offer);
   }
   
   private void on_google_play_games_proxy_log_listener(string message)
   {
      this.m_debug_messages.Add(message);
   }
   
   private void on_machine_setup_complete_listener(Machine machine)
   {
      // Toasts and slots are paired by index up to the shorter list; with three toasts and two
      // slots, the third toast's MissionSlot is left unchanged.
      for(int i = 0; i < this.m_toasts_mission.Length && i < MonoBehaviourSingleton<MissionManager>.Instance.Slots.Count; i++)
      {
         this.m_toasts_mission[i].MissionSlot = MonoBehaviourSingleton<MissionManager>.Instance.Slots[i];
      }
      this.m_toast_boost_offer.dismiss();
      this.m_toast_message.dismiss();
      this.m_toast_prize_line.dismiss();
   }
   
   private void on_network_connected_listener(bool is_connected)
   {
      this.m_toast_message.show(is_connected ? StringDefinitions.DEBUG_DESCRIPTION_NETWORK_CONNECTED : StringDefinitions.DEBUG_DESCRIPTION_NETWORK_LOST, -1f, null);
   }
   
   private void on_screen_dismiss_listener(ScreenBase screen)
   {
      // The minimized objects are restored only when the last screen closes, so dismissing one of
      // two stacked screens keeps them hidden.
      if(MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active())
      {
         return;
      }
      Array.ForEach<GameObject>(this.m_minimize_on_screen_show, go => go.transform.localScale = MathHelper.VECTOR3_ONE);
   }
   
   private void on_screen_show_listener(ScreenBase screen)
   {
      Array.ForEach<GameObject>(this.m_minimize_on_screen_show, go => go.transform.localScale = MathHelper.VECTOR3_ZERO);
   }
   
   protected override void on_show_start()
   {
      base.on_show_start();
      if(UnityEngine.Debug.isDebugBuild)
      {
         base.StartCoroutine(this.debug_toast_coroutine());
      }
   }
   
   protected override void setup_listeners()
   {
      base.setup_listeners();
      BoostManager.on_boost_offer_available_event += new Action<BoostOffer>(this.on_boost_offer_available_listener);
      GooglePlayGamesProxy.on_log_event += new Action<string>(this.on_google_play_games_proxy_log_listener);
      Main.on_machine_setup_complete_event += new Action<Machine>(this.on_machine_setup_complete_listener);
      ScreenBase.on_screen_dismiss_event += new Action<ScreenBase>(this.on_screen_dismiss_listener);
      ScreenBase.on_screen_show_event += new Action<ScreenBase>(this.on_screen_show_listener);
      if(UnityEngine.Debug.isDebugBuild)
      {
         NetworkStateManager.OnConnectedEvent += new Action<bool>(this.on_network_connected_listener);
      }
   }
}
