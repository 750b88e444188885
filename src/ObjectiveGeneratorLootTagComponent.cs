/*
 * Holds the loot-tag generator for the base component to initialise in Awake.
 */
using UnityEngine;

public class ObjectiveGeneratorLootTagComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorLootTag m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
