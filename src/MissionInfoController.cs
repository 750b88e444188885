/*
 * The mission info popup opened from a map button: shows the mission's kind, and starts the
 * mission or closes.
 */
using System;
using UnityEngine;

public class MissionInfoController : MonoBehaviour
{
	// Set by the opener.
	[System.NonSerialized] public StaticMissionContent.Mission mission;
	[System.NonSerialized] public GameEntry curGameEntry;
	public UILabel missionTypeLabel;

	public void UpdateUI()
	{
		if (missionTypeLabel != null && mission != null)
		{
			missionTypeLabel.text = GameZomSetting.GetInstance().wordManager.GetWord(mission.type);
		}
	}

	public void OnStart()
	{
		int index = Array.IndexOf(GameZomSetting.GetInstance().staticMissionContent.missions, mission);
		if (index >= 0)
		{
			curGameEntry.OnStartStory(index);
		}
	}

	public void OnClose()
	{
		Destroy(gameObject);
	}
}
