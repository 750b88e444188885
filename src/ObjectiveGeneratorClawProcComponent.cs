/*
 * Holds the claw-proc generator that the base component initialises in Awake.
 */
using UnityEngine;

public class ObjectiveGeneratorClawProcComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorClawProc m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
