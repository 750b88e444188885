/*
 * Builds an objective to finish a machine's prize lines. A machine qualifies when it is unlocked,
 * has prize lines, and is not fully levelled. Its summed line levels divided by summed maximums
 * must also reach the serialized completion percentage. generate picks the qualifying machine with
 * the highest UnlockLevel and passes that machine's current level sum and maximum sum to the
 * objective.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorMachineComplete : ObjectiveGeneratorBase, IDifficultyRating {
	[SerializeField]
	private float m_difficulty_rating;
	[SerializeField, Range(0f, 1f)]
	private float m_target_machine_completion_percentage;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveMachineComplete);
		}
	}

	float IDifficultyRating.DifficultyRating {
		get {
			return this.m_difficulty_rating;
		}
	}

	public override bool IsGeneratorActive {
		get {
			return this.generate_target_machine().Count != 0 && base.IsGeneratorActive;
		}
	}

	public override ObjectiveBase generate() {
        List<Machine> list = this.generate_target_machine();
		if (list.Count == 0) {
			return null;
		}
		Machine machine = null;
		foreach (Machine current in list) {
			// Strict comparison keeps the earlier machine when two share the highest UnlockLevel.
			if (machine == null || machine.UnlockLevel < current.UnlockLevel) {
				machine = current;
			}
		}
		if (machine == null) {
			return null;
		}
		int num = 0;
		int num2 = 0;
		// Sums are recomputed for the chosen machine so the objective starts from its present
		// progress.
		foreach (PrizeLine current2 in MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(machine.MachineType)) {
			num += current2.Level;
			num2 += PrizeLine.MAX_LEVEL;
		}
		return new ObjectiveMachineComplete(this.m_unique_id, this.m_base_skip_cost, machine.MachineType, num, num2);
	}

	private List<Machine> generate_target_machine() {
		List<Machine> list = new List<Machine>();
		foreach (Machine current in MonoBehaviourSingleton<MachineManager>.Instance.Machines) {
			if (current.Unlocked) {
				int num = 0;
				int num2 = 0;
				foreach (PrizeLine current2 in MonoBehaviourSingleton<PrizeLineManager>.Instance.get_prize_lines(current.MachineType)) {
					num += current2.Level;
					num2 += PrizeLine.MAX_LEVEL;
				}
				// If MAX_LEVEL were 10, lines at levels 4, 5 and 6 give 15/30 = 0.5, qualifying
				// for targets up to 0.5; 30/30 is excluded as complete, and zero lines is
				// excluded.
				if (num2 != 0 && num != num2 && (float)num / (float)num2 >= this.m_target_machine_completion_percentage) {
					list.Add(current);
				}
			}
		}
		return list;
	}
}
