/*
 * Produces a sell-any-prize objective whose count comes from the base class's level-scaled,
 * randomised amount formula.
 */
using System;

[Serializable]
public class ObjectiveGeneratorSellAnyPrize : ObjectiveGeneratorScalingAmountBase {
	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveSellAnyPrize);
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectiveSellAnyPrize(this.m_unique_id, this.m_base_skip_cost, this.generate_amount());
	}
}
