/*
 * Decides when to request full-screen interstitial ads and tracks what the ad system reports back.
 * on_setup always hooks the ad system's display, failure, dismissal and quit-cancel events. Only
 * when the AB availability flag is on does it also hook game events and start the game-start and
 * idle coroutines. Those game triggers all go through request_interstitial, which filters by
 * placement table, purchase state and cooldown, then shows the default placement. Display pauses
 * the world, and dismissal resumes it and stamps the last-interstitial date, which load and save
 * persist. The idle counter is shared by the idle coroutine, input events and successful requests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AdManager : MonoBehaviourSingleton<AdManager>
{

	#region CONSTANTS
	#endregion
	#region MEMBERS
	private const string LAST_INTERSTITIAL_DATE_SAVE_KEY 	= "AdManager::LastInterstitialDate";
	private const float IDLE_INTERSTITIAL_UPDATE_INTERVAL 	= 1.0f;
	private const string EXIT_PLACEMENT_ID                  = "game_quit";
	private const string DEFAULT_PLACEMENT_ID               = "default";

	[SerializeField] private float m_idle_interstitial_threshold_seconds;
	[SerializeField] private float m_game_start_interstitial_delay_seconds;

	/// <summary>
	/// Readable status for the last request, exposed through LastPlacementName and LastStatus.
	/// Successive listeners overwrite it: Requested, Displayed, then Dismissed or Failed.
	/// </summary>
	private string m_last_placement_result 					= "None";
	private string m_last_placement_name 					= "None";
	private DateTime m_last_interstitial_date 				= new DateTime();
	/// <summary>
	/// Cleared when an IAP is bought while the shop is open, so closing the shop after buying does
	/// not request the ScreenShop placement. Reset to true each time the shop is shown.
	/// </summary>
	private bool m_show_interstitial_on_screen_shop_dismiss = true;
    private Action m_on_quit_cancelled                      = null;

    /// <summary>
    /// Per-placement gate read by request_interstitial. A placement missing from the table is
    /// allowed. A listed placement is allowed only when its function returns true, so as written
    /// only Debug passes here.
    /// </summary>
    private Dictionary<InterstitialPlacement, Func<bool>> m_interstitial_active_table = new Dictionary<InterstitialPlacement, Func<bool>>
    {
        { InterstitialPlacement.Debug,                  () => true },
        { InterstitialPlacement.GameStart,              () => false },
        { InterstitialPlacement.Idle,                   () => false },
        { InterstitialPlacement.MachineChanged,         () => false },
        { InterstitialPlacement.PrizeLineComplete,      () => false },
        { InterstitialPlacement.MachineComplete,        () => false },
        { InterstitialPlacement.ScreenMachineEnter,     () => false },
        { InterstitialPlacement.ScreenPrizeLines,       () => false },
        { InterstitialPlacement.ScreenClaws,            () => false },
        { InterstitialPlacement.ScreenMachineExit,      () => false },
        { InterstitialPlacement.ScreenShop,             () => false },
        { InterstitialPlacement.NotEnoughCoins,         () => false },
        { InterstitialPlacement.OnQuit,                 () => false }
    };

	/// <summary>
	/// Seconds counted up in whole ticks by the idle coroutine. Input events and any request that
	/// passes every check reset it to zero.
	/// </summary>
	private float m_idle_counter = 0.0f;
	#endregion
	
	#region PROPERTIES

	public float IdleInterstitialTimeRemainingSeconds { get { return Mathf.Max(m_idle_interstitial_threshold_seconds - m_idle_counter, 0.0f); } }
	public float InterstitialCooldownSeconds { get { return 0.0f; } }
	public bool IsInterstitialPossible
	{
		get
		{
			if(MonoBehaviourSingleton<ProductManager>.Instance.HasPurchasedProductIAP)
				return false;

			return true;
		}		
	}
	public string LastPlacementName { get { return m_last_placement_name; } }
	public string LastStatus { get { return m_last_placement_result; } }
	public float SecondsSinceLastInterstitial
	{
		get
		{
			// Duration() takes the absolute value, so the result is the distance from now in
			// either direction. A date in the future still gives a positive number.
			TimeSpan time_since_last_interstitial = m_last_interstitial_date - DateTime.UtcNow;
			return (float)time_since_last_interstitial.Duration().TotalSeconds;
		}
	}

	#endregion
	
	#region GETTERS

	#endregion
	#region SETTERS

	#endregion
	#region STATIC METHODS
	#endregion

	#region DEBUG
	public void debug_force_show_interstitial()
	{
		AdSystem.show_interstitial(DEFAULT_PLACEMENT_ID);
	}
	public void debug_skip_cooldown()
	{
		// With a cooldown of 0 this sets the last date to the current time, and
		// request_interstitial's cooldown check already passes for any elapsed time.
		m_last_interstitial_date = DateTime.UtcNow.Subtract(new TimeSpan(0, 0, (int)InterstitialCooldownSeconds));
	}
	#endregion

	#region PUBLIC METHODS

	/// <summary>
	/// Assigns the singleton directly so Instance is set before on_setup or any listener runs.
	/// </summary>
	private void Awake()
	{
		AdManager.Instance = this;
	}

	/// <summary>
	/// Ticks every IDLE_INTERSTITIAL_UPDATE_INTERVAL seconds for the life of the component. With a
	/// threshold of 60, the 60th tick requests Idle. If that request is filtered, the counter is
	/// not reset, so it retries on every tick after that.
	/// </summary>
	private IEnumerator idle_interstitial_coroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(IDLE_INTERSTITIAL_UPDATE_INTERVAL);
			m_idle_counter += IDLE_INTERSTITIAL_UPDATE_INTERVAL;
			if (m_idle_counter >= m_idle_interstitial_threshold_seconds)
				request_interstitial(InterstitialPlacement.Idle);
		}
	}

	public void load()
	{
		// Falls back to a default DateTime when nothing is saved, which makes
		// SecondsSinceLastInterstitial very large and clears the cooldown.
		m_last_interstitial_date = SaveSystem.get_date(LAST_INTERSTITIAL_DATE_SAVE_KEY, new DateTime());
	}

	public void on_setup()
	{
		AdSystem.OnInterstitialDisplayedEvent 			+= on_interstitial_displayed_listener;
		AdSystem.OnInterstitialFailedEvent 				+= on_interstitial_failed_event_listener;
		AdSystem.OnInterstitialDismissedEvent			+= on_interstitial_dismissed_listener;
        AdSystem.OnInterstitialQuitCancelledEvent       += on_interstitial_quit_cancelled_listener;

        AdSystem.set_quit_interstitial_placement(ABVariables.INTERSTITIAL_QUIT_PLACEMENT_ID.Value);

        // The ad-system listeners above are attached either way, but game triggers, caching and
        // both coroutines exist only when interstitials are available.
        if (ABVariables.INTERSTITIAL_AVAILABILITY.Value)
        {
            if (ABVariables.INTERSTITIAL_CACHING_ENABLED.Value)
            {
                AdSystem.cache_interstitial(DEFAULT_PLACEMENT_ID);
                AdSystem.cache_interstitial(EXIT_PLACEMENT_ID);
            }

            PrizeLine.on_prize_line_complete_event              += on_prize_line_complete_listener;
            MachineManager.on_machine_changed_event             += on_machine_changed_listener;
            PrizeLineManager.on_all_current_prize_lines_complete_event += on_all_current_prize_lines_complete_listener;
            ScreenBase.on_screen_show_event                     += on_screen_show_listener;
            ScreenBase.on_screen_dismiss_event                  += on_screen_dismiss_listener;
            PopupPlayerResourceInfo.on_popup_player_resource_info_confirmation_declined_event += on_popup_player_resource_info_confirmation_declined_listener;
            InputHandler.on_input_event                         += on_input_listener;

            StartCoroutine(request_game_start_interstitial());
            StartCoroutine(idle_interstitial_coroutine());
        }
		
	}

	private IEnumerator request_game_start_interstitial()
	{
		yield return new WaitForSeconds(m_game_start_interstitial_delay_seconds);
		request_interstitial(InterstitialPlacement.GameStart);
	}

	public void request_interstitial(InterstitialPlacement placement)
	{
		Func<bool> active_func;
		// The table function is called only when the placement is present, thanks to short-circuit
		// evaluation.
		if(!m_interstitial_active_table.TryGetValue(placement, out active_func) || active_func())
		{
			if (IsInterstitialPossible && SecondsSinceLastInterstitial >= InterstitialCooldownSeconds)
			{
				// The idle timer restarts only when a request gets past every check, not when a
				// placement is filtered out.
				m_idle_counter = 0.0f;

				m_last_placement_name = placement.ToString();
				m_last_placement_result = "Requested";

				// The placement enum only labels the request. The ad system is always asked for
				// the default placement id.
				AdSystem.show_interstitial(DEFAULT_PLACEMENT_ID);
			}
		}
	}

	public void save()
	{
		SaveSystem.set_date(LAST_INTERSTITIAL_DATE_SAVE_KEY, m_last_interstitial_date);
	}
	#endregion
	
	#region HANDLERS
	private void on_all_current_prize_lines_complete_listener()
	{
		request_interstitial(InterstitialPlacement.MachineComplete);
	}
	private void on_input_listener(InputEventData data)
	{
		m_idle_counter = 0.0f;
	}

	private void on_interstitial_dismissed_listener()
	{
		Main.unpause_world(this);

		// The cooldown is measured from dismissal, so a failed or never-dismissed ad does not
		// stamp a new date.
		m_last_interstitial_date = DateTime.UtcNow;
		m_last_placement_result = "Dismissed";
	}

	private void on_interstitial_displayed_listener()
	{
		// Passes this as the pause owner; the dismissal listener unpauses with the same owner.
		Main.pause_world(this);

		m_last_placement_result = "Displayed";
	}

	private void on_interstitial_failed_event_listener()
	{
		m_last_placement_result = "Failed";
	}

    private void on_interstitial_quit_cancelled_listener()
    {
        Main.IsQuitting = false;

        // The callback runs at most once and is cleared afterward, so a later cancel does nothing
        // unless it is assigned again.
        if(m_on_quit_cancelled != null)
        {
            m_on_quit_cancelled.Invoke();
            m_on_quit_cancelled = null;
        }
    }

    private void on_machine_changed_listener(MachineType previous, MachineType current)
    {
    	request_interstitial(InterstitialPlacement.MachineChanged);
    }

	private void on_popup_player_resource_info_confirmation_declined_listener(PlayerResourceType resource_type, bool not_enough)
	{
		// Only a decline caused by lacking the limited currency counts as NotEnoughCoins.
		if(not_enough && resource_type == PlayerResourceType.CurrencyLimited)
			request_interstitial(InterstitialPlacement.NotEnoughCoins);
	}

	private void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		// Don't treat prize wheel combines the same as regular prize line dismantles
		if (acquisition_type != AcquisitionType.PrizeWheel)
        {
            // Requests only while at least one current prize line is below MAX_LEVEL. With every
            // line maxed, the machine-complete path handles it instead.
            List<PrizeLine> prize_lines = MonoBehaviourSingleton<PrizeLineManager>.Instance.CurrentPrizeLines.FindAll(x => x.Level != PrizeLine.MAX_LEVEL);
            if(prize_lines.Count != 0)
			    request_interstitial(InterstitialPlacement.PrizeLineComplete);
        }
	}
    private void on_product_purchased_listener(ProductBase product)
    {
        if (product is ProductIAP)
        {
            // Unsubscribes after the first IAP purchase, so purchases of other product types keep
            // the listener attached.
            ProductBase.on_purchased_event -= on_product_purchased_listener;
            m_show_interstitial_on_screen_shop_dismiss = false;
        }
    }
    	

	private void on_screen_dismiss_listener(ScreenBase screen)
	{
		// ScreenMachines is tested first, so the shop flag is consulted only for shop screens.
		if (screen is ScreenMachines)
			request_interstitial(InterstitialPlacement.ScreenMachineExit);
		else if (m_show_interstitial_on_screen_shop_dismiss && screen is ScreenShop)
			request_interstitial(InterstitialPlacement.ScreenShop);
	}

	private void on_screen_show_listener(ScreenBase screen)
	{
		if (screen is ScreenMachines)
			request_interstitial(InterstitialPlacement.ScreenMachineEnter);
		else if (screen is ScreenPrizeLines)
			request_interstitial(InterstitialPlacement.ScreenPrizeLines);
		else if (screen is ScreenClaws)
			request_interstitial(InterstitialPlacement.ScreenClaws);
        else if (screen is ScreenShop)
        {
            // Showing the shop arms the purchase listener and re-enables the dismiss request. No
            // interstitial is requested on shop show itself.
            ProductBase.on_purchased_event += on_product_purchased_listener;
            m_show_interstitial_on_screen_shop_dismiss = true;
        }
            
	}
	#endregion
}
