/*
 * Shows what the prize wheel awarded. register records the loot, triggers its acquisition, and
 * uses short-lived event listeners to capture the claw it granted and whether it completed a prize
 * line. Showing the popup then plays the slam tween and either shows a claw display with dismiss
 * and spin buttons, or shows a prize icon whose rarity coroutine ends by enabling okay. Pressing
 * okay flips the card and, halfway through, swaps to the prize line widget; after the prize flies
 * off, it either plays the line's completion choreography or enables dismiss and spin directly.
 * SpinAgain reports whether the player asked to spin again, and dismissal resets state for the
 * next register.
 */
using System.Collections;
using UnityEngine;

public class PopupPrizeWheel : PopupBase
{
	[SerializeField]
	LootPrizeRarity m_rarity_for_particles;

	[SerializeField]
	UIButton m_button_dismiss;

	[SerializeField]
	UIButton m_button_okay;

	[SerializeField]
	UIButton m_button_spin;

	[SerializeField]
	UILabel m_message;

	[SerializeField]
	WidgetIcon2D m_icon_prize;

	[SerializeField]
	WidgetPrizeLine m_widget_prize_line;

	[SerializeField]
	UITweener m_tween_slam;

	[SerializeField]
	UITweener m_tween_flip;

	/// <summary>
	/// Reset to false by register and set to true only by on_spin_click, so the caller can read it
	/// after dismissal to decide whether to spin again.
	/// </summary>
	public bool SpinAgain { get; private set; }
	WidgetClawDisplay m_widget_claw_display;
	UITweener[] m_tweens_prize;
	UITweener[] m_tweens_claw;
	/// <summary>
	/// Written by on_prize_line_complete_listener during register, then read by show_prize_line and
	/// on_flyoff_prize_finished_listener to pick the completion path.
	/// </summary>
	bool m_prize_line_completed;
	LootBase m_loot;
	/// <summary>
	/// Set by on_claw_added_listener during register; display_claw reads its DisplayName, so a claw
	/// capsule must have raised the claw-added event before show.
	/// </summary>
	ClawSaveData m_acquired_claw;
	Choreography[] m_rarity_choreography;

	protected override void Awake()
	{
		base.Awake();
		m_rarity_choreography = SortingHelper.get_sorted_component_list<Choreography>(m_tween_slam.gameObject, true);

		foreach (Choreography choreography in m_rarity_choreography)
			choreography.reset_to_begining();

		foreach (ParticleSystem ps in m_particle_systems)
			ps.gameObject.SetActive(false);

		m_widget_claw_display = GetComponentInChildren<WidgetClawDisplay>();
		m_tweens_claw = m_widget_claw_display.GetComponents<UITweener>();
		m_tweens_prize = m_icon_prize.GetComponents<UITweener>();
	}

	public override bool navigate_backwards()
	{
		// Back navigation is blocked while the dismiss button is unavailable, which covers the
		// whole time the prize animations are running.
		if (!m_button_dismiss.IsAvailable)
			return false;
		return base.navigate_backwards();
	}

	public void on_okay_click()
	{
		m_button_okay.IsAvailable = false;
		// The listener removes itself once its own widget reports the flyoff finished, so each
		// okay press adds one subscription that is later cleared.
		WidgetPrizeLine.on_flyoff_prize_finished_event += on_flyoff_prize_finished_listener;
		m_tween_flip.ResetToBeginning();
		m_tween_flip.PlayForward();
		// The swap to the prize line happens halfway through the flip, e.g. a 0.6 s flip calls
		// show_prize_line after 0.3 s.
		GameHelper.wait_to_call(this, show_prize_line, m_tween_flip.duration * 0.5f);
	}

	public void on_spin_click()
	{
		SpinAgain = true;
		dismiss();
	}

	public void register(LootBase loot)
	{
		// The popup stays hidden while the loot is acquired; showing it later runs on_show_start,
		// which depends on the state gathered here.
		NGUITools.SetActive(gameObject, false);
		SpinAgain = false;
		m_loot = loot;
		m_prize_line_completed = false;
		// Both listeners are attached only for the duration of on_acquisition, so only events
		// raised during that call can set the claw or the completed flag.
		ClawInventory.on_claw_added_event += on_claw_added_listener;
		PrizeLine.on_prize_line_complete_event += on_prize_line_complete_listener;
		m_loot.on_acquisition(AcquisitionType.PrizeWheel);
		ClawInventory.on_claw_added_event -= on_claw_added_listener;
		PrizeLine.on_prize_line_complete_event -= on_prize_line_complete_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		foreach (ParticleSystem ps in m_particle_systems)
			ps.gameObject.SetActive(false);

		foreach (Choreography choreography in m_rarity_choreography)
			choreography.reset_to_begining();

		// Clearing the per-prize state here lets the same popup instance be registered again with
		// new loot.
		m_acquired_claw = null;
		m_prize_line_completed = false;
		m_widget_prize_line.reset();
		m_widget_claw_display.InputEnabled = false;
	}

	protected override void on_show_start()
	{
		base.on_show_start();
		MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.PrizeLineComplete);
		NGUITools.SetActive(m_tween_slam, true);
		m_tween_slam.ResetToBeginning();
		m_tween_slam.PlayForward();

