/*
 * Mission toast with two sliding parts, the toast body and a progress panel. Setting MissionSlot
 * or a new mission starting calls refresh, which hides the toast when there is no mission or, when
 * it was inactive, slides the body in and then shows progress. Objective progress changes pass a
 * level-based delta test before show_progress slides the panel to center, progress_fill_coroutine
 * fills the slider, and hide_progress slides it left after m_progress_duration. Prize loot defers
 * showing progress until that prize's flyoff ends. Most steps call StopAllCoroutines first.
 */
using UnityEngine;
using System;
using System.Collections;

public class ToastMission : ToastBase
{
	[SerializeField] private WidgetShifting m_widget_shifting_toast;
	[SerializeField] private WidgetShifting m_widget_shifting_progress;
	[SerializeField] private Transform m_anchor_widget_icon;
	[SerializeField] private GameObject m_display_progress;
	[SerializeField] private UITweener m_tween_badge;
	[SerializeField] private UITweener m_tween_progress;
	[SerializeField] private UISprite m_sprite_complete;
	[SerializeField] private UISlider m_sprite_progress;
	[SerializeField] private UILabel m_label_progress;
	[SerializeField] private float m_progress_duration;
	[SerializeField] private float m_fill_speed;
	[SerializeField] private IndexBasedFloat m_progress_delta;
	[SerializeField] private ParticleSystem[] m_particle_systems_progress;
	[SerializeField] private ParticleSystem[] m_particle_systems_slider;
	
	private bool m_progress_coroutine_active;
	private LootBase m_progress_loot;
	private bool m_progress_centered;
	private MissionSlot m_mission_slot;
	private float m_viewed_progress;
	private WidgetObjectiveIcon m_widget_objective_icon;
	
	protected override void Awake()
	{
		base.Awake();
		Mission.on_new_mission_started_event += on_new_mission_started_listener;
		ObjectiveBase.on_objective_progress_change_event += on_objective_progress_change_listener;
		PopupBase.on_popup_show_event += on_popup_show_listener;
		ScreenBase.on_screen_show_event += on_screen_show_listener;
		refresh();
	}
	
	public override void dismiss()
	{
		// Unlike the base, slides the body left instead of reversing tweens, then reuses
		// on_dismiss_tweens_finished to deactivate and raise the dismiss event.
		m_pause_requests = 0;
		StopAllCoroutines();
		float wait = m_widget_shifting_toast.shift_horizontal( WidgetShifting.Position.Center, WidgetShifting.Position.Left );
		GameHelper.wait_to_call( this, on_dismiss_tweens_finished, wait );
	}
	
	private void hide_progress( bool immediate )
	{
		// Clearing the flag makes the next show_progress slide the panel in from the left instead
		// of filling straight away.
		m_progress_centered = false;
		StopAllCoroutines();
		// With immediate set, Immediate is passed as the starting position instead of Center;
		// screen openings use this.
		float wait = m_widget_shifting_progress.shift_horizontal( immediate ?
			WidgetShifting.Position.Immediate :
			WidgetShifting.Position.Center, WidgetShifting.Position.Left );
		GameHelper.wait_to_call( this, on_progress_shift_left_complete, wait );
	}
	
	private void hide_progress()
	{
		// Behaves as hide_progress(false); it is the delayed callback after the fill.
		bool immediate = false;
		m_progress_centered = false;
		StopAllCoroutines();
		float wait = m_widget_shifting_progress.shift_horizontal( immediate ?
			WidgetShifting.Position.Immediate :
			WidgetShifting.Position.Center, WidgetShifting.Position.Left );
		GameHelper.wait_to_call( this, on_progress_shift_left_complete, wait );
	}
	
	public override void on_click()
	{
		MonoBehaviourSingleton<PopupManager>.Instance.get<PopupMissions>().show();
	}

	private void on_flyoff_prize_finished_listener( WidgetPrizeLine widget )
	{
		// Reacts only to the loot stored by on_objective_progress_change_listener, and
		// unsubscribes before showing progress so later prize flyoffs are ignored.
		if( widget.ActiveSlot.Prize == m_progress_loot )
		{
			WidgetPrizeLine.on_flyoff_prize_finished_event -= on_flyoff_prize_finished_listener;
			show_progress();
		}
	}
	
