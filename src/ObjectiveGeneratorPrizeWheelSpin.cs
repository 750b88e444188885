/*
 * Produces a prize-wheel-spin objective sized by the base class's level-scaled, randomised amount
 * formula.
 */
using System;

[Serializable]
public class ObjectiveGeneratorPrizeWheelSpin : ObjectiveGeneratorScalingAmountBase {
	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectivePrizeWheelSpin);
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectivePrizeWheelSpin(this.m_unique_id, this.m_base_skip_cost, this.generate_amount());
	}
}
