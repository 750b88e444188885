/*
 * Holds the machine-complete generator that the base component initialises in Awake.
 */
using UnityEngine;

public class ObjectiveGeneratorMachineCompleteComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorMachineComplete m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