	private void on_new_mission_started_listener( Mission mission )
	{
		// Runs on the Toaster's coroutines, so it is not cut off by this toast's StopAllCoroutines
		// calls or by the toast being inactive.
		UIManager.Toaster.StartCoroutine( refresh_coroutine() );
	}
	
	private void on_objective_progress_change_listener( ObjectiveBase objective )
	{
		if( MissionSlot != null && MissionSlot.Mission != null && MissionSlot.Mission.Objective == objective )
		{
			// The pulse and particles play on every change of the current objective, even when the
			// panel stays hidden.
			m_tween_progress.ResetToBeginning();
			m_tween_progress.PlayForward();
			UIHelper.play_particles( m_particle_systems_progress );
			
			// Only ever show the progress meter when current progress is greater than old progress + progress delta or has reached 100%.
			if( objective.Progress - m_viewed_progress > m_progress_delta.get_value( MonoBehaviourSingleton<Player>.Instance.Level ) || objective.Progress == 1.0f || m_progress_centered )
			{
				// Stores the shown value as the baseline for the next test; e.g. baseline 0.3 and
				// a delta of 0.1 at the player's level: 0.35 only pulses, while 0.45 shows the
				// panel.
				m_viewed_progress = objective.Progress;
				
				if( objective is ObjectiveAcquisitionLootBase )
				{
					// Prize loot is left for on_flyoff_prize_finished_listener, so progress shows
					// after that prize's flyoff instead of during it.
					m_progress_loot = ((ObjectiveAcquisitionLootBase)objective).LootEventData.loot;
					if( m_progress_loot != null && m_progress_loot is LootPrize )
					{
						WidgetPrizeLine.on_flyoff_prize_finished_event += on_flyoff_prize_finished_listener;
						return;
					}
				}
				
				show_progress();
			}
		}
	}
	
	private void on_popup_show_listener( PopupBase popup )
	{
		if( popup is PopupMissions && MissionSlot != null && MissionSlot.Mission != null )
		{
			// Opening the missions popup stops the badge tween, and a completed mission's toast is
			// dismissed.
			m_tween_badge.enabled = false;
			
			if( MissionSlot.Mission.Objective.Progress == 1.0f )
				dismiss();
		}
	}
	
	private void on_progress_shift_center_complete()
	{
		// Being marked centered makes further progress changes pass the delta test and restart the
		// fill without another slide.
		m_progress_centered = true;
		StopAllCoroutines();
		StartCoroutine( progress_fill_coroutine() );
	}
	
	private void on_progress_shift_left_complete()
	{
		NGUITools.SetActive( m_display_progress, false );
	}
	
	private void on_screen_show_listener( ScreenBase screen )
	{
		hide_progress( true );
	}

	/// <summary>
	/// Raises the slider by Time.deltaTime * m_fill_speed each fixed step until it reaches the
	/// objective's progress; e.g. speed 0.5 and a 0.02 step add 0.01 a step.
	/// </summary>
	private IEnumerator progress_fill_coroutine()
	{
		m_progress_coroutine_active = true;
		UIHelper.play_particles( m_particle_systems_slider );
		// Do not try to fill a non-existent mission.
		while( MissionSlot.Mission != null && m_sprite_progress.value < MissionSlot.Mission.Objective.Progress )
		{
			m_sprite_progress.value += Time.deltaTime * m_fill_speed;
			set_text();
			yield return new WaitForFixedUpdate();
		}
		
		// In case the mission is reassigned while this coroutine is running.
		if( MissionSlot.Mission != null )
		{
			// The last step can overshoot, so the slider is set to the exact progress before the
			// label is refreshed.
			m_sprite_progress.value = MissionSlot.Mission.Objective.Progress;
			set_text();
		}
		
		UIHelper.stop_particles( m_particle_systems_slider, true );
		m_progress_coroutine_active = false;
		// In case show_progess was called before we were done collecting an acquisition reward.
		MonoBehaviourSingleton<PopupManager>.Instance.show_pending_popups();
		// Then schedules the slide-out after the panel has shown the filled value for
		// m_progress_duration seconds.
		StopAllCoroutines();
		GameHelper.wait_to_call( this, delegate(){ hide_progress(); }, m_progress_duration );
	}
	
