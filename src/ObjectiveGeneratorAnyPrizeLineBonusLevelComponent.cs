/*
 * Holds the any-prize-line bonus-level generator for the base component to initialise in Awake.
 */
using UnityEngine;

public class ObjectiveGeneratorAnyPrizeLineBonusLevelComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorAnyPrizeLineBonusLevel m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
