/*
 * Builds a loot objective from a serialized loot id and acquisition amount, leaving activity
 * entirely to the base conditions and cooldown.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorLoot : ObjectiveGeneratorBase {
	[SerializeField]
	private string m_loot_id;
	[SerializeField]
	private int m_acquisition_amount;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveLoot);
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectiveLoot(this.m_unique_id, this.m_base_skip_cost, this.m_acquisition_amount, this.m_loot_id);
	}
}
