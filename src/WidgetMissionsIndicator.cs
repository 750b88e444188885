/*
 * Drives the missions button badge and its click. refresh scans every mission slot and shows a
 * "complete" sprite if any objective is finished, otherwise a "new" sprite for unseen missions,
 * otherwise none. Mission, objective and popup events re-run refresh or play a progress pulse. A
 * click opens the missions popup, or a level-lock message while the system is locked.
 */
using UnityEngine;

public class WidgetMissionsIndicator : MonoBehaviour
{
    
    [SerializeField] private ParticleSystem[]				m_particle_systems_progress;
	[SerializeField] private UISprite						m_sprite_complete;
	[SerializeField] private UISprite						m_sprite_new;
	[SerializeField] private UITweener						m_tween_badge;
	[SerializeField] private UITweener						m_tween_progress;

    /*=========================================================================================
		MONOBEHAVIOUR
	=========================================================================================*/
	void 													Awake							()
	{
		// Static events are subscribed once in Awake, and refresh sets the initial badge state.
		Mission.on_new_mission_started_event 				+= on_new_mission_started_listener;
		Mission.on_mission_complete_event					+= on_mission_complete_listener;
		ObjectiveBase.on_objective_progress_change_event	+= on_objective_progress_change_listener;
		PopupBase.on_popup_show_event 						+= on_popup_show_listener;
		PopupBase.on_popup_dismiss_event 					+= on_popup_dismiss_listener;

		refresh();
	}

	/*=========================================================================================
		MISSION
	=========================================================================================*/
	private void											refresh							()
	{
		// A finished mission wins at once and ends the scan. An unseen mission only sets "new",
		// which a later finished slot still overrides. Example: slots [unseen, finished] give
		// "complete".
		UISprite sprite = null;

		foreach(var slot in MonoBehaviourSingleton<MissionManager>.Instance.Slots)
			if(slot.Mission != null)
			{
				if(slot.Mission.Objective.Progress == 1f)
				{
					sprite = m_sprite_complete;
					break;
				}
				else if(!slot.Viewed)
					sprite = m_sprite_new;
			}

		// With no badge, the pulse tween is disabled and both sprites are hidden.
		if(sprite == null)
		{
			m_tween_badge.enabled = false;
			NGUITools.SetActive(m_sprite_complete, false);
			NGUITools.SetActive(m_sprite_new, false);
		}
		else
		{
			m_tween_badge.PlayForward();
			NGUITools.SetActive(m_sprite_complete, sprite == m_sprite_complete);
			NGUITools.SetActive(m_sprite_new, sprite == m_sprite_new);
		}
	}
	
	/*=========================================================================================
		LOGIC
	=========================================================================================*/
	public void												on_click						()
	{
        // While locked, a message shows the unlock level in the current language instead of the
        // popup.
        if (MonoBehaviourSingleton<MissionManager>.Instance.SystemLocked)
        {
            if (LocalizationText.Instance.CurLanguage == LocalizationText.GameLanguage.Language_EN)
            {
                MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("Missions", string.Format("Missions unlock\nat level {0}!", MonoBehaviourSingleton<MissionManager>.Instance.SystemUnlockLevel));
            }
            else
            {
                MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show("任 务", string.Format("解锁等级：{0}级!", MonoBehaviourSingleton<MissionManager>.Instance.SystemUnlockLevel));
            }
        }
        else
        {
            MonoBehaviourSingleton<PopupManager>.Instance.get<PopupMissions>().show();
        }
	}

	/*=========================================================================================
		DELEGATES
	=========================================================================================*/
	private void											on_mission_complete_listener			(Mission mission, bool force_skipped)
	{
		refresh();
	}
	private void											on_new_mission_started_listener			(Mission mission)
	{
		refresh();
	}
	private void											on_objective_progress_change_listener	(ObjectiveBase objective)
	{
        // Restarts the progress tween from its start on every progress change, even if it is still
        // playing.
        m_tween_progress.ResetToBeginning();
		m_tween_progress.PlayForward();
		UIHelper.play_particles(m_particle_systems_progress);
	}
	private void											on_popup_dismiss_listener				(PopupBase popup)
	{
		refresh();
	}
	private void											on_popup_show_listener					(PopupBase popup)
	{
		// Any popup stops the badge pulse and hides only the "new" sprite; the next popup
		// dismissal re-runs refresh.
		m_tween_badge.enabled = false;
		NGUITools.SetActive(m_sprite_new, false);
	}
}
