/*
 * Holds the prize-wheel-spin generator that the base component initialises with sibling
 * conditions.
 */
using UnityEngine;

public class ObjectiveGeneratorPrizeWheelSpinComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorPrizeWheelSpin m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
