/*
 * Toast for loot prizes that advance a prize line. Acquiring a prize outside mission rewards and
 * the prize wheel pauses the HUD XP widget, activates the toast and, after a zero delay, populates
 * the widget and plays the show tweens. The widget's prize flyoff leads to XP flyoffs, after which
 * the toast either plays the completion choreography or starts its countdown. A line completed
 * while no screen was open is tracked in m_complete_prize_line, which makes show disable other
 * input, fade the background and pause the world until the choreography ends or the toast is
 * dismissed.
 */
using UnityEngine;
using System;

public class ToastPrizeLine : ToastBase
{
	[SerializeField] private WidgetPrizeLine m_widget_prize_line;
	
	private PrizeLine m_complete_prize_line;
	private PrizeLine m_prize_line;
	public static event Action on_flyoff_bin_prize_finished_event;
	public static event Action on_flyoff_xp_finished_event;
	public static event Action on_prize_line_choreography_finished_event;
	public static event Action<PrizeLine> on_prize_line_toaster_activated_event;
	
	private void add_widget_listeners()
	{
		// Removing first keeps repeated shows from subscribing the same handlers twice.
		remove_widget_listeners();
		WidgetPrizeLine.on_flyoff_prize_finished_event += on_flyoff_prize_finished_listener;
		WidgetPrizeLine.on_prize_line_choreography_finished_event += on_prize_line_choreography_finished_listener;
	}
	
	protected override void Awake()
	{
		base.Awake();
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;
		PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
	}
	
	public override void dismiss()
	{
		base.dismiss();
		// Input is restored here only if the completion choreography had not yet finished for this
		// line.
		if( m_complete_prize_line != null && m_complete_prize_line == m_prize_line )
		{
			m_complete_prize_line = null;
			UIManager.HUDBottom.enable_input( this );
			UIManager.HUDTop.enable_input( this );
			UIManager.Toaster.enable_input( this );
		}
		// Dropping the widget listeners stops late widget events from starting flyoffs or a
		// countdown after dismissal.
		remove_widget_listeners();
		m_widget_prize_line.reset();
		// Background fade and world unpause are undone on every dismiss, for plain prizes too.
		UIManager.Toaster.faded_background_off();
		Main.unpause_world( this );
	}
	
	public override void on_click()
	{
		MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenPrizeLines>().show( m_prize_line );
		
		if( on_prize_line_toaster_activated_event != null )
			on_prize_line_toaster_activated_event( m_prize_line );
	}

	private void on_flyoff_prize_finished_listener( WidgetPrizeLine widget )
	{
		// The widget events are static and shared, so only this toast's widget is acted on.
		if( widget == m_widget_prize_line )
		{
			show_xp_flyoffs();
			if( on_flyoff_bin_prize_finished_event != null )
				on_flyoff_bin_prize_finished_event();
		}
	}
	
	private void on_loot_acquired_listener( LootEventData loot_event_data )
	{
		LootPrize prize = loot_event_data.loot as LootPrize;
		if( prize != null &&
		    loot_event_data.acquisition_type != AcquisitionType.MissionReward &&
		    loot_event_data.acquisition_type != AcquisitionType.PrizeWheel )
		{
			UIManager.HUDTop.get_widget( PlayerResourceType.XP ).pause( -1.0f );
			
			PrizeLine prize_line = MonoBehaviourSingleton<PrizeLineManager>.Instance.get_current_prize_line( prize.PrizeLineType );
			NGUITools.SetActive( gameObject, true );
			GameHelper.wait_to_call( this, () => show( loot_event_data, prize_line ), 0.0f ); // Settle the podium first.
		}
	}
	
	private void on_prize_line_choreography_finished_listener( WidgetPrizeLine widget )
	{
		if( widget == m_widget_prize_line )
		{
			// Clearing the tracked line keeps a later dismiss from enabling input a second time.
			m_complete_prize_line = null;
			UIManager.HUDBottom.enable_input( this );
			UIManager.HUDTop.enable_input( this );
			UIManager.Toaster.enable_input( this ); // Enable this ToastPrizeLine's InputTriggers but leave the rest disabled.
			
			if( on_prize_line_choreography_finished_event != null )
				on_prize_line_choreography_finished_event();
			
			StartCoroutine( waiting_coroutine() );
		}
	}
	
	private void on_prize_line_complete_listener( PrizeLine prize_line, AcquisitionType acquisition_type )
	{
		// A completion gets the full choreography only when no screen is open at that moment;
		// otherwise it shows as a plain prize.
		if( !MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() )
		{
			m_complete_prize_line = prize_line;
		}
	}

	private void on_xp_flyoffs_complete()
	{
		// Skipped if the toast was deactivated while the XP flyoffs played.
		if( gameObject.activeSelf )
		{
			if( on_flyoff_xp_finished_event != null )
				on_flyoff_xp_finished_event();
			
			// For a completed line the countdown starts only when the choreography finishes;
			// pending popups are shown only when nothing has paused the toast.
			if( m_prize_line == m_complete_prize_line )
				m_widget_prize_line.play_complete_choreography();
			else
			{
				StartCoroutine( waiting_coroutine() );
				if( m_pause_requests == 0 )
					MonoBehaviourSingleton<PopupManager>.Instance.show_pending_popups();
			}
		}
	}
	
	private void remove_widget_listeners()
	{
		WidgetPrizeLine.on_flyoff_prize_finished_event -= on_flyoff_prize_finished_listener;
		WidgetPrizeLine.on_prize_line_choreography_finished_event -= on_prize_line_choreography_finished_listener;
	}

	public void show( LootEventData loot_event_data, PrizeLine prize_line )
	{
		if( prize_line != null )
		{
			StopAllCoroutines();
			// A pending level-up leaves no wait, so the toast dismisses as soon as its countdown
			// starts.
			m_remaining_wait = ( PopupLevelUp.Pending ) ? 0.0f : m_wait_duration;
			m_prize_line = prize_line;
			add_widget_listeners();
			
			// Matches only when on_prize_line_complete_listener stored this same line before show
			// ran.
			if( m_complete_prize_line == m_prize_line )
			{
				UIManager.HUDBottom.disable_input( this );
				UIManager.HUDTop.disable_input( this );
				UIManager.Toaster.disable_input( this ); // Disable the rest of the UI while the full prize line completion has priority!
				UIManager.Toaster.faded_background_on();
				Main.pause_world( this );
				
				m_widget_prize_line.populate<FlyoffBinPrizeComplete>( loot_event_data, true );
			}
			else
				m_widget_prize_line.populate<FlyoffBinPrize>( loot_event_data, false );
			
			play_tweens();
		}
	}
	
	private void show_xp_flyoffs()
	{
		// The XP bin's pre-boost amount sets the flyoffs, and their reported duration schedules
		// on_xp_flyoffs_complete.
		RewardResourceBin xp = m_widget_prize_line.ActiveSlot.Prize.BinRewards.Find( x => x.ResourceType == PlayerResourceType.XP );
		float wait = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffPrizeLineXP>( xp.PreBoostAmount, 0.0f, m_widget_prize_line.ActiveSlot.Icon.Center );
		GameHelper.wait_to_call( this, on_xp_flyoffs_complete, wait );
	}
	
	/// <summary>
	/// True from a completion being recorded until the choreography finishes or dismiss clears it.
	/// </summary>
	public bool IsCompleteChoreographyActive
	{
		get{ return m_complete_prize_line != null; }
	}
}
