/*
 * Holds the scaling loot-tag generator so the base component's Awake can initialise it.
 */
using UnityEngine;

public class ObjectiveGeneratorLootTagScalingComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorLootTagScaling m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
