// Complete when the required number of boosts are active at once.
[System.Serializable]
public class ObjectiveBoostLimit : ObjectiveAcquisitionBase
{
	/// <summary>
	/// A restored objective listens only while unfinished.
	/// </summary>
	public ObjectiveBoostLimit(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
			Boost.on_boost_activated_event += on_boost_activated_listener;
	}

	public ObjectiveBoostLimit(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.BoostLimit, objective_generator_id, base_skip_cost, required_acquisition)
	{
		Boost.on_boost_activated_event += on_boost_activated_listener;
	}

	/// <summary>
	/// The count is replaced by the number of boosts BoostManager reports active, not incremented,
	/// so it can also go down between activations.
	/// </summary>
	private void on_boost_activated_listener(Boost boost, BoostActivationType activation_type, float time_added)
	{
		CurrentAcquisition = MonoBehaviourSingleton<BoostManager>.Instance.get_active_boosts().Count;

		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		// With 3 required, an activation at which BoostManager reports 3 active gives progress 1
		// and ends listening, so later drops don't lower it.
		if (Progress == 1.0f)
			Boost.on_boost_activated_event -= on_boost_activated_listener;
	}
}
