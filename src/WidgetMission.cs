/*
 * Drives one mission card: populate binds it to a MissionSlot, slides it in through
 * WidgetShifting, and then shows either the locked or offline message or the full mission view
 * with an icon, a reward, a skip cost and an animated progress bar. When the objective is
 * finished, collect_reward waits, plays the completion widget, waits for any slide to end, shows
 * the reward fly-offs and consumes the rewards, then slides the card out to the right. When that
 * slide ends, the card hides itself and raises on_widget_mission_dismiss_event. IsBusy and
 * compare_widgets let callers avoid interrupting a card that is animating and sort the cards.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

public class WidgetMission : MonoBehaviour
{
	/// <summary>
	/// Raised with this widget once the exit slide has finished and the card's GameObject has been
	/// deactivated.
	/// </summary>
	public static event System.Action<WidgetMission>		on_widget_mission_dismiss_event;

	[SerializeField] private WidgetShifting					m_widget_shifting;
	[SerializeField] private WidgetComplete					m_widget_complete;
	[SerializeField] private Transform						m_anchor_widget_icon;
	[SerializeField] private Transform						m_anchor_widget_reward;
	[SerializeField] private GameObject						m_display_anywhere;
	[SerializeField] private GameObject						m_display_complete;
	[SerializeField] private GameObject						m_display_icon;
	[SerializeField] private GameObject						m_display_in_progress;
	[SerializeField] private GameObject						m_display_new;
	[SerializeField] private GameObject						m_display_reward;
	[SerializeField] private GameObject						m_display_skip;
	[SerializeField] private GameObject						m_display_specific;
	[SerializeField] private GameObject						m_display_unavailable;
	[SerializeField] private UIButton 						m_button;
	[SerializeField] private UILabel[]						m_label_descriptions;
	[SerializeField] private UILabel						m_label_reward_value;
	[SerializeField] private UILabel						m_label_machine;
	[SerializeField] private UILabel						m_label_unavailable;
	[SerializeField] private UILabel						m_label_skip_cost;
	[SerializeField] private UILabel						m_progress_label;
	[SerializeField] private UISlider						m_progress_sprite;
	[SerializeField] private ParticleSystem[]				m_progress_particles;
	[SerializeField] private float							m_fill_speed;
	[SerializeField] private float							m_offset_progress_default;
	[SerializeField] private float							m_offset_progress_skippable;
	[SerializeField] private float							m_offset_reward_default;
	[SerializeField] private float							m_offset_reward_skippable;
	/// <summary>
	/// Created on the first display_mission under m_anchor_widget_reward and reused on later calls.
	/// </summary>
	private WidgetRewardIcon								m_widget_reward;
	/// <summary>
	/// Created on the first display_mission under m_anchor_widget_icon and reused on later calls.
	/// </summary>
	private WidgetObjectiveIcon								m_widget_objective_icon;
	
	/*=========================================================================================
		PROPERTIES
	=========================================================================================*/
	public MissionSlot										MissionSlot									{ get; private set; }
	/// <summary>
	/// True while the completion widget is active or a horizontal slide is running, which covers
	/// the whole collect and dismiss sequence.
	/// </summary>
	public bool												IsBusy										{ get { return m_widget_complete.gameObject.activeInHierarchy || m_widget_shifting.IsShifting; } }
	public WidgetShifting									WidgetShifting								{ get { return m_widget_shifting; } }

	/*=========================================================================================
		PUBLIC
	=========================================================================================*/
	public void												collect_reward								(float delay = 0f)
	{
		// Collection starts only when the objective's Progress is at least 1; an empty slot, a
		// slot without a mission or a partly done objective is ignored.
		if(MissionSlot != null && MissionSlot.Mission != null && MissionSlot.Mission.Objective.Progress >= 1f)
			StartCoroutine(collect_coroutine(delay));
	}
	/// <summary>
	/// Sorts widgets with no slot last, then slots without a mission after slots with one, ordered
	/// by UnlockLevel ascending. Missions are ordered by WidgetShifting.Index. Example: missions at
	/// index 2 and 0 plus an empty slot unlocking at level 10 sort as index 0, index 2, then the
	/// level 10 slot.
	/// </summary>
	public static int										compare_widgets								(WidgetMission x, WidgetMission y)
	{
		if(x.MissionSlot == null && y.MissionSlot == null)
			return 0;
		else if(x.MissionSlot == null)
			return 1;
		else if(y.MissionSlot == null)
			return -1;

		if(x.MissionSlot.Mission == null && y.MissionSlot.Mission == null)
			return x.MissionSlot.UnlockLevel.CompareTo(y.MissionSlot.UnlockLevel);
		else if(x.MissionSlot.Mission == null && y.MissionSlot.Mission != null)
			return 1;
		else if(y.MissionSlot.Mission == null)
			return -1;
		
		return x.WidgetShifting.Index.CompareTo(y.WidgetShifting.Index);
	}
	public void												on_background_click							()
	{
		// The button is enabled only for unseen slots, so one tap disables it and drops the "new"
		// badge.
		m_button.isEnabled = false;
		NGUITools.SetActive(m_display_new, false);
	}
	public void												on_skip_click								()
	{
		// Reads MissionSlot.Mission directly, so a mission must be bound when this runs.
		MissionSlot.Mission.Objective.skip(false);
	}
	public void												populate									(MissionSlot mission_slot, float shift_delay = 0f)
	{
		// Clears every state display first, so the branches below only switch on what applies.
		hide_displays();

		MissionSlot = mission_slot;

		// On an inactive card, the bar and label snap to the current progress, so the fill
		// coroutine finds nothing left to animate.
		if(!gameObject.activeSelf && MissionSlot.Mission != null)
		{
			m_progress_label.text = StringDefinitions.build_progress(MissionSlot.Mission.Objective, 0);
			m_progress_sprite.value = MissionSlot.Mission.Objective.Progress;
		}

		if(!MissionSlot.Viewed && MissionSlot.Mission != null) //Only jump to 3D position if we've never seen this slot before and it has a mission.
			m_widget_shifting.shift_horizontal(WidgetShifting.Position.Left, WidgetShifting.Position.Center, shift_delay);
		else if(!m_widget_shifting.IsShifting)
			m_widget_shifting.shift_horizontal(WidgetShifting.Position.Center, WidgetShifting.Position.Center, 0f);

		if(MissionSlot.Mission == null)
			display_unavailable();
		else
			display_mission();

		// Set only after the display methods run, because display_mission reads Viewed to choose
		// the "new" badge and the button state.
		MissionSlot.Viewed = true;
	}

	/*=========================================================================================
		PRIVATE
	=========================================================================================*/
	private void											display_mission								()
	{
		if(m_widget_reward == null)
			m_widget_reward = UIPrefabReferences.instantiate<WidgetRewardIcon>(m_anchor_widget_reward);

		if(m_widget_objective_icon == null)
			m_widget_objective_icon = UIPrefabReferences.instantiate<WidgetObjectiveIcon>(m_anchor_widget_icon);

		var objective = MissionSlot.Mission.Objective;
		// The bar shows only once some progress exists. Complete and in-progress split at exactly
		// 1, and the skip display needs a positive skip cost.
		NGUITools.SetActive(m_progress_sprite, objective.Progress > 0f);
		NGUITools.SetActive(m_display_complete, objective.Progress == 1f);
		NGUITools.SetActive(m_display_in_progress, objective.Progress < 1f);
		NGUITools.SetActive(m_display_new, !MissionSlot.Viewed && objective.Progress < 1f);
		NGUITools.SetActive(m_display_skip, MissionSlot.Mission.Objective.SkipCost.ChangeAmount > 0);
		NGUITools.SetActive(m_display_icon, true);
		NGUITools.SetActive(m_display_reward, true);
		// Reads activeInHierarchy, so it must come after the skip display is toggled. A skippable
		// card uses the alternate x offsets for progress and reward.
		m_display_in_progress.transform.localPosition = new Vector3(m_display_skip.activeInHierarchy ? m_offset_progress_skippable : m_offset_progress_default, 0f, 0f);
		m_display_reward.transform.localPosition = new Vector3(m_display_skip.activeInHierarchy ? m_offset_reward_skippable : m_offset_reward_default, 0f, 0f);
		m_widget_complete.reset();
		m_widget_objective_icon.populate(objective);
		m_button.isEnabled = !MissionSlot.Viewed;
		UIHelper.set_text(m_label_descriptions, StringDefinitions.build_description(objective));
		m_label_skip_cost.text = MissionSlot.Mission.Objective.SkipCost.ChangeAmount.ToString();

		m_widget_reward.popuplate(new WidgetRewardIcon.Options()
		{
			reward = MissionSlot.Mission.Reward,
			label = m_label_reward_value,
			verbose = false
		});

		// A machine name is shown only when the objective names a machine and more than one
		// machine is unlocked; otherwise the "anywhere" display is used.
		if(objective is IObjectiveSpecificMachine && MonoBehaviourSingleton<MachineManager>.Instance.NumMachinesUnlocked > 1)
		{
			NGUITools.SetActive(m_display_specific, true);
			var machine_type = (objective as IObjectiveSpecificMachine).MachineType;
			string special = "";

			// The format string is picked by language, and {0} receives the machine's DisplayName.
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				special = "{0} Machine";
			}
			else
			{
				special = "{0}关卡";
			}
			m_label_machine.text = string.Format(special, MonoBehaviourSingleton<MachineManager>.Instance.get_machine(machine_type).DisplayName);
		}
		else
			NGUITools.SetActive(m_display_anywhere, true);

		// Stops every coroutine on this card, including a pending collection, before the fill
		// restarts.
		StopAllCoroutines();
		StartCoroutine(progress_fill_coroutine());
	}
	private void											display_unavailable							()
	{
		NGUITools.SetActive(m_display_unavailable, true);

		// The level lock message takes priority over the offline one. If neither applies, the
		// label keeps whatever text it already had.
		if (MissionSlot.UnlockLevel > MonoBehaviourSingleton<Player>.Instance.Level)
		{
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				m_label_unavailable.text = string.Format("More Missions\nunlock at level {0}!", MissionSlot.UnlockLevel);
			}
			else
			{
				m_label_unavailable.text = string.Format("解锁更多任务需要达到{0}级！", MissionSlot.UnlockLevel);
			}
		}
		else if (!NetworkStateManager.isConnected)
		{
			if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
			{
				m_label_unavailable.text = "Connect to the Internet for more Missions!";
			}
			else
			{
				m_label_unavailable.text = "联网获得更多任务！";
			}
		}
	}
	private void											hide_displays								()
	{
		NGUITools.SetActive(m_display_unavailable, false);
		NGUITools.SetActive(m_display_complete, false);
		NGUITools.SetActive(m_display_in_progress, false);
		NGUITools.SetActive(m_display_new, false);
		NGUITools.SetActive(m_display_specific, false);
		NGUITools.SetActive(m_display_anywhere, false);
		NGUITools.SetActive(m_display_reward, false);
		NGUITools.SetActive(m_display_icon, false);
		NGUITools.SetActive(m_widget_complete, false);
	}
	/// <summary>
	/// Order matters: completion animation, then wait for the slide, then fly-offs and reward
	/// consumption, then dismiss once the fly-off time has passed.
	/// </summary>
	private IEnumerator										collect_coroutine							(float delay = 0f)
	{
		yield return new WaitForSeconds(delay);
        m_widget_complete.play(false);

		// Waits at least one fixed step, then keeps polling until the slide stops.
		do { yield return new WaitForFixedUpdate(); }
		while(m_widget_shifting.IsShifting);

		// delay is reused to hold the fly-off duration returned by show_flyoffs.
		delay = m_widget_reward.show_flyoffs();
		MissionSlot.Mission.consume_rewards();

		yield return new WaitForSeconds(delay);

		dismiss();
	}
	private void											dismiss										()
	{
		// shift_horizontal returns the slide duration, and on_shift_horizontal_finished is
		// scheduled for after it.
		var wait_time = m_widget_shifting.shift_horizontal(WidgetShifting.Position.Center, WidgetShifting.Position.Right, 0f);
		GameHelper.wait_to_call(this, on_shift_horizontal_finished, wait_time, false);
	}
	private IEnumerator										progress_fill_coroutine						()
	{
		yield return new WaitForFixedUpdate();
		// Particles play only when the bar is behind the real progress.
		if(MissionSlot.Mission != null && m_progress_sprite.value < MissionSlot.Mission.Objective.Progress)
			UIHelper.play_particles(m_progress_particles);

		if(MissionSlot.Mission != null)
		{
			// Each fixed step adds deltaTime times m_fill_speed. Example: speed 0.5 at a 0.02 s
			// step adds 0.01, so filling from 0.2 to 0.5 takes 30 steps. The do-while always adds
			// at least one step, and the value is snapped back afterwards.
			do
			{
				yield return new WaitForFixedUpdate();

				// The mission can be cleared mid-fill; the loop then exits without the final snap.
				if(MissionSlot.Mission == null)
					yield break;

				m_progress_sprite.value += Time.deltaTime * m_fill_speed;
				var acquisition_objective = MissionSlot.Mission.Objective as ObjectiveAcquisitionBase;
				// For acquisition objectives, the label counts up from the bar. Example: bar 0.4
				// with RequiredAcquisition 50 shows 20.
				m_progress_label.text = StringDefinitions.build_progress(MissionSlot.Mission.Objective, acquisition_objective != null ? Mathf.FloorToInt(m_progress_sprite.value * acquisition_objective.RequiredAcquisition) : 0);
			}
			while(m_progress_sprite.value < MissionSlot.Mission.Objective.Progress);
		}

		if(MissionSlot.Mission != null)
		{
			// Snaps to the exact progress, correcting any overshoot from the last step.
			m_progress_sprite.value = MissionSlot.Mission.Objective.Progress;
			m_progress_label.text = StringDefinitions.build_progress(MissionSlot.Mission.Objective, 0);
			UIHelper.stop_particles(m_progress_particles, true);
		}
	}
	private void 											on_shift_horizontal_finished				()
	{
		hide_displays();
		NGUITools.SetActive(gameObject, false);

		if(on_widget_mission_dismiss_event != null)
			on_widget_mission_dismiss_event(this);
	}
}
