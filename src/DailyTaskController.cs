/*
 * The daily tasks: each counts one kind of deed (missions completed, headshots, kills, grenade
 * kills) up to its target, and once reached its reward can be collected. checkTime starts a fresh
 * set on each new calendar day. The state is kept in PlayerPrefs under SaveKey.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyTaskController
{
	public const string SaveKey = "DailyTaskKey";

	public enum Type { COMPLETEMISSION, HEADSHOT, KILL_ZOMBIE, KILL_ZOMBIE_WITH_GENERAD }

	[Serializable]
	public class Task
	{
		public Type type;
		public int target;
		public int count;
		public Resource reward;
		public bool isCollected;

		public bool isCompleted
		{
			get { return count >= target; }
		}
	}

	// The day number (local ticks / one day) the tasks belong to.
	public long day;
	public Task[] tasks = new Task[0];

	public static DailyTaskController load()
	{
		DailyTaskController controller = null;
		if (PlayerPrefs.HasKey(SaveKey))
		{
			controller = XmlConfiguration.Read<DailyTaskController>(PlayerPrefs.GetString(SaveKey));
		}
		if (controller == null)
		{
			controller = new DailyTaskController();
		}
		controller.checkTime();
		return controller;
	}

	public void save()
	{
		PlayerPrefs.SetString(SaveKey, XmlConfiguration.Write(this));
	}

	public void addTaskRecord(Type type)
	{
		foreach (Task task in tasks)
		{
			if (task.type == type && !task.isCompleted)
			{
				task.count++;
			}
		}
		save();
	}

	/// <summary>
	/// On a new calendar day, replaces the tasks with a fresh set.
	/// </summary>
	public void checkTime()
	{
		long today = DateTime.Now.ToLocalTime().Ticks / TimeSpan.TicksPerDay;
		if (today > day || tasks.Length == 0)
		{
			day = today;
			tasks = new Task[]
			{
				new Task { type = Type.COMPLETEMISSION, target = 3, reward = new Resource(0, 300) },
				new Task { type = Type.HEADSHOT, target = 30, reward = new Resource(0, 200) },
				new Task { type = Type.KILL_ZOMBIE, target = 50, reward = new Resource(0, 200) },
				new Task { type = Type.KILL_ZOMBIE_WITH_GENERAD, target = 10, reward = new Resource(2, 0) },
			};
			save();
		}
	}

	/// <summary>
	/// Grants a completed task's reward once.
	/// </summary>
	public bool collect(Task task)
	{
		if (!task.isCompleted || task.isCollected)
		{
			return false;
		}
		task.isCollected = true;
		GameZomSetting.GetInstance().addResource(task.reward);
		save();
		return true;
	}

	public bool hasCompletedMissionButNotGetReward()
	{
		foreach (Task task in tasks)
		{
			if (task.isCompleted && !task.isCollected)
			{
				return true;
			}
		}
		return false;
	}

	public bool isAllCollect()
	{
		foreach (Task task in tasks)
		{
			if (!task.isCollected)
			{
				return false;
			}
		}
		return true;
	}
}
