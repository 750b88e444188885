/*
 * Objective to acquire one specific loot item, matched by comparing the stored loot id with each
 * loot's UniqueID. It is built either from generator values or from a save key. Its load and save
 * extend the base versions with one extra string stored under the save key plus a fixed suffix.
 */
using System;
using UnityEngine;

[Serializable]
public class ObjectiveLoot : ObjectiveAcquisitionLootBase {
	[SerializeField]
	private string m_loot_id;

	public string LootID {
		get {
			return this.m_loot_id;
		}
		
		private set {
			this.m_loot_id = value;
		}
	}

	public ObjectiveLoot(string save_key) 
	   : base(save_key) {
	}

	public ObjectiveLoot(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition, string loot_id) :
	base(global::ObjectiveType.Loot, objective_generator_id, base_skip_cost, required_acquisition) {
		this.LootID = loot_id;
	}

	private string get_loot_id_save_key(string save_key) {
		return save_key + "LootID";
	}

	public override bool is_target(LootBase loot_base) {
		return this.LootID == loot_base.UniqueID;
	}

	protected override void load(string save_key) {
		base.load(save_key);
		this.LootID = SaveSystem.get_string(this.get_loot_id_save_key(save_key), string.Empty);
	}

	/// <summary>
	/// The base state is written first, and load reads it in the same order before restoring
	/// LootID.
	/// </summary>
	public override void save(string save_key) {
		base.save(save_key);
		SaveSystem.set_string(this.get_loot_id_save_key(save_key), this.LootID);
	}
}
