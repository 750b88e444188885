/*
 * Base of mission objectives: it holds type, generator id, skip state and base skip cost, saves
 * them under keys built from a save key, and reports completion. Subclasses define Progress and
 * raise the static progress event, which every objective hears. Each objective reacts only to
 * itself and fires on_objective_completed_event once, when progress first reaches 1. Objectives
 * are either generated with their values or rebuilt from save; in the save case load runs inside
 * this constructor, before subclass constructor bodies.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ObjectiveBase
{
	public static Action<ObjectiveBase> on_objective_progress_change_event;

	public event Action<bool> on_objective_completed_event;

	private bool m_completed;

	public ObjectiveType Type { get; private set; }
	public string UniqueObjectiveGeneratorID { get; private set; }
	public bool IsSkipping { get; private set; }
	protected PlayerResourceChangeData BaseSkipCost { get; private set; }

	public abstract float Progress { get; }

	public PlayerResourceChangeData SkipCost
	{
		get
		{
			if (BaseSkipCost == null || Progress >= 1f)
				return new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 0);
			// The cost scales with the remaining progress, rounded up and never below 1: a base of
			// 10 at progress 0.25 gives ceil(7.5) = 8.
			return new PlayerResourceChangeData(BaseSkipCost.ResourceType, Mathf.Max(1, Mathf.CeilToInt(BaseSkipCost.ChangeAmount * (1f - Progress))));
		}
	}

	protected ObjectiveBase(string save_key)
	{
		// Because load is virtual, subclass overrides run here, so subclass constructors can
		// already read loaded counts and Progress.
		load(save_key);
		on_objective_progress_change_event += on_objective_progress_change_listener;
	}

	protected ObjectiveBase(ObjectiveType type, string objective_generator_id, PlayerResourceChangeData base_skip_cost)
	{
		Type = type;
		UniqueObjectiveGeneratorID = objective_generator_id;
		// A null cost becomes zero premium currency, so SkipCost and save always have an object to
		// read.
		BaseSkipCost = base_skip_cost ?? new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, 0);
		on_objective_progress_change_event += on_objective_progress_change_listener;
	}

	public static string get_objective_type_save_key(string save_key)
	{
		return save_key + "ObjectiveType";
	}

	private static string get_generator_id_save_key(string save_key)
	{
		return save_key + "ObjectiveGeneratorID";
	}

	private static string get_skipping_save_key(string save_key)
	{
		return save_key + "IsSkipping";
	}

	private static string get_skip_cost_save_key(string save_key)
	{
		return save_key + "SkipCost";
	}

	private void on_objective_progress_change_listener(ObjectiveBase objective)
	{
		if (objective == this)
			check_completed();
	}

	// Tells the mission once, when the progress first reaches 1.
	private void check_completed()
	{
		if (!m_completed && Progress >= 1f)
		{
			m_completed = true;
			on_objective_progress_change_event -= on_objective_progress_change_listener;
			if (on_objective_completed_event != null)
				on_objective_completed_event(IsSkipping);
		}
	}

	// Two objectives conflict when they would count the same thing.
	public virtual bool is_conflicting(System.Type objective_type)
	{
		return objective_type == GetType();
	}

	protected virtual void load(string save_key)
	{
		// Missing keys fall back to the Loot type, an empty id and not skipping.
		Type = SaveSystem.get_enum<ObjectiveType>(get_objective_type_save_key(save_key), ObjectiveType.Loot);
		UniqueObjectiveGeneratorID = SaveSystem.get_string(get_generator_id_save_key(save_key), string.Empty);
		IsSkipping = SaveSystem.get_bool(get_skipping_save_key(save_key), false);
		BaseSkipCost = new PlayerResourceChangeData(get_skip_cost_save_key(save_key));
	}

	public virtual void save(string save_key)
	{
		SaveSystem.set_enum<ObjectiveType>(get_objective_type_save_key(save_key), Type);
		SaveSystem.set_string(get_generator_id_save_key(save_key), UniqueObjectiveGeneratorID ?? string.Empty);
		SaveSystem.set_bool(get_skipping_save_key(save_key), IsSkipping);
		BaseSkipCost.save(get_skip_cost_save_key(save_key));
	}

	// force skips for free; otherwise the skip cost is paid first.
	public void skip(bool force)
	{
		if (IsSkipping || Progress >= 1f)
			return;

		// When payment fails, the objective is left unchanged.
		if (!force && !MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(SkipCost, PlayerResourceSource.MissionSkip))
			return;

		IsSkipping = true;
		// The raised event reaches this objective's own listener, which runs check_completed; the
		// direct call after it then does nothing once completion has fired.
		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);
		check_completed();
	}
}
