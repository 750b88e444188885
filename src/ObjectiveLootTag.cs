/*
 * Defines an objective met by loot that carries a given tag. Acquisition counting comes from the
 * base class. This class adds the tag test and stores the tag as an int, under a key made by
 * appending a suffix to the objective's save key.
 */
using UnityEngine;

[System.Serializable]
public class ObjectiveLootTag : ObjectiveAcquisitionLootBase
{
	private LootTag m_tag;

	public LootTag LootTag
	{
		get
		{
			return m_tag;
		}
	}

	public ObjectiveLootTag(string save_key)
		: base(save_key)
	{
	}

	public ObjectiveLootTag(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition, LootTag tag)
		: base(ObjectiveType.LootTag, objective_generator_id, base_skip_cost, required_acquisition)
	{
		m_tag = tag;
	}

	private string get_tag_save_key(string save_key)
	{
		return save_key + "MachineType";
	}

	public override bool is_target(LootBase loot_base)
	{
		return loot_base.has_tag(m_tag);
	}

	protected override void load(string save_key)
	{
		base.load(save_key);
		// The stored int is cast straight back to LootTag, so it has to be a value that save wrote
		// for this same key.
		m_tag = (LootTag)SaveSystem.get_int(get_tag_save_key(save_key));
	}

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_int(get_tag_save_key(save_key), (int)m_tag);
	}
}
