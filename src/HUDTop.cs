/*
 * Drives the top HUD bar: it keeps the child resource widgets keyed by resource type and routes
 * the currency, info, back, settings and free gold buttons to the shop, popups, navigation and
 * ads. setup_listeners subscribes to static claw, loot and screen events, which show resource
 * flyoffs, block input during a claw swap and keep the panel depth right. verify_panel_depth sets
 * the panel above screens or the world, and runs both from screen events and from a polling
 * coroutine started in OnEnable. m_poll_index is shared by the coroutine and the event handlers,
 * which reset it so polling starts fast again. The free gold flow goes from a video ad callback to
 * a coroutine that grants currency, plays two flyoffs one after the other, then calls
 * enable_input.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUDTop : UIBase
{
	// Free gold
	const int coin_login_add = 100;
	const int mithril_login_add = 30;
	
    /// <summary>
    /// Origin transform for both free gold flyoffs in getFreeGold, so it must be assigned in the
    /// inspector.
    /// </summary>
    public GameObject btn_free_gold;
	
	// Conditional callbacks

	public static System.Action on_add_currency_limited_click_event = null;
	public static System.Action on_add_currency_premium_click_event = null;
	
	// Serialized Fields

	[UnityEngine.SerializeField]
	private UIButton m_button_back;
	[UnityEngine.SerializeField]
	private UIPanel m_panel;
	[UnityEngine.SerializeField]
	private int m_depth_for_screens;
	[UnityEngine.SerializeField]
	private int m_depth_for_world;
	
	// Backing Fields

	private int m_poll_index = 0;
	private System.Collections.Generic.Dictionary<PlayerResourceType, WidgetPlayerResource> m_resource_widgets;
	private UISprite[] m_shadows;
	/// <summary>
	/// Seconds to wait before each panel depth check; the index moves up once per check and stops
	/// at the last entry, so after a reset the waits are 0, 0.5, 1, 2, 2, 4 and then 5 seconds from
	/// then on.
	/// </summary>
	private static float[] POLL_RATES = new float[] { 0.0f, 0.5f, 1.0f, 2.0f, 2.0f, 4.0f, 5.0f };
	
	// Properties
	
	public Transform TransformBack
	{
		get
		{
			return m_button_back.transform;
		}
	}
	
	// Functions
	
	protected override void Awake()
	{
		base.Awake();
		
		// Enable the back button
		m_button_back.IsAvailable = true;
		
		// Get the reference to the drop shadow images
		m_shadows = System.Array.FindAll(GetComponentsInChildren<UISprite>(), x => x.name == "Shadow");
		
		// Get the reference to the resource widgets
		m_resource_widgets = new System.Collections.Generic.Dictionary<PlayerResourceType, WidgetPlayerResource>();
		// If two child widgets report the same ResourceType, the later one in
		// GetComponentsInChildren order replaces the earlier one.
		foreach (WidgetPlayerResource resource_widget in GetComponentsInChildren<WidgetPlayerResource>())
		{
			m_resource_widgets[resource_widget.ResourceType] = resource_widget;
		}
	}
	
	/// <summary>
	/// Returns null for a type with no child widget; the dictionary exists only after Awake has
	/// run.
	/// </summary>
	public WidgetPlayerResource get_widget(PlayerResourceType type)
	{
		WidgetPlayerResource resource_widet = null;
		if (m_resource_widgets.TryGetValue(type, out resource_widet))
		{
			return resource_widet;
		}
		else
		{
			return null;
		}
	}

	void Update ()
	{
	}
	
	public void on_add_currency_limited_click()
	{
        MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>().show(PlayerResourceType.CurrencyLimited);
        // The delegate is copied to a local first, so the one checked for null is the same one
        // that is invoked.
        System.Action on_add_currency_limited_click_event_temp = on_add_currency_limited_click_event;
		if (System.Object.ReferenceEquals(on_add_currency_limited_click_event_temp, null) == false)
		{
			on_add_currency_limited_click_event_temp();
		}
	}
	
	public void on_add_currency_premium_click()
	{
        MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenShop>().show(PlayerResourceType.CurrencyPremium);
        System.Action on_add_currency_premium_click_event_temp = on_add_currency_premium_click_event;
		if (System.Object.ReferenceEquals(on_add_currency_premium_click_event_temp, null) == false)
		{
			on_add_currency_premium_click_event_temp();
		}
	}
	
	public void on_back_click()
	{
		// The interstitial request is made before navigating back.
		CytarenSdk.Instance.ShowInterstitial();
        MonoBehaviourSingleton<UIManager>.Instance.navigate_backwards();
	}
	
	private void on_claw_resource_proc_listener(PlayerResourceType resource_type, int amount, int attribute_level)
	{
        MonoBehaviourSingleton<FlyoffManager>.Instance.show_claw_resource_flyoffs(resource_type, amount);
	}
	
	private void on_claw_swap_begin_listener()
	{
		// Paired with on_claw_swap_complete_listener, which calls enable_input when the swap ends.
		disable_input(this);
	}
	
	private void on_claw_swap_complete_listener()
	{
		enable_input(this);
	}
	
	public void on_info_currency_limited_click()
	{
        MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPlayerResourceInfo>().show(PlayerResourceType.CurrencyLimited);
	}
	
	public void on_info_currency_premium_click()
	{
        MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPlayerResourceInfo>().show(PlayerResourceType.CurrencyPremium);
	}
	
	public void on_info_currency_primary_click()
	{
        MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPlayerResourceInfo>().show(PlayerResourceType.CurrencyPrimary);
	}
	
	public void on_info_xp_click()
	{
        MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPlayerResourceInfo>().show(PlayerResourceType.XP);
	}
	
	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		// Flyoffs are shown only for loot that is not a LootPrize, only when no screen is active,
		// and never for mission reward or prize wheel acquisitions.
		if (!(loot_event_data.loot is LootPrize) && !MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() && loot_event_data.acquisition_type != AcquisitionType.MissionReward && loot_event_data.acquisition_type != AcquisitionType.PrizeWheel)
		{
			// The `as` cast turns rewards that are not RewardResourceBin into null, and the next
			// line removes them.
			List<RewardResourceBin> resource_rewards = loot_event_data.rewards.Select(x => x as RewardResourceBin).ToList();

			resource_rewards.RemoveAll(x => x == null);

			RewardResourceBin reward = null;
			RewardResourceBin reward_xp = null;

			float delay = 0f;
			// For claw capsules, the XP flyoff is pushed back by the claw flyoff's duration so it
			// plays after it.
			float claw_flyoff_delay = (loot_event_data.loot is LootCapsuleClaw) ? MonoBehaviourSingleton<FlyoffManager>.Instance.get_flyoff_duration<FlyoffBinClaw>() : 0f;

			// After the loop, reward holds the last non-XP resource reward and reward_xp the last
			// XP reward; delay is overwritten by each currency flyoff, so only the last one
			// counts.
			foreach (RewardResourceBin resource_reward in resource_rewards)
			{
				// For each resource reward, show a flyoff bin of the appropriate type on the appropriate resource's position in the HUD.
				// We apply the prize based on amount, but we want to show the pre-boost amount for a more accurate representation of
				// actual amount gained before boosting.

				if (resource_reward.ResourceType == PlayerResourceType.XP)
				{
					reward_xp = resource_reward;
					continue;
				}
				
				reward = resource_reward;

				// Coin
				if (reward.ResourceType == PlayerResourceType.CurrencyLimited)
				{
                    delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBinCurrencyLimited>(resource_reward.PreBoostAmount, 0, loot_event_data.screen_position);
				}
				// Neutral
				else if (reward.ResourceType == PlayerResourceType.CurrencyPrimary)
				{
                    delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBinCurrencyPrimary>(resource_reward.PreBoostAmount, 0, loot_event_data.screen_position);
				}
				// Mithril
				else if (reward.ResourceType == PlayerResourceType.CurrencyPremium)
				{
                    delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBinCurrencyPremium>(resource_reward.PreBoostAmount, 0, loot_event_data.screen_position);
				}
			}

			// If we're awarding XP, show an XP flyoff as well, but use the coin/mithril flyoff to query the delay.

			if (reward_xp != null)
			{
				float shared_delay = 0f;

				// Example: a coin flyoff returning 1.5 and a claw flyoff duration of 0.5 start the
				// XP flyoff after 2.0 seconds.
				float total_delay = delay + claw_flyoff_delay;
				

				// With no currency reward the plain XP bin is used; otherwise a combined XP flyoff
				// is picked to match the last currency reward's type.
				if (reward == null)
				{
					if (loot_event_data.loot is LootCapsuleClaw)
					{
						shared_delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBinXP>(reward_xp.PreBoostAmount, total_delay, null);
					}
					else
					{
                        shared_delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffBinXP>(reward_xp.PreBoostAmount, total_delay, null);
					}
				}
				else if (reward.ResourceType == PlayerResourceType.CurrencyLimited)
				{
                    shared_delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffCurrencyLimitedXP>(reward_xp.PreBoostAmount, total_delay, null);
				}
				else if (reward.ResourceType == PlayerResourceType.CurrencyPrimary)
				{
                    shared_delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffCurrencyPrimaryXP>(reward_xp.PreBoostAmount, total_delay, null);
				}
				else if (reward.ResourceType == PlayerResourceType.CurrencyPremium)
				{
                    shared_delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffCurrencyPremiumXP>(reward_xp.PreBoostAmount, total_delay, null);
				}

				// Pending popups wait for the delay returned by the XP flyoff; when no XP was
				// awarded this call does not happen.
				GameHelper.wait_to_call(this, () => MonoBehaviourSingleton<PopupManager>.Instance.show_pending_popups(), shared_delay);
			}
		}
	}
	
	private void on_screen_dismiss_listener(ScreenBase screen)
	{
		// Depth is checked at once, and the poll index is reset so the coroutine follows up with
		// short waits.
		verify_panel_depth();

		// Restart the polling cycle for detecting panel depth from a screen
		m_poll_index = 0;
	}
	
	private void on_screen_show_listener(ScreenBase screen)
	{
		verify_panel_depth();

		// Restart the polling cycle for detecting panel depth from a screen
		m_poll_index = 0;
	}
	
	public void on_settings_click()
	{
		CytarenSdk.Instance.ShowInterstitial();
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupSettings>().show();
	}

    public void on_free_gold_click()
    {
		// FreeGoldListener is passed as the callback for the video ad.
		CytarenSdk.ShowVideoAd(FreeGoldListener);
    }

    public void FreeGoldListener()
    {
        StartCoroutine(getFreeGold());
    }

    private IEnumerator getFreeGold()
    {
        // Waits one frame before granting anything.
        yield return null;

        // Both currencies are added before any flyoff plays, and both are recorded with the Login
        // source.
        MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.CurrencyLimited, coin_login_add, PlayerResourceSource.Login);
        MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(PlayerResourceType.CurrencyPremium, mithril_login_add, PlayerResourceSource.Login);

        MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.RareItemSpawned);

		// We will use the total flyoff duration of coin and mithril flyoffs as our wait to call delay.

		float delay = 0f;
		
		delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffScreenCurrencyLimited>(coin_login_add, 0, btn_free_gold.transform);

        // The mithril flyoff starts only after the duration returned by the coin flyoff.
        yield return new WaitForSeconds(delay);

        delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffPopupCurrencyPremium00>(mithril_login_add, 0, btn_free_gold.transform);

		// Wait for flyoffs to complete before enabling input again.
		GameHelper.wait_to_call(this, () => on_flyoffs_complete(), delay);
    }
	
	private void on_flyoffs_complete()
	{
        enable_input(this);
	}
	
	/// <summary>
	/// The index reset makes the first poll wait 0 seconds, so depth is checked right after
	/// enabling.
	/// </summary>
	private void OnEnable()
	{
		// Restart the polling cycle for detecting panel depth from a screen
		m_poll_index = 0;
		
		// Begin to poll for panel depth from screen state
		StartCoroutine(verify_panel_depth_coroutine());
	}
	
	public void pause_all_widgets()
	{
		// Pauses every registered widget with the argument -1f; unpause_all_widgets undoes this
		// for the same set.
		foreach (KeyValuePair<PlayerResourceType, WidgetPlayerResource> kv_pair in m_resource_widgets)
		{
			kv_pair.Value.pause(-1f);
		}
	}
	
	private void refresh_buttons()
	{
	}
	
	protected override void setup_listeners()
	{
		// These are static events, so while subscribed they hold a reference to this instance.
		base.setup_listeners();
		
		ClawBonusPlayerResourceRandom.on_claw_resource_proc_event += on_claw_resource_proc_listener;
        ClawManager.on_claw_swap_begin_event += on_claw_swap_begin_listener;
        ClawManager.on_claw_swap_complete_event += on_claw_swap_complete_listener;
        LootBase.on_loot_acquired_event += on_loot_acquired_listener;
		ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
		ScreenBase.on_screen_show_event += on_screen_show_listener;
	}
	
	public void unpause_all_widgets()
	{
		foreach (KeyValuePair<PlayerResourceType, WidgetPlayerResource> kv_pair in m_resource_widgets)
		{
			kv_pair.Value.unpause();
		}
	}
	
	private void verify_panel_depth()
	{
		// The depth and shadows change only when the current depth differs from the target. For
		// example, if the panel is already at m_depth_for_world and no screen is active, nothing
		// changes.
		if (MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active())
		{
			if (m_panel.depth != m_depth_for_screens)
			{
				m_panel.depth = m_depth_for_screens;
				NGUITools.SetActive(m_shadows, false);
			}
		}
		else if (m_panel.depth != m_depth_for_world)
		{
			m_panel.depth = m_depth_for_world;
			NGUITools.SetActive(m_shadows, true);
		}
		
		refresh_buttons();
	}
	
	// Coroutines
	
	private IEnumerator verify_panel_depth_coroutine()
	{
		// The loop has no exit of its own and keeps polling at the capped rate.
		while (true)
		{
			yield return new WaitForSeconds(POLL_RATES[m_poll_index]);
			
			verify_panel_depth();
			
			// The index stops at the last entry, so the 5 second wait repeats until an event or
			// OnEnable resets it.
			if (m_poll_index < POLL_RATES.Length - 1)
			{
				++m_poll_index;
			}
		}
	}
}
