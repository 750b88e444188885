/*
 * Holds the scaling prize-line bonus-level generator so the base component's Awake can initialise
 * it.
 */
using UnityEngine;

public class ObjectiveGeneratorPrizeLineBonusLevelScalingComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorPrizeLineBonusLevelScaling m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
