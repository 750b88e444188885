/*
 * Exposes its serialized generator so the base component's Awake can initialise it with this
 * object's conditions.
 */
using UnityEngine;

public class ObjectiveGeneratorAnyLootWithAnyBoostComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorAnyLootWithAnyBoost m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
