using UnityEngine;
using System.Collections;

// Runs a story mission scene (the "StoryController" object): it hands the mission chosen in the lobby
// (LevelController.nextMission) to the scene's story, names the player as the zombies' enemy, answers the zombies'
// questions (is the story over, gold rate, headshots) and ends the mission: on a win it completes the mission, on a
// loss (the player died) it counts the death; either way it keeps the kills, saves and goes back to the lobby after
// overDelay seconds.
public class StoryController : MonoBehaviour, IStoryController
{
	public GameObject storyObject;
	public SnipUIManager snipUIManager;
	public PlayerPropsManager playerPropsManager;
	public bool isProtectMode = false;
	public float missionGoldRate = 1;
	public float overDelay = 3.5f;

	private StaticMissionContent.Mission m_mission;
	private SFSM_Sniper_Zombie m_story;
	private bool m_is_over = false;

	public GameObject currentStoryGameObject
	{
		get { return m_story == null ? null : m_story.gameObject; }
	}

	public bool isOver
	{
		get { return m_is_over; }
	}

	void Awake()
	{
		m_mission = LevelController.nextMission;
		if (storyObject != null)
			m_story = storyObject.GetComponent<SFSM_Sniper_Zombie>();
		if (m_story == null)
			m_story = FindObjectOfType<SFSM_Sniper_Zombie>();
		if (m_story != null)
		{
			m_story.mission = m_mission;
			m_story.storyController = this;
		}
		if (snipUIManager == null)
			snipUIManager = FindObjectOfType<SnipUIManager>();
		if (playerPropsManager == null)
			playerPropsManager = FindObjectOfType<PlayerPropsManager>();
		if (playerPropsManager != null && string.IsNullOrEmpty(playerPropsManager.enemyTag))
			playerPropsManager.enemyTag = "Player";
	}

	public void addHeadShot(int gold)
	{
		if (snipUIManager != null)
			snipUIManager.ShowHeadShot(gold);
		if (m_story != null)
			m_story.addHeadShot(gold);
	}

	public float goldRate()
	{
		return missionGoldRate;
	}

	public void OnPlayerDie()
	{
		if (m_story != null)
			m_story.OnMissionFailed();
		else
			on_story_over(new MissionReward());
	}

	public void on_story_over(MissionReward reward)
	{
		if (m_is_over)
			return;
		m_is_over = true;
		GameZomSetting setting = GameZomSetting.GetInstance();
		setting.playerConfiguration.killZombieCount += reward.kills;
		setting.playerConfiguration.shootHeadCount += reward.headshots;
		setting.playerConfiguration.experience += reward.exp;
		if (reward.isSuccess && m_mission != null)
			setting.completeMission(m_mission);
		if (!reward.isSuccess)
		{
			setting.playerConfiguration.deaths++;
			setting.failTimes++;
		}
		setting.save();
		LevelController.GetInstance().transmitObject = reward;
		StartCoroutine(back_to_lobby());
		if (snipUIManager == null)
			return;
		if (reward.isSuccess)
			snipUIManager.ShowSuccessSignObject();
		else
			snipUIManager.ShowFailedSignObject();
	}

	private IEnumerator back_to_lobby()
	{
		yield return new WaitForSeconds(overDelay);
		Time.timeScale = 1;
		if (playerPropsManager != null)
			playerPropsManager.OnGameExit();
		LevelController.GetInstance().loadLevelWithClearAndLoadingScen("GamePanel");
	}
}
