/*
 * Generates a resource objective for a serialized resource type, drawing the amount uniformly from
 * the minimum to the maximum, inclusive.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorResourceLinear : ObjectiveGeneratorBase {
	[SerializeField]
	private PlayerResourceType m_type;
	[SerializeField]
	private int m_min_amount;
	[SerializeField]
	private int m_max_amount;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveResource);
		}
	}

	public PlayerResourceType Type {
		get {
			return this.m_type;
		}
	}

	public override ObjectiveBase generate() {
		// Integer Random.Range excludes its upper bound, hence the +1; min 10 and max 20 yield 10
		// through 20.
		return new ObjectiveResource(this.m_unique_id, this.m_base_skip_cost, new PlayerResourceChangeData(this.Type, UnityEngine.Random.Range(this.m_min_amount, this.m_max_amount + 1)));
	}
}
