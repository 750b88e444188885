/*
 * Base for mission generators. on_setup collects generators from ObjectiveGeneratorBaseComponent
 * and RewardGeneratorBaseComponent components on the same GameObject, keeps those with a non-null
 * Generator, and subscribes to mission completion. on_setup must run before on_load and save,
 * which iterate RewardGenerators. They give each reward generator a key built from this
 * generator's id and the reward generator's UniqueID. NumMissionsCompleted exists only in the save
 * system and is read or written through its key on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Holds the objective and reward generators attached beside it and counts the missions it made that were completed.
public abstract class MissionGenerator : MonoBehaviour
{
	[SerializeField] private string m_unique_generator_id;

	public List<ObjectiveGeneratorBase> ObjectiveGenerators { get; private set; }
	public List<RewardGeneratorBase> RewardGenerators { get; private set; }

	public string UniqueGeneratorID
	{
		get { return string.IsNullOrEmpty(m_unique_generator_id) ? name : m_unique_generator_id; }
	}

	private string NumMissionsCompletedSaveKey
	{
		get { return "MissionGenerator[" + UniqueGeneratorID + "]::NumMissionsCompleted"; }
	}

	public int NumMissionsCompleted
	{
		get { return SaveSystem.get_int(NumMissionsCompletedSaveKey, 0); }
		private set { SaveSystem.set_int(NumMissionsCompletedSaveKey, value); }
	}

	public abstract bool IsGeneratorActive { get; }

	private string get_reward_generator_save_key(RewardGeneratorBase reward_generator)
	{
		return "MissionGenerator[" + UniqueGeneratorID + "]::RewardGenerator[" + reward_generator.UniqueID + "]::";
	}

	public virtual void on_load()
	{
		RewardGenerators.ForEach(x => x.load(get_reward_generator_save_key(x)));
	}

	public virtual void on_setup()
	{
		ObjectiveGenerators = GetComponents<ObjectiveGeneratorBaseComponent>().Select(x => x.Generator).Where(x => x != null).ToList();
		RewardGenerators = GetComponents<RewardGeneratorBaseComponent>().Select(x => x.Generator).Where(x => x != null).ToList();

		// Removing before adding keeps repeated on_setup calls from subscribing the listener
		// twice.
		Mission.on_mission_complete_event -= on_mission_complete_listener;
		Mission.on_mission_complete_event += on_mission_complete_listener;
	}

	public void save()
	{
		RewardGenerators.ForEach(x => x.save(get_reward_generator_save_key(x)));
	}

	private void on_mission_complete_listener(Mission mission, bool force_skipped)
	{
		// Matches by generator id, so only missions this generator made are counted.
		if (mission.UniqueGeneratorID == UniqueGeneratorID)
			NumMissionsCompleted += 1;
	}
}
