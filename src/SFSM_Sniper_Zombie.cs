/*
 * Start launches enter_state(0) as a coroutine, and m_state_index records which state is current.
 * Each started SZEvent gets OnEventDone as its callback. When every event of the current state
 * reports done, leave_state runs and starts enter_state at the next index; an index past the end
 * ends the mission as a win. finish is the single exit: it runs once, stops pending coroutines,
 * and hands a MissionReward built from the kill, headshot, cash and exp counters to the
 * StoryController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// A story mission's state machine. Each state shows its opening lines, waits deltaTime, starts its events (zombie
// generators, waits) and, once every event reports done, shows its closing lines and hands on to the next state.
// The mission is won when the last state is done (or, for BY_KILL_NUM, when killNum zombies are down) and lost
// when the player dies. Zombies report kills and cash here by message.
public class SFSM_Sniper_Zombie : MonoBehaviour
{
	public enum StoryType
	{
		KillAll,
		BY_KILL_NUM,
	}

	public enum StoryEnemyType
	{
		Player,
		COMMON,
	}

	[System.Serializable]
	public class State : SFSMState
	{
		public List<GameObject> eventList = new List<GameObject>();
	}

	public StoryType storyType = StoryType.KillAll;
	public StoryEnemyType enemyType = StoryEnemyType.COMMON;
	public List<State> states = new List<State>();
	public int killNum;
	public StaticMissionContent.Mission mission;
	public StoryController storyController;
	public SnipUIManager snipUIManager;

	public int kills;
	public int headShots;
	public int cash;
	public int headshotCash;
	public int exp;
	public float startTime;
	public bool isOver = false;
	public bool isWin = false;

	/// <summary>
	/// This stays -1 until the first state starts, and OnEventDone ignores calls while the index is
	/// out of range.
	/// </summary>
	private int m_state_index = -1;

	void Start()
	{
		startTime = Time.time;
		if (snipUIManager == null)
			snipUIManager = FindObjectOfType<SnipUIManager>();
		if (snipUIManager != null)
			snipUIManager.setStoryType(storyType, enemyType);
		StartCoroutine(enter_state(0));
	}

	void Update()
	{
		if (isOver || snipUIManager == null)
			return;
		snipUIManager.OnUpdateTime(Time.time - startTime);
	}

	private IEnumerator enter_state(int index)
	{
		m_state_index = index;
		// An index equal to the state count means every state is done; an empty state list wins at
		// once.
		if (index >= states.Count)
		{
			finish(true);
			yield break;
		}
		State state = states[index];
		show_words(state.missionFrontWords);
		yield return new WaitForSeconds((float)state.deltaTime);
		// The mission may have ended during the wait, and then this state starts no events.
		if (isOver)
			yield break;
		bool any = false;
		foreach (GameObject go in state.eventList)
		{
			// Null entries and objects without an SZEvent are skipped and never block the state.
			SZEvent ev = go == null ? null : go.GetComponent<SZEvent>();
			if (ev == null)
				continue;
			any = true;
			ev.mission = mission;
			ev.OnEventDone = OnEventDone;
			ev.activeSZEvent();
		}
		// A state without usable events would never receive OnEventDone, so it moves on by itself.
		if (!any)
			StartCoroutine(leave_state());
	}

	private IEnumerator leave_state()
	{
		show_words(states[m_state_index].missionAfterWords);
		// Waits one frame between the closing lines and entering the next state.
		yield return null;
		if (!isOver)
			StartCoroutine(enter_state(m_state_index + 1));
	}

	private void show_words(List<string> words)
	{
		if (words != null && words.Count > 0 && snipUIManager != null)
			snipUIManager.showMissionWords(words.ToArray());
	}

	public void OnEventDone(SZEvent ev)
	{
		if (isOver || m_state_index < 0 || m_state_index >= states.Count)
			return;
		foreach (GameObject go in states[m_state_index].eventList)
		{
			SZEvent other = go == null ? null : go.GetComponent<SZEvent>();
			// Any unfinished event keeps the state open; only the last one to finish moves it on.
			if (other != null && !other.isDone)
				return;
		}
		StartCoroutine(leave_state());
	}

	public void addKills(int exp)
	{
		if (isOver)
			return;
		kills++;
		this.exp += exp;
		GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.KILL_ZOMBIE);
		if (snipUIManager != null)
			snipUIManager.OnUpdateKillNum(Mathf.Max(killNum - kills, 0), killNum);
		if (storyType == StoryType.BY_KILL_NUM && kills >= killNum)
			finish(true);
	}

	public void addCash(int cash)
	{
		if (cash <= 0)
			return;
		this.cash += cash;
		GameZomSetting.GetInstance().addCash(cash);
	}

	public void addHeadShot(int gold)
	{
		// Negative gold is paid as zero, but the headshot still counts.
		if (gold < 0)
			gold = 0;
		headShots++;
		headshotCash += gold;
		GameZomSetting.GetInstance().addCash(gold);
		GameZomSetting.GetInstance().dailyTaskController.addTaskRecord(DailyTaskController.Type.HEADSHOT);
	}

	public void OnMissionFailed()
	{
		finish(false);
	}

	private void finish(bool win)
	{
		if (isOver)
			return;
		isOver = true;
		isWin = win;
		// Stops any pending state wait or transition, so no further events start after the end.
		StopAllCoroutines();
		MissionReward reward = new MissionReward();
		reward.isSuccess = win;
		reward.kills = kills;
		reward.headshots = headShots;
		reward.headshotCash = headshotCash;
		reward.resource.cash = cash;
		reward.exp = exp;
		// Elapsed seconds are truncated, so 95.8 seconds is recorded as 95.
		reward.time = (int)(Time.time - startTime);
		if (storyController != null)
			storyController.on_story_over(reward);
	}
}
