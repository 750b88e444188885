/*
 * Gathers the PlayerResource components on child objects during on_setup and routes lookups,
 * additions, removals, saves and loads to them by type. on_setup must run before the other
 * members, because m_resources is only built there. Invalid types are filtered out. A type with no
 * matching child makes get_resource return null, which the callers then dereference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerResourceManager : MonoBehaviourSingletonVersioned<PlayerResourceManager> {
	private List<PlayerResource> m_resources;
	protected override string SystemSaveKey
	{
		get { return "PlayerResourceManager"; }
	}

	public override int SystemVersion
	{
		get { return 1; }
	}

	public static event Action<PlayerResourceType, int> on_resource_remove_failed_event;

	public void add_amount(PlayerResourceChangeData data, PlayerResourceSource source)
	{
		if (data != null) {
			add_amount(data.ResourceType, data.ChangeAmount, source);
		}
	}

	public void add_amount(PlayerResourceType type, int delta, PlayerResourceSource source)
	{
		// Negative deltas are ignored here without any event. Removals go through remove_amount,
		// which checks the balance first.
		if (type != PlayerResourceType.Invalid && delta >= 0) {
			get_resource(type).change_amount(delta, source);
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	public int get_amount(PlayerResourceType type)
	{
		if (type == PlayerResourceType.Invalid) {
			return 0;
		}

		return get_resource(type).Amount;
	}

	public PlayerResource get_resource(PlayerResourceType type)
	{
		return m_resources.FirstOrDefault(x => x.Type == type);
	}

	public bool has_amount(PlayerResourceChangeData data)
	{
		return has_amount(data.ResourceType, data.ChangeAmount);
	}

	public bool has_amount(PlayerResourceType type, int quantity)
	{
		if (type == PlayerResourceType.Invalid) {
			return false;
		}

		return get_resource(type).has_amount(quantity);
	}
	
	public bool is_amount_maxed(PlayerResourceType resource_type)
	{
		// Maxed means the amount sits at int.MaxValue, the value change_amount stores when a sum
		// overflows. An Invalid type gives 0 and so false.
		return get_amount(resource_type) == int.MaxValue;
	}
	
	public bool is_any_amount_maxed()
	{
		foreach (PlayerResource resource in m_resources) {
			if (resource.Amount == int.MaxValue) {
				return true;
			}
		}
		
		return false;
	}

	public override void load()
	{
		base.load();

		m_resources.ForEach(x => x.load());
	}

	public void on_setup()
	{
		m_resources = new List<PlayerResource>(GetComponentsInChildren<PlayerResource>());
		m_resources.ForEach(x => x.on_setup());
	}

	public bool remove_amount(PlayerResourceChangeData data, PlayerResourceSource source)
	{
		return remove_amount(data.ResourceType, data.ChangeAmount, source);
	}

	public bool remove_amount(PlayerResourceType type, int delta, PlayerResourceSource source)
	{
		// An Invalid type returns false without raising the failed event. A negative delta is also
		// rejected, so a removal can never add. When the balance is short, nothing changes and the
		// event carries the type and the requested amount.
		if (type != PlayerResourceType.Invalid) {
			if (delta < 0) {
				return false;
			}

			PlayerResource resource = get_resource(type);
			if (resource.has_amount(delta)) {
				resource.change_amount(-delta, source);
				return true;
			} else {
				if (on_resource_remove_failed_event != null) {
					on_resource_remove_failed_event(type, delta);
				}
			}
		}

		return false;
	}

	public override void save()
	{
		base.save();

		m_resources.ForEach(x => x.save());
	}
}
