/*
 * Offers an objective to unlock the machine that follows the player's highest unlocked machine.
 * generate_target_machine returns that machine only when the player is exactly one level below its
 * UnlockLevel. Progress from current XP must also have reached the serialized percentage.
 * Otherwise it returns null, which both deactivates the generator and makes generate return null.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorMachineUnlock : ObjectiveGeneratorBase, IDifficultyRating {
	[SerializeField]
	private float m_difficulty_rating;
	[SerializeField, Range(0f, 1f)]
	private float m_target_level_completion_percentage;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveMachineUnlock);
		}
	}

	float IDifficultyRating.DifficultyRating {
		get {
			return this.m_difficulty_rating;
		}
	}

	public override bool IsGeneratorActive {
		get {
			return this.generate_target_machine() != null && base.IsGeneratorActive;
		}
	}

	public override ObjectiveBase generate() {
		Machine machine = this.generate_target_machine();

		if (machine == null) {
			return null;
		}
		return new ObjectiveMachineUnlock(this.m_unique_id, this.m_base_skip_cost, machine.MachineType);
	}

	private Machine generate_target_machine() {
		Machine machine = MonoBehaviourSingleton<MachineManager>.Instance.get_max_unlocked_machine();
		if (machine == null) {
			return null;
		}
		Machine next_machine = MonoBehaviourSingleton<MachineManager>.Instance.get_next_machine(machine.MachineType);
		if (next_machine == null) {
			return null;
		}
		// Example: a next machine with UnlockLevel 10 qualifies only while the player is at level
		// 9.
		if (MonoBehaviourSingleton<Player>.Instance.Level != next_machine.UnlockLevel - 1) {
			return null;
		}
		if (MonoBehaviourSingleton<Player>.Instance.get_progress_from_xp(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.XP)) < this.m_target_level_completion_percentage) {
			return null;
		}
		return next_machine;
	}
}
