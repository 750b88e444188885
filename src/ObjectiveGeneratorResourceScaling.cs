/*
 * Builds a resource objective for the serialized resource type, sizing the amount with the base
 * class's level-scaled formula.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorResourceScaling : ObjectiveGeneratorScalingAmountBase {
	[SerializeField]
	private PlayerResourceType m_type;

	public override System.Type ObjectiveType {
        get {
			return typeof(ObjectiveResource);
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectiveResource(this.m_unique_id, this.m_base_skip_cost, new PlayerResourceChangeData(this.m_type, this.generate_amount()));
	}
}
