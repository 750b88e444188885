/*
 * Holds the linear resource generator so the base component's Awake can initialise it.
 */
using UnityEngine;

public class ObjectiveGeneratorResourceLinearComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorResourceLinear m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
