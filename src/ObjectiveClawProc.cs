/// <summary>
/// Counts each claw bonus proc from the static ClawBonusBase event. It subscribes when generated,
/// or when restored unfinished, and unsubscribes once progress is exactly 1; extra procs can't
/// exceed the requirement because of the clamp.
/// </summary>
[System.Serializable]
public class ObjectiveClawProc : ObjectiveAcquisitionBase
{
	public ObjectiveClawProc(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
			ClawBonusBase.on_claw_proc_event += on_acquired_listener;
	}

	public ObjectiveClawProc(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.ClawProc, objective_generator_id, base_skip_cost, required_acquisition)
	{
		ClawBonusBase.on_claw_proc_event += on_acquired_listener;
	}

	private void on_acquired_listener(ClawBonusBase claw_bonus)
	{
		CurrentAcquisition += 1;

		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		if (Progress == 1.0f)
			ClawBonusBase.on_claw_proc_event -= on_acquired_listener;
	}
}
