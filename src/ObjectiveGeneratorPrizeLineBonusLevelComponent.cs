/*
 * Holds the prize-line bonus-level generator for the base component to initialise.
 */
using UnityEngine;

public class ObjectiveGeneratorPrizeLineBonusLevelComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorPrizeLineBonusLevel m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
