/*
 * The daily tasks popup: lists each task's progress and collects a completed task's reward by its
 * row's collect button.
 */
using UnityEngine;

public class DailyTaskViewController : MonoBehaviour
{
	// Set by the opener.
	[System.NonSerialized] public GameEntry gameEntry;
	public UILabel[] taskLabels;
	public UIButton[] collectButtons;

	public void updateData()
	{
		DailyTaskController.Task[] tasks = GameZomSetting.GetInstance().dailyTaskController.tasks;
		if (taskLabels == null)
		{
			return;
		}
		for (int i = 0; i < taskLabels.Length && i < tasks.Length; i++)
		{
			if (taskLabels[i] != null)
			{
				taskLabels[i].text = tasks[i].type + " " + Mathf.Min(tasks[i].count, tasks[i].target) + "/" + tasks[i].target;
			}
		}
	}

	public void OnCollect(int index)
	{
		DailyTaskController controller = GameZomSetting.GetInstance().dailyTaskController;
		if (index >= 0 && index < controller.tasks.Length && controller.collect(controller.tasks[index]))
		{
			updateData();
			gameEntry.updateData();
		}
	}

	// A row's collect button: collects that row's task.
	public void OnCollectTapped()
	{
		OnCollect(System.Array.IndexOf(collectButtons, UIButton.current));
	}

	public void OnClose()
	{
		Destroy(gameObject);
	}
}
