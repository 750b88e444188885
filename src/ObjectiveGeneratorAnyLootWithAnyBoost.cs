/*
 * Produces ObjectiveAnyLootWithAnyBoost objectives. It stays inactive until the Boost capsule is
 * unlocked, then defers to the base check, and generate passes its id, base skip cost and a
 * generated required amount.
 */
using System;

[Serializable]
public class ObjectiveGeneratorAnyLootWithAnyBoost : ObjectiveGeneratorScalingAmountBase {
	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveAnyLootWithAnyBoost);
		}
	}

	public override bool IsGeneratorActive {
		get {
			if (!MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.Boost)) {
				return false;
			}
			return base.IsGeneratorActive;
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectiveAnyLootWithAnyBoost(this.m_unique_id, this.m_base_skip_cost, this.generate_amount());
	}
}
