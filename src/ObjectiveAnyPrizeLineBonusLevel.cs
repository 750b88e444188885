/// <summary>
/// Counts each prize-line completion reported by the static PrizeLine event, whatever the line or
/// acquisition type. A new objective always subscribes; a restored one subscribes only while
/// unfinished. It unsubscribes once progress is exactly 1, for example after the third completion
/// when 3 are required.
/// </summary>
[System.Serializable]
public class ObjectiveAnyPrizeLineBonusLevel : ObjectiveAcquisitionBase
{
	public ObjectiveAnyPrizeLineBonusLevel(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
			PrizeLine.on_prize_line_complete_event += on_acquired_listener;
	}

	public ObjectiveAnyPrizeLineBonusLevel(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(ObjectiveType.AnyPrizeLineBonusLevel, objective_generator_id, base_skip_cost, required_acquisition)
	{
		PrizeLine.on_prize_line_complete_event += on_acquired_listener;
	}

	private void on_acquired_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
	{
		CurrentAcquisition += 1;

		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		if (Progress == 1.0f)
			PrizeLine.on_prize_line_complete_event -= on_acquired_listener;
	}
}
