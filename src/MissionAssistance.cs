// Spawns the loot of an ObjectiveLoot when the player has grabbed too often without progress.
public class MissionAssistance
{
	private MissionAssistanceData m_data;
	private ObjectiveLoot m_objective;
	/// <summary>
	/// Reset to zero whenever the watched objective's progress changes or an assist spawns.
	/// </summary>
	private int m_grabs_without_progress;
	/// <summary>
	/// Counts assist spawns; once it reaches SpawnMax, the listeners are removed.
	/// </summary>
	private int m_spawn_count;

	public MissionAssistance(MissionAssistanceData data)
	{
		m_data = data ?? new MissionAssistanceData();
	}

	/// <summary>
	/// Restores the settings and the running counters from the keys that save writes, each
	/// defaulting to 0. With GrabThreshold at 0, on_setup then subscribes nothing.
	/// </summary>
	public MissionAssistance(string save_key)
	{
		m_data = new MissionAssistanceData();
		m_data.GrabThreshold = SaveSystem.get_int(save_key + "GrabThreshold", 0);
		m_data.SpawnMax = SaveSystem.get_int(save_key + "SpawnMax", 0);
		m_grabs_without_progress = SaveSystem.get_int(save_key + "GrabsWithoutProgress", 0);
		m_spawn_count = SaveSystem.get_int(save_key + "SpawnCount", 0);
	}

	public void on_setup(ObjectiveBase objective)
	{
		m_objective = objective as ObjectiveLoot;
		// Subscribes only for a loot objective that still has spawns left and is not finished;
		// otherwise no listener is added.
		if (m_objective == null || m_data.GrabThreshold <= 0 || m_spawn_count >= m_data.SpawnMax || objective.Progress >= 1f)
			return;

		Statistics.on_grab_attempts_changed_event += on_grab_attempts_changed_listener;
		ObjectiveBase.on_objective_progress_change_event += on_objective_progress_change_listener;
	}

	private void on_objective_progress_change_listener(ObjectiveBase objective)
	{
		if (objective != m_objective)
			return;

		// Any progress change resets the counter, so only consecutive grabs without progress
		// count.
		m_grabs_without_progress = 0;
		if (objective.Progress >= 1f)
			stop();
	}

	private void on_grab_attempts_changed_listener(int delta)
	{
		// Accumulates the reported delta. For example, with a threshold of 5, the grab that brings
		// the count to 5 attempts a spawn, but only if the world is set up.
		m_grabs_without_progress += delta;
		if (m_grabs_without_progress < m_data.GrabThreshold || !Main.IsWorldSetup)
			return;

		LootBase loot = GameHelperPC2.get_loot(m_objective.LootID);
		// Spawns only while the player is in the loot's own machine. Otherwise the count keeps
		// growing, and the next grab retries.
		if (loot == null || loot.MachineType != MachineManager.CurrentMachineType)
			return;

		// Reset before spawning, so the next assist needs another full threshold of grabs.
		m_grabs_without_progress = 0;
		m_spawn_count++;
		MonoBehaviourSingleton<WorldObjectFactory>.Instance.spawn(loot, SpawnSource.MissionAssistance, true);

		if (m_spawn_count >= m_data.SpawnMax)
			stop();
	}

	private void stop()
	{
		Statistics.on_grab_attempts_changed_event -= on_grab_attempts_changed_listener;
		ObjectiveBase.on_objective_progress_change_event -= on_objective_progress_change_listener;
	}

	public void save(string save_key)
	{
		// Writes the same keys that the save_key constructor reads.
		SaveSystem.set_int(save_key + "GrabThreshold", m_data.GrabThreshold);
		SaveSystem.set_int(save_key + "SpawnMax", m_data.SpawnMax);
		SaveSystem.set_int(save_key + "GrabsWithoutProgress", m_grabs_without_progress);
		SaveSystem.set_int(save_key + "SpawnCount", m_spawn_count);
	}
}
