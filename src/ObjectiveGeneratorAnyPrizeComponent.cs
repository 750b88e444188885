/*
 * Holds the any-prize generator that the base component's Awake wires to sibling game conditions.
 */
using UnityEngine;

public class ObjectiveGeneratorAnyPrizeComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorAnyPrize m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