		// Loot that is neither a claw capsule nor a prize gets only the slam tween and no content
		// or buttons.
		if (m_loot is LootCapsuleClaw)
			display_claw();
		else if (m_loot is LootPrize)
			display_prize(m_loot as LootPrize);
	}

	IEnumerator choreography_rarity_coroutine(LootPrize prize)
	{
		UIHelper.play_tweens(m_tweens_prize);

		// Particles play only when the rarity is at or above the configured threshold.
		if (prize.Rarity >= m_rarity_for_particles)
			play_particles();

		Choreography final_choreography = null;

		// Plays the first Rarity choreographies in sorted order, e.g. a rarity value of 3 plays
		// entries 0, 1 and 2.
		for (int i = 0; i < (int)prize.Rarity; i++)
		{
			m_rarity_choreography[i].play();

			if (i == (int)prize.Rarity)
				final_choreography = m_rarity_choreography[i];
		}

		while (final_choreography != null)
			yield return new WaitForFixedUpdate();

		MonoBehaviourSingleton<SoundManager>.Instance.play_prize_sound(m_loot.UniqueID);
		m_button_okay.IsAvailable = true;
	}

	void display_claw()
	{
		NGUITools.SetActive(m_button_dismiss, true);
		NGUITools.SetActive(m_button_okay, false);
		NGUITools.SetActive(m_button_spin, true);
		NGUITools.SetActive(m_icon_prize, false);
		NGUITools.SetActive(m_widget_claw_display, true);
		NGUITools.SetActive(m_widget_prize_line, false);
		m_button_dismiss.IsAvailable = true;
		m_button_spin.IsAvailable = true;
		m_widget_claw_display.InputEnabled = true;
		m_widget_claw_display.set_claw_visual(m_acquired_claw);
		m_message.text = m_acquired_claw.DisplayName;
		UIHelper.play_tweens(m_tweens_claw);
		play_particles();
	}

	void display_prize(LootPrize prize)
	{
		NGUITools.SetActive(m_button_dismiss, false);
		NGUITools.SetActive(m_button_okay, true);
		NGUITools.SetActive(m_button_spin, false);
		NGUITools.SetActive(m_icon_prize, true);
		NGUITools.SetActive(m_widget_claw_display, false);
		NGUITools.SetActive(m_widget_prize_line, false);
		m_button_dismiss.IsAvailable = false;
		// All three buttons start unavailable; the rarity coroutine later enables okay.
		m_button_okay.IsAvailable = false;
		m_button_spin.IsAvailable = false;
		m_message.text = prize.DisplayName;
		m_icon_prize.change_sprite(prize);
		StartCoroutine(choreography_rarity_coroutine(prize));
	}

	void on_claw_added_listener(ClawSaveData data, AcquisitionType type)
	{
		// Claws added by other acquisition types are ignored, so an unrelated claw cannot replace
		// the wheel's claw.
		if (type == AcquisitionType.PrizeWheel)
			m_acquired_claw = data;
	}

	void on_flyoff_prize_finished_listener(WidgetPrizeLine widget)
	{
		if (widget == m_widget_prize_line)
		{
			WidgetPrizeLine.on_flyoff_prize_finished_event -= on_flyoff_prize_finished_listener;

			// When a line was completed, the buttons stay disabled until the completion
			// choreography reports that it has finished.
			if (m_prize_line_completed)
			{
				WidgetPrizeLine.on_prize_line_choreography_finished_event += on_prize_line_choreography_finished_listener;
				m_widget_prize_line.play_complete_choreography();
			}
			else
			{
				m_button_dismiss.IsAvailable = true;
				m_button_spin.IsAvailable = true;
			}
		}
	}

	void on_prize_line_choreography_finished_listener(WidgetPrizeLine widget)
	{
		if (widget == m_widget_prize_line)
		{
			m_button_dismiss.IsAvailable = true;
			m_button_spin.IsAvailable = true;
			WidgetPrizeLine.on_prize_line_choreography_finished_event -= on_prize_line_choreography_finished_listener;
		}
	}

	void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		LootPrize prize = m_loot as LootPrize;
		// This is an assignment rather than an accumulation, so the last prize-line event during
		// register decides the flag. Claw loot is never a LootPrize, so it always yields false,
		// and both the line type and the machine type must match.
		m_prize_line_completed = (prize != null && prize.PrizeLineType == prize_line.PrizeLineType && prize.MachineType == prize_line.MachineType);
	}

	void play_particles()
	{
		foreach (ParticleSystem ps in m_particle_systems)
		{
			ps.gameObject.SetActive(true);
			ps.Play();
		}
	}

	void show_prize_line()
	{
		NGUITools.SetActive(m_button_dismiss, true);
		NGUITools.SetActive(m_button_okay, false);
		NGUITools.SetActive(m_button_spin, true);
		NGUITools.SetActive(m_tween_slam, false);
		NGUITools.SetActive(m_widget_prize_line, true);
		var event_data = new LootEventData();
		event_data.loot = m_loot;
		event_data.acquisition_type = AcquisitionType.PrizeWheel;
		// Passes the completed flag so the widget can present the line as finished.
		m_widget_prize_line.populate<FlyoffPopupPrizeWheelPrize>(event_data, m_prize_line_completed);
	}
}