	private void refresh()
	{
		// Without a mission the toast is hidden; otherwise the objective icon is created once and
		// repopulated for each mission.
		if( MissionSlot == null || MissionSlot.Mission == null )
			NGUITools.SetActive( gameObject, false );
		else
		{
			if( m_widget_objective_icon == null )
				m_widget_objective_icon = UIPrefabReferences.instantiate<WidgetObjectiveIcon>( m_anchor_widget_icon );
			
			m_widget_objective_icon.populate( MissionSlot.Mission.Objective );
			
			// An inactive toast starts from a known layout: panel parked left and body slid from
			// left to center, with show_progress after the slide. An active toast just snaps body
			// to center and panel to left.
			if( !gameObject.activeSelf )
			{
				// Baselines the delta test at the current progress, so only later gains count.
				m_viewed_progress = MissionSlot.Mission.Objective.Progress;
				float wait = m_widget_shifting_progress.shift_horizontal( WidgetShifting.Position.Left, WidgetShifting.Position.Left );
				StopAllCoroutines();
				wait = m_widget_shifting_toast.shift_horizontal( WidgetShifting.Position.Left, WidgetShifting.Position.Center );
				GameHelper.wait_to_call( this, show_progress, wait );
			}
			else
			{
				m_widget_shifting_toast.shift_horizontal( WidgetShifting.Position.Center, WidgetShifting.Position.Center );
				m_widget_shifting_progress.shift_horizontal( WidgetShifting.Position.Left, WidgetShifting.Position.Left );
			}
			
			if( MissionSlot.Mission.Objective.Progress == 1.0f )
			{
				m_tween_badge.PlayForward();
				NGUITools.SetActive( m_sprite_complete, true );
			}
			else
			{
				m_tween_badge.enabled = false;
				NGUITools.SetActive( m_sprite_complete, false );
			}
			
			// The slider snaps to current progress here; only progress_fill_coroutine animates it.
			m_sprite_progress.value = MissionSlot.Mission.Objective.Progress;
			set_text();
		}
	}
	
	/// <summary>
	/// Waits at least one fixed step and keeps waiting while the missions popup is open, so refresh
	/// runs after it closes.
	/// </summary>
	private IEnumerator refresh_coroutine()
	{
		do
		{
			yield return new WaitForFixedUpdate();
		}
		while( MonoBehaviourSingleton<PopupManager>.Instance.is_active<PopupMissions>() );
		refresh();
	}
	
	private void set_text()
	{
		// Only acquisition objectives show a count from the slider; e.g. 0.46 of 25 required gives
		// floor(11.5) = 11. Others pass 0, and an incomplete-description result falls back to the
		// objective description.
		ObjectiveAcquisitionBase objective = MissionSlot.Mission.Objective as ObjectiveAcquisitionBase;
		
		string text = StringDefinitions.build_progress( MissionSlot.Mission.Objective,
		                                               objective != null ? Mathf.FloorToInt( m_sprite_progress.value * objective.RequiredAcquisition ) : 0 );
		if( text == StringDefinitions.DESCRIPTION_INCOMPLETE )
			text = StringDefinitions.build_description( MissionSlot.Mission.Objective );
		
		m_label_progress.text = text;
	}
	
	private void show_progress()
	{
		// Does nothing while the missions popup is open; otherwise the fill starts at once when
		// already centered, or after the slide to center.
		if( !MonoBehaviourSingleton<PopupManager>.Instance.is_active<PopupMissions>() )
		{
			if( MissionSlot.Mission.Objective.Progress == 1.0f )
			{
				m_tween_badge.PlayForward();
				NGUITools.SetActive( m_sprite_complete, true );
			}
			NGUITools.SetActive( m_display_progress, true );
			// Clearing the loot ends any wait for a prize flyoff.
			m_progress_loot = null;
			StopAllCoroutines();
			float wait = ( m_progress_centered ) ?
				0.0f :
				m_widget_shifting_progress.shift_horizontal( WidgetShifting.Position.Left, WidgetShifting.Position.Center );
			GameHelper.wait_to_call( this, on_progress_shift_center_complete, wait );
		}
	}
	
	/// <summary>
	/// True only from the start of progress_fill_coroutine until its fill and final snap are done.
	/// </summary>
	public bool IsProgressAnimating
	{
		get{ return m_progress_coroutine_active; }
	}
	
	/// <summary>
	/// Setting the slot refreshes the whole toast at once.
	/// </summary>
	public MissionSlot MissionSlot
	{
		get{ return m_mission_slot; }
		set
		{
			m_mission_slot = value;
			refresh();
		}
	}
}
