/*
 * While unfinished, it listens to the static LootBase acquisition event. Each target loot adds
 * one, keeps that event's data, raises the shared progress event and stops listening once progress
 * reaches 1.
 */
using System;

// Counts each acquired loot that is_target accepts.
[Serializable]
public abstract class ObjectiveAcquisitionLootBase : ObjectiveAcquisitionBase, ILootObjective
{
	public LootEventData LootEventData { get; private set; }

	protected ObjectiveAcquisitionLootBase(string save_key)
		: base(save_key)
	{
		// The base constructor has already loaded the counts, so an objective restored as finished
		// never subscribes.
		if (Progress < 1f)
			LootBase.on_loot_acquired_event += on_loot_acquired_listener;
	}

	protected ObjectiveAcquisitionLootBase(ObjectiveType type, string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(type, objective_generator_id, base_skip_cost, required_acquisition)
	{
		LootBase.on_loot_acquired_event += on_loot_acquired_listener;
	}

	public abstract bool is_target(LootBase loot_base);

	public virtual bool is_final_loot(LootBase loot_base)
	{
		// True when this loot would finish the objective: with 5 required and 4 acquired, 1 is
		// left.
		return Progress < 1f && is_target(loot_base) && RequiredAcquisition - CurrentAcquisition <= 1;
	}

	private void on_loot_acquired_listener(LootEventData loot_event_data)
	{
		// A skip completes the objective without removing this listener, so the next loot event
		// removes it here.
		if (Progress >= 1f)
		{
			LootBase.on_loot_acquired_event -= on_loot_acquired_listener;
			return;
		}

		if (loot_event_data.loot == null || !is_target(loot_event_data.loot))
			return;

		LootEventData = loot_event_data;
		CurrentAcquisition += 1;

		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		if (Progress >= 1f)
			LootBase.on_loot_acquired_event -= on_loot_acquired_listener;
	}
}
