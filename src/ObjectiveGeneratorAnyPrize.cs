/*
 * Builds an any-prize objective whose target count comes from the level-scaled, randomised amount
 * in the base class.
 */
using System;

[Serializable]
public class ObjectiveGeneratorAnyPrize : ObjectiveGeneratorScalingAmountBase {
	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveAnyPrize);
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectiveAnyPrize(this.m_unique_id, this.m_base_skip_cost, this.generate_amount());
	}
}
