/*
 * Holds the sell-any-prize generator that the base component initialises in Awake.
 */
using UnityEngine;

public class ObjectiveGeneratorSellAnyPrizeComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorSellAnyPrize m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
