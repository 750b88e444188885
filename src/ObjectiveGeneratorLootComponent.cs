/*
 * Holds the loot generator that the base component initialises with sibling conditions.
 */
using UnityEngine;

public class ObjectiveGeneratorLootComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorLoot m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
