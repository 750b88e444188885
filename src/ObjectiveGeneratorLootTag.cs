/*
 * Creates an objective to collect a fixed amount of loot carrying the serialized tag. The
 * generator is active only if some prize with that tag belongs to an unlocked machine; after that,
 * base conditions and cooldown decide.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveGeneratorLootTag : ObjectiveGeneratorBase {
	[SerializeField]
	private LootTag m_tag;
	[SerializeField]
	private int m_amount;

	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveLootTag);
		}
	}

	public override bool IsGeneratorActive {
		get {
			System.Collections.Generic.List<LootPrize> prizes_tagged = MonoBehaviourSingleton<PrizeManager>.Instance.get_prizes_tagged(this.m_tag);
			// A null or empty prize list skips the loop and yields false.
			if (prizes_tagged != null && prizes_tagged.Count != 0) {
				foreach (LootPrize current in prizes_tagged) {
					if (MonoBehaviourSingleton<MachineManager>.Instance.get_machine(current.MachineType).Unlocked) {
						return base.IsGeneratorActive;
					}
				}
			}
			return false;
		}
	}

	public override ObjectiveBase generate() {
		return new ObjectiveLootTag(this.m_unique_id, this.m_base_skip_cost, this.m_amount, this.m_tag);
	}
}
