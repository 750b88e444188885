/*
 * Creates a loot-tag objective with a scaled amount, picking at random among tags that some prize
 * from get_current_prizes carries. get_target_tag runs separately for IsGeneratorActive and for
 * generate. When several tags qualify, the tag checked for activity and the tag placed in the
 * objective can therefore differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class ObjectiveGeneratorLootTagScaling : ObjectiveGeneratorScalingAmountBase {
	public override System.Type ObjectiveType {
		get {
			return typeof(ObjectiveLootTag);
		}
	}

	public override bool IsGeneratorActive {
		get {
			return this.get_target_tag() != LootTag.None && base.IsGeneratorActive;
		}
	}

	private LootTag get_target_tag() {
		if (MachineManager.CurrentMachine == null) {
			return LootTag.None;
		}
		List<LootPrize> current_prizes = MonoBehaviourSingleton<PrizeManager>.Instance.get_current_prizes();
		List<LootTag> list = new List<LootTag>();
		foreach (LootTag current in (LootTag[])System.Enum.GetValues(typeof(LootTag))) {
			// Every tag except None is tested against all current prizes; if prizes carry tags A
			// and B, the list becomes {A, B}.
			if (current != LootTag.None && current_prizes.FirstOrDefault((LootPrize x) => x.has_tag(new LootTag[]{current})) != null) {
				list.Add(current);
			}
		}
		// No current machine, or no tagged prize, yields None, which makes IsGeneratorActive
		// false.
		if (list.Count == 0) {
			return LootTag.None;
		}
		return GameHelper.get_random_entry<LootTag>(list);
	}

	public override ObjectiveBase generate() {
		return new ObjectiveLootTag(this.m_unique_id, this.m_base_skip_cost, this.generate_amount(), this.get_target_tag());
	}
}
