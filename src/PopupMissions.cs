using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup to display player missions.
/// </summary>
public class PopupMissions : PopupBase
{
    /// <summary>
    /// Determines if it shows the missions when possible.
    /// </summary>
    public static bool Pending { get; set; }

    const int CLEAN_FRAME_COUNT = 5;

    bool m_pending_dismiss = false;
    bool m_repopulating = false;
    WidgetMission[] m_widgets = null;

    /// <summary>
    /// Returns first completed mission from bottom/right to top/left.
    /// </summary>
    WidgetMission get_complete_widget()
    {
        int lowest_index = int.MaxValue;
        WidgetMission complete_widget = null;

        for (int ii = 0; ii < m_widgets.Length; ++ii)
        {
            // Has to have mission and it has to be done.
            if (m_widgets[ii].MissionSlot != null &&
                m_widgets[ii].MissionSlot.Mission != null &&
                m_widgets[ii].MissionSlot.Mission.Objective.Progress == 1f &&
                m_widgets[ii].WidgetShifting.Index < lowest_index)
            {
                lowest_index = m_widgets[ii].WidgetShifting.Index;
                complete_widget = m_widgets[ii];
            }
        }

        return complete_widget;
    }

    /// <summary>
    /// Gets widget that is currently displaying the slot, or gets an empty widget for the new mission.
    /// </summary>
    WidgetMission get_widget(MissionSlot mission_slot)
    {
        // Check for currently used widget.
        for (int ii = 0; ii < m_widgets.Length; ++ii)
        {
            if (m_widgets[ii].MissionSlot != null && m_widgets[ii].MissionSlot == mission_slot)
            {
                return m_widgets[ii];
            }
        }

        // Look for empty widget.
        for (int ii = 0; ii < m_widgets.Length; ++ii)
        {
            if (m_widgets[ii].MissionSlot == null)
            {
                return m_widgets[ii];
            }
        }

        // This shouldn't happen.
        return null;
    }

    /// <summary>
    /// Determines if any widget is busy with a mission view.
    /// </summary>
    bool is_any_widget_busy()
    {
        return Array.Find(m_widgets, x => x.IsBusy) != null;
    }

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        m_pending_dismiss = false;
        Pending = false;
        MonoBehaviourSingleton<SoundManager>.Instance.lift_music(0f);
    }

    /// <summary>
    /// One of the missions has been completed and the user has collected the reward.
    /// </summary>
    void on_mission_rewards_consumed_listener(Mission mission)
    {
        if (this == null)
        {
            Mission.on_mission_rewards_consumed_event -= on_mission_rewards_consumed_listener;
            return;
        }
        if (gameObject.activeSelf)
        {
            m_pending_dismiss = (PopupLevelUp.Pending && mission.Objective.IsSkipping);
            StartCoroutine(repopulate_coroutine());
        }
    }

    /// <summary>
    /// One of the missions progress has changed.
    /// </summary>
    void on_objective_progress_change_listener(ObjectiveBase objective)
    {
        if (this == null)
        {
            ObjectiveBase.on_objective_progress_change_event -= on_objective_progress_change_listener;
            return;
        }
        if (gameObject.activeSelf)
        {
            StartCoroutine(repopulate_coroutine());
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        if (m_widgets == null)
        {
            m_widgets = SortingHelper.get_sorted_component_list<WidgetMission>(this);

            // Hides all widgets.
            NGUITools.SetActive(m_widgets, false);
        }

        m_pending_dismiss = false;
        m_repopulating = false;
        StartCoroutine(repopulate_coroutine(
            UIHelper.get_tween_duration(m_show_tweens)
        ));
        MonoBehaviourSingleton<SoundManager>.Instance.duck_music(0f);
    }

    void on_widget_mission_dismiss_listener(WidgetMission widget)
    {
        // After the collect reward animation is complete.
        if (m_pending_dismiss)
        {
            dismiss();
        }
        // Just repopulates itself to make sure it's up to date.
        else
        {
            widget.populate(widget.MissionSlot);
        }
    }

    IEnumerator polling_animation_coroutine()
    {
        List<Type> exclusions = new List<Type>() { typeof(FlyoffTextUp), typeof(FlyoffTextDown) };
        int clean_frames = 0;

        do
        {
            yield return new WaitForFixedUpdate();

            if (!is_any_widget_busy() &&
                !MonoBehaviourSingleton<FlyoffManager>.Instance.is_any_active(exclusions) &&
                !UIHelper.is_any_tween_playing(m_show_tweens)
            )
            {
                ++clean_frames;
            }
            else
            {
                clean_frames = 0;
            }
        }
        while (clean_frames < CLEAN_FRAME_COUNT);
    }

    void populate_widgets(List<MissionSlot> slots, float delay)
    {
        foreach (MissionSlot slot in slots)
        {
            WidgetMission widget = get_widget(slot);

            if (widget != null)
            {
                widget.populate(slot, delay);
            }
        }
    }

    IEnumerator repopulate_coroutine(float delay = 0f)
    {
        // Waits for another to finish first.
        while (m_repopulating)
        {
            yield return new WaitForFixedUpdate();
        }

        disable_input(this);
        m_repopulating = true;

        // Populates all the widgets.
        populate_widgets(MonoBehaviourSingleton<MissionManager>.Instance.Slots, delay);

        // Collects the reward if there's one to collect.
        WidgetMission widget = get_complete_widget();

        if (widget != null)
        {
            // Wait for everything to complete.
            yield return StartCoroutine(polling_animation_coroutine());

            // Animates the collection.
            widget.collect_reward();
        }

        // Waits the delay.
        yield return new WaitForSeconds(delay);

        // Check for any animations playing that are exclusions.
        yield return StartCoroutine(polling_animation_coroutine());

        m_repopulating = false;
        enable_input(this);
    }

    /// <summary>
    /// Sets up listeners.
    /// </summary>
    protected override void setup_listeners()
    {
        base.setup_listeners();

        Mission.on_mission_rewards_consumed_event += on_mission_rewards_consumed_listener;
        ObjectiveBase.on_objective_progress_change_event += on_objective_progress_change_listener;

        WidgetMission.on_widget_mission_dismiss_event += on_widget_mission_dismiss_listener;
    }

    /// <summary>
    /// Shows the missions popup if pending.
    /// </summary>
    /// <returns><c>true</c>, if it really does show missions, <c>false</c> otherwise.</returns>
    public static bool show_if_pending()
    {
        // Updates the pending status by checking for any completed missions because when the next missions get activated, the slot still shows the completed one.
        if (MonoBehaviourSingleton<MissionManager>.Instance.Slots.Find(x => x.Mission != null && x.Mission.Objective.Progress == 1f) != null)
        {
            Pending = true;
        }

        // Determines if it should show.
        bool is_showing_missions =
            Pending &&
            !MonoBehaviourSingleton<ScreenManager>.Instance.is_any_active() &&
            !MonoBehaviourSingleton<PopupManager>.Instance.is_any_active() &&
            !MonoBehaviourSingleton<TutorialManager>.Instance.is_any_active();

        if (is_showing_missions &&
            (
                UIManager.Toaster.IsMissionProgressAnimating ||
                UIManager.Toaster.ToastPrizeLine.IsCompleteChoreographyActive ||
                !Main.IsWorldSetup
            )
        )
        {
            is_showing_missions = false;
        }

        // Shows the missions.
        if (is_showing_missions)
        {
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupMissions>().show();
            Pending = false;
        }

        return is_showing_missions;
    }
}
