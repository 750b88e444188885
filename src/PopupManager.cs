/*
 * Manages every popup. Each popup type is created once on demand under m_popups_root, cached by
 * type, and tracked in a stack that is fed by the PopupBase show and dismiss events. Most game
 * events registered in Start only set static Pending flags or options on popup classes, and
 * show_pending_popups later drains them in a fixed order when nothing blocks. The class also
 * drives the faded background and a web redirect flow for ads. That flow empties the stack, pauses
 * the world behind a spinner, then waits for an ad callback or a timeout, giving any result to the
 * requester first and otherwise to a resource offer popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupManager : MonoBehaviourSingleton<PopupManager>
{
	#region exposed to editor
	[SerializeField] private Transform	m_popups_root;
	[SerializeField] private UITweener	m_tween_fade_background_show,
										m_tween_fade_background_dismiss;
	[SerializeField] private UISprite	m_loading_spinner;
	[SerializeField] private float		m_web_redirect_timeout;
	#endregion
	#region variables
	/// <summary>
	/// The first flag keeps show_pending_popups_coroutine from running twice at once; the second is
	/// set by the timeout coroutine and cleared by ad callbacks or an application resume.
	/// </summary>
	private bool							m_pending_popups_coroutine_active,
											m_waiting_for_web_redirect;
	/// <summary>
	/// The last element is the top popup, which navigate_backwards, dismiss_all and
	/// toggle_input_top_popup act on.
	/// </summary>
	private List<PopupBase>					m_popup_stack = new List<PopupBase>();
	/// <summary>
	/// One instance per popup type, filled lazily by instantiate_popup.
	/// </summary>
	private Dictionary<Type, PopupBase>		m_popups = new Dictionary<Type, PopupBase>();
	/// <summary>
	/// Whoever started a web redirect; inform_web_redirect_requester hands it the result once and
	/// then clears it.
	/// </summary>
	private UIBase							m_web_redirect_requester;
	#endregion
	#region Game Persistent
	/// <summary>
	/// Persisted so the premium sale popup is shown only once while a sale stays active.
	/// </summary>
	private const string POPUP_SALE_CURRENCY_PREMIUM_VIEWED_SAVE_KEY = "PopupManager::PopupSaleCurrencyPremiumViewed";
	#endregion
	private void Awake()
	{
		// The instance is set in Awake while event registration waits until Start, so other
		// components can reach Instance early.
		MonoBehaviourSingleton<PopupManager>.Instance = this;
	}
	/// <summary>
	/// a passive way to dismiss popups that doesn't
	/// interfere with any pause or animations that might
	/// be going on
	/// </summary>
	public void dismiss_all(System.Action on_complete = null)
	{
		StartCoroutine(dismiss_all_coroutine(on_complete));
	}
	private IEnumerator dismiss_all_coroutine(System.Action on_complete)
	{
		// Each pass asks the top popup to go back and waits half a second when it refuses, so
		// animations are not cut off; the loop ends only when dismiss events have emptied the
		// stack.
		yield return new WaitForFixedUpdate();
		while (m_popup_stack.Count > 0)
		{
			if (!m_popup_stack[m_popup_stack.Count - 1].navigate_backwards())
				yield return new WaitForSeconds(0.5f);
			yield return new WaitForFixedUpdate();
		}
		if (on_complete != null)
			on_complete();
	}
	#region editor debug callbacks
	/// <summary>
	/// In the editor, confirming the debug confirmation simulates a granted reward of 1 through the
	/// same listener the ad system calls.
	/// </summary>
	private void editor_on_popup_confirmation_confirm_listener(string title, string message)
	{
		if (title == StringDefinitions.DEBUG_TITLE_OFFER_WALL && message == StringDefinitions.DEBUG_DESCRIPTION_OFFER_WALL)
		{
			RewardGrantedInfo info = new RewardGrantedInfo( "Beldarex", 1, "offer_wall" );
			on_incentivized_reward_granted_listener( ref info );
		}
		else if (title == StringDefinitions.DEBUG_TITLE_VIDEO_AD && message == StringDefinitions.DEBUG_DESCRIPTION_VIDEO_AD)
		{
			RewardGrantedInfo info = new RewardGrantedInfo( "RandomVideoProvider", 1, "default_video" );
			on_incentivized_reward_granted_listener( ref info );
		}
	}
	private void editor_on_popup_confirmation_decline_listener(string title, string message)
	{
		if (title == StringDefinitions.DEBUG_TITLE_OFFER_WALL && message == StringDefinitions.DEBUG_DESCRIPTION_OFFER_WALL)
		{
			RewardFailedInfo info = new RewardFailedInfo( "Beldarex", "debug user decline" );
			on_incentivized_reward_failed_listener( ref info );
		}
		else if (title == StringDefinitions.DEBUG_TITLE_VIDEO_AD && message == StringDefinitions.DEBUG_DESCRIPTION_VIDEO_AD)
		{
			RewardFailedInfo info = new RewardFailedInfo( "RandomVideoProvider", "debug user decline" );
			on_incentivized_reward_failed_listener( ref info );
		}
	}
	#endregion
	public T get<T>() where T : PopupBase
	{
		PopupBase popup = null;
		// A missing type is instantiated and cached, so later calls return the same object.
		if (!m_popups.TryGetValue(typeof(T), out popup))
			popup = instantiate_popup<T>();
		return popup as T;
	}
	private bool inform_web_redirect_requester(int points = 0)
	{
		if (m_web_redirect_requester == null)
			return false;
		
		bool success = false;
		// The requester's answer decides whether the callers below skip their own reward handling.
		success = m_web_redirect_requester.on_web_redirect_complete(points);
		m_web_redirect_requester = null;
		return success;
	}
	private T instantiate_popup<T>() where T : PopupBase
	{
		PopupBase popup = UIPrefabReferences.instantiate<T>(true);
		GameHelper.add_child_to_parent(popup.transform, m_popups_root, true);
		m_popups[typeof(T)] = popup;
		// A popup created while another one is visible starts inactive.
		if (is_any_active())
			NGUITools.SetActive(popup, false);
		return popup as T;
	}
	public bool is_active<T>() where T : PopupBase
	{
		return MonoBehaviourSingleton<UIManager>.Instance.is_active<T>(m_popups_root);
	}
	public bool is_any_active()
	{
		// Active if any stacked popup reports IsShowing, or UIManager finds any active PopupBase
		// under the popups root.
		foreach (PopupBase popup in m_popup_stack)
			if (popup.IsShowing)
				return true;
		return is_active<PopupBase>();
	}
	public void navigate_backwards()
	{
		if (m_popup_stack.Count > 0)
			m_popup_stack[m_popup_stack.Count - 1].navigate_backwards();
	}
	#region listeners
	private void on_all_current_prize_lines_complete_listener()
	{
		PopupMachineComplete.Pending = true;
	}
	private void on_application_resume_listener(bool is_new_session_on_return)
	{
		// Returning to the app ends the redirect wait, so the timeout loop exits early.
		m_waiting_for_web_redirect = false;
		if (m_popup_stack.Count == 0)
			toggle_faded_background(false);
	}
	private void on_boost_offer_viewed_listener(BoostOffer offer)
	{
		// When accepting is suppressed, the offer is accepted directly without showing a popup.
		if (PopupBoostOffer.is_accept_suppressed())
			offer.accept();
		else
			get<PopupBoostOffer>().show(offer);
	}
	private void on_incentivized_display_failed_listener(string provider_name)
	{
		m_waiting_for_web_redirect = false;
		// The requester gets 0 points; without a requester, the video-not-ready popup appears
		// unless the provider is the offer-wall one.
		if (!inform_web_redirect_requester() && !provider_name.Contains("Beldarex"))
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupVideoNotReady>().show();
	}
	private void on_incentivized_reward_failed_listener(ref RewardFailedInfo info)
	{
		m_waiting_for_web_redirect = false;
		if (!inform_web_redirect_requester())
		{
			PlayerResourceType resource_type;
			// The provider picks the currency: offer wall means limited currency, anything else
			// means premium.
			if (info.m_provider_name.Contains("Beldarex"))
				resource_type = PlayerResourceType.CurrencyLimited;
			else
				resource_type = PlayerResourceType.CurrencyPremium;
			// Passing 0 points queues a failed resource offer (success false) for the pending
			// pass.
			if (!PopupPlayerResourceOffer.is_cancelled_suppressed(resource_type))
				process_points(resource_type, 0, PlayerResourceSource.Invalid);
		}
	}
	private void on_incentivized_reward_granted_listener(ref RewardGrantedInfo info)
	{
		// A reward of 0 or less goes down the failure path.
		if (info.m_reward_amount <= 0)
		{
			RewardFailedInfo reward_failed_info = new RewardFailedInfo(info.m_provider_name, "Reward was 0");
			on_incentivized_reward_failed_listener( ref reward_failed_info );
		}
		else
		{
			m_waiting_for_web_redirect = false;
			if (!inform_web_redirect_requester(info.m_reward_amount))
			{
				if (info.m_provider_name.Contains("Beldarex"))
					process_points(PlayerResourceType.CurrencyLimited, info.m_reward_amount, PlayerResourceSource.AdOfferWall);
				else
					process_points(PlayerResourceType.CurrencyPremium, ABVariables.VIDEO_CURRENCY_PREMIUM_REWARD_AMOUNT.Value, PlayerResourceSource.AdVideo);
			}
		}
	}
	private void on_level_change_listener(int level)
	{
		PopupLevelUp.Pending = true;
	}
	private void on_load_game_state_started_event()
	{
		// Loading a game state dismisses everything and clears every pending flag and option, so
		// popups queued for the old state are not shown.
		dismiss_all(null);
		PopupMachineComplete.Pending = false;
		PopupMysteryReward.PendingLootEventData = new LootEventData();
		PopupLevelUp.Pending = false;
		PopupMissions.Pending = false;
		PopupLoginReward.Pending = false;
		PopupStarterPack.Pending = false;
		PopupSaleCurrencyPremium.Pending = false;
		PopupPlayerResourceOffer.PendingOptions = new PopupPlayerResourceOffer.Options();
		PopupFacebookShare.PendingOptions = new PopupFacebookShare.Options();
	}
	private void on_login_listener()
	{
		// When no sale is active the viewed flag is cleared, so the next sale shows its popup
		// again.
		if (!IAPHelper.IsSaleActive)
			SaveSystem.set_bool(POPUP_SALE_CURRENCY_PREMIUM_VIEWED_SAVE_KEY, false);
		else if (!SaveSystem.get_bool(POPUP_SALE_CURRENCY_PREMIUM_VIEWED_SAVE_KEY, false))
			PopupSaleCurrencyPremium.Pending = true;
		show_pending_popups();
	}
	private void on_login_reward_listener(LoginRewardSlot slot)
	{
		PopupLoginReward.Pending = true;
		show_pending_popups();
	}
	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		if (loot_event_data.loot is LootCapsuleMysteryReward)
		{
			PopupMysteryReward.PendingLootEventData = loot_event_data;
		}
	}
	private void on_mission_complete_listener(Mission mission, bool force_skipped)
	{
		PopupMissions.Pending = true;
	}
	private void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source)
	{
		// Limited currency dropping to exactly 0 queues the starter pack and tries to show it
		// right away.
		if (resource_type == PlayerResourceType.CurrencyLimited && amount == 0)
		{
			PopupStarterPack.Pending = true;
			show_pending_popups();
		}
	}
	private void on_player_resource_overflow_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source)
	{
		if (resource_type != PlayerResourceType.XP)
		{
            if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
                get<PopupGenericMessage>().show("Error", string.Format("You've maxed your resource!\n\n{0}", StringDefinitions.build_description(resource_type, true)));
            else
                get<PopupGenericMessage>().show("错 误", string.Format("你的资源已达上限！\n\n{0}", StringDefinitions.build_description(resource_type, true)));		
		}
	}
	private void on_popup_dismiss_listener(PopupBase popup)
	{
		// Unstacks the popup, fades the background once the stack is empty, records side effects,
		// then starts the next pending pass.
		if (popup != null && m_popup_stack.Contains(popup))
			m_popup_stack.Remove(popup);
		if (m_popup_stack.Count == 0)
			toggle_faded_background(false);
		if (popup is PopupSaleCurrencyPremium)
			SaveSystem.set_bool(POPUP_SALE_CURRENCY_PREMIUM_VIEWED_SAVE_KEY, true);
		// A level-up popup closing queues the rate-us popup.
		if (popup is PopupLevelUp)
			PopupRateUs.Pending = true;
		show_pending_popups();
	}
	private void on_popup_show_listener(PopupBase popup)
	{
		// The background is faded in on every show, even when a popup is already stacked.
		toggle_faded_background(true);
		if (popup != null && !m_popup_stack.Contains(popup))
			m_popup_stack.Add(popup);
	}
	private void on_resource_remove_failed_listener(PlayerResourceType type, int delta)
	{
		if (type != PlayerResourceType.PrizeWheelSpin)
			get<PopupPlayerResourceInfo>().show(type, true);
	}
	private void on_screen_dismiss_listener(ScreenBase screen)
	{
		show_pending_popups();
	}
	private void on_starter_pack_initialized_listener()
	{
		PopupStarterPack.Pending = true;
	}
	private void on_toast_dismiss_tweens_finished_listener(ToastBase toast)
	{
		show_pending_popups();
	}
	#endregion
	/// <summary>
	/// Order matters: the stack is emptied first, then the background fades in and the timeout
	/// starts, and only then is the ad opened.
	/// </summary>
	private IEnumerator prep_for_web_redirect(System.Action on_success)
	{
		// start dismissing all active popups
		yield return StartCoroutine(dismiss_all_coroutine(null));
		// fade in black background behind spinner
		toggle_faded_background(true);
		// start timeout timer for coroutine
		StartCoroutine(web_redirect_timeout_coroutine());
		// redirect to web
		on_success();
	}
	private void process_points(PlayerResourceType resource_type, int points, PlayerResourceSource source)
	{
		// Only positive amounts are granted, but the resource offer options are replaced in every
		// case.
		if (points > 0)
			MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(resource_type, points, source);
		PopupPlayerResourceOffer.PendingOptions = new PopupPlayerResourceOffer.Options
		{
			success = points > 0,
			resource_type = resource_type,
			amount = points
		};
	}
	public void show_pending_popups()
	{
		// Passes are started only when no popup or tutorial is active.
		if (!is_any_active() && !MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active())
			StartCoroutine(show_pending_popups_coroutine());
	}
	private IEnumerator show_pending_popups_coroutine()
	{
		// this should prevent us from calling this coroutine multiple times simultaneously
		if (!m_pending_popups_coroutine_active)
		{
			// The guard is set before the first yield, so a second coroutine started while this
			// one waits does nothing.
			m_pending_popups_coroutine_active = true;
			// wait for GooglePlayGamesProxy to load up
			while (GooglePlayGamesProxy.Instance.IsPendingInitialLoad || GooglePlayGamesProxy.Instance.IsLoadingFile)
				yield return new WaitForSeconds(0.5f);
			// the following pending popups must be shown in this particular order
			PopupMachineComplete.show_if_pending();
			PopupMysteryReward.show_if_pending();
			PopupLevelUp.show_if_pending();
			PopupMissions.show_if_pending();
			PopupLoginReward.show_if_pending();
			PopupStarterPack.show_if_pending();
			PopupSaleCurrencyPremium.show_if_pending();
			PopupPlayerResourceOffer.show_if_pending();
			PopupFacebookInvite.show_if_pending();
			PopupFacebookShare.show_if_pending();
			PopupRateUs.show_if_pending();
			// coroutine has reached the end, can be called again
			m_pending_popups_coroutine_active = false;
		}
	}
	private void show_beldarex()
	{
		// In the editor, a debug confirmation appears after half a second, and its confirm and
		// decline listeners simulate the ad result.
		if (Application.isEditor)
			GameHelper.wait_to_call(this, () => { get<PopupConfirmation>().show(StringDefinitions.DEBUG_TITLE_OFFER_WALL, StringDefinitions.DEBUG_DESCRIPTION_OFFER_WALL); }, 0.5f, false);
		else
			AdSystem.show_incentivized("offer_wall");
	}
	private void show_video_provider()
	{
		if (Application.isEditor)
			GameHelper.wait_to_call(this, () => { get<PopupConfirmation>().show(StringDefinitions.DEBUG_TITLE_VIDEO_AD, StringDefinitions.DEBUG_DESCRIPTION_VIDEO_AD); }, 0.5f, false);
		else
			AdSystem.show_incentivized("default_video");
	}
	#region event handling
	private void Start()
	{
		// event registration
		BoostOffer.on_boost_offer_viewed_event += on_boost_offer_viewed_listener;
		PopupBase.on_popup_show_event += on_popup_show_listener;
		PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
		PopupConfirmation.editor_on_popup_confirmation_confirm_event += editor_on_popup_confirmation_confirm_listener;
		PopupConfirmation.editor_on_popup_confirmation_decline_event += editor_on_popup_confirmation_decline_listener;
		Player.on_level_increased_event += on_level_change_listener;
		PlayerResource.on_resource_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_resource_overflow_event += on_player_resource_overflow_listener;
		PlayerResourceManager.on_resource_remove_failed_event += on_resource_remove_failed_listener;
		PrizeLineManager.on_all_current_prize_lines_complete_event += on_all_current_prize_lines_complete_listener;
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;
		Mission.on_mission_complete_event += on_mission_complete_listener;
		ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
		ToastBase.on_dismiss_tweens_finished_event += on_toast_dismiss_tweens_finished_listener;
		LoginRewardManager.on_login_reward_event += on_login_reward_listener;
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
		StarterPack.on_starter_pack_initialized_event += on_starter_pack_initialized_listener;
		SaveSystem.on_load_game_state_started_event += on_load_game_state_started_event;
		Main.on_login_event += on_login_listener;
		AdSystem.OnIncentivizedFailedEvent += on_incentivized_display_failed_listener;
		AdSystem.OnIncentivizedRewardFailedEvent += on_incentivized_reward_failed_listener;
		AdSystem.OnIncentivizedRewardGrantedEvent += on_incentivized_reward_granted_listener;
	}
	#endregion
	private void toggle_faded_background(bool visible)
	{
		// Both tweens are disabled first so only the requested one runs; show plays forward,
		// dismiss plays in reverse.
		m_tween_fade_background_show.enabled = false;
		m_tween_fade_background_dismiss.enabled = false;
		if (visible)
			m_tween_fade_background_show.PlayForward();
		else
			m_tween_fade_background_dismiss.PlayReverse();
	}
	public bool toggle_input_top_popup(MonoBehaviour requester, bool enable)
	{
		// Returns false when there is no popup to toggle.
		if (m_popup_stack.Count == 0)
			return false;
		PopupBase popup = m_popup_stack[m_popup_stack.Count - 1];
		if (enable)
			popup.enable_input(requester);
		else
			popup.disable_input(requester);
		return true;
	}
	public void web_redirect(UIBase requester, WebRedirectDestination destination, WebRedirectSource source)
	{
		// save off the requester
		m_web_redirect_requester = requester;
		// log resource redirect
		GameHelperPC2.LastWebRedirectDestination = destination;
		GameHelperPC2.LastWebRedirectSource = source;
		// depending on the requested destination, attempt to redirect
		switch (destination)
		{
		// Both destinations open the offer-wall placement.
		case WebRedirectDestination.Beldarex:
		case WebRedirectDestination.OfferWall:
			if (!AdSystem.is_ad_system_is_busy())
				StartCoroutine(prep_for_web_redirect(show_beldarex));
			break;
		case WebRedirectDestination.VideoProvider:
			if (!AdSystem.is_ad_system_is_busy())
				StartCoroutine(prep_for_web_redirect(show_video_provider));
			break;
		default:
			// An unknown destination drops the requester so no later callback reaches it.
			m_web_redirect_requester = null;
			break;
		}
	}
	private IEnumerator web_redirect_timeout_coroutine()
	{
		// The world stays paused with the spinner visible until the wait ends.
		Main.pause_world(this);
		NGUITools.SetActive(m_loading_spinner, true);
		m_waiting_for_web_redirect = true;
		// timeout loop, wait while waiting_for_web_redirect
		float timeout = m_web_redirect_timeout;
		// Subtracts Time.deltaTime each fixed-update step; with a timeout of 10 the wait ends
		// after about 10 seconds unless a callback clears the flag first.
		while (timeout > 0f && m_waiting_for_web_redirect)
		{
			timeout -= Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
		NGUITools.SetActive(m_loading_spinner, false);
		Main.unpause_world(this);
		// if the timer expired on a video redirect, show the video not ready popup
		if (m_waiting_for_web_redirect && GameHelperPC2.LastWebRedirectDestination == WebRedirectDestination.VideoProvider)
			MonoBehaviourSingleton<PopupManager>.Instance.get<PopupVideoNotReady>().show();
		m_waiting_for_web_redirect = false;
		// if nothing popped up from the redirect restore the base view
		if (!is_active<PopupBase>())
		{
			show_pending_popups();
			yield return new WaitForFixedUpdate();
		}
		if (!is_active<PopupBase>())
			toggle_faded_background(false);
	}
}
