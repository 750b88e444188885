/*
 * Holds the scaling resource generator so the base component's Awake can initialise it.
 */
using UnityEngine;

public class ObjectiveGeneratorResourceScalingComponent : ObjectiveGeneratorBaseComponent {
	[SerializeField]
	private ObjectiveGeneratorResourceScaling m_generator;

	public override ObjectiveGeneratorBase Generator {
		get {
			return this.m_generator;
		}
	}
}
