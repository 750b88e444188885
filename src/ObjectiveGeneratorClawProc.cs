/*
 * Builds a claw-proc objective whose required count comes from the shared level-scaled amount
 * formula.
 */
using System;

[Serializable]
public class ObjectiveGeneratorClawProc : ObjectiveGeneratorScalingAmountBase {
	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveClawProc);
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectiveClawProc(this.m_unique_id, this.m_base_skip_cost, this.generate_amount());
	}
}
