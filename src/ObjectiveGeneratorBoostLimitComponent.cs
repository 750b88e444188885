/*
 * Holds the boost-limit generator so the base component's Awake can initialise it.
 */
using UnityEngine;

public class ObjectiveGeneratorBoostLimitComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorBoostLimit m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
