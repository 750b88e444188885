/*
 * Holds the machine-unlock generator so the base component's Awake can initialise it.
 */
using UnityEngine;

public class ObjectiveGeneratorMachineUnlockComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorMachineUnlock m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
