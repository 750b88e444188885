/// <summary>
/// Restored from save only, it counts every claw added to ClawInventory, whatever the acquisition
/// type, listening while unfinished and stopping once progress is exactly 1.
/// </summary>
[System.Serializable]
public class ObjectiveAnyClaw : ObjectiveAcquisitionBase
{
	public ObjectiveAnyClaw(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
			ClawInventory.on_claw_added_event += on_acquired_listener;
	}


	private void on_acquired_listener(ClawSaveData claw, AcquisitionType acquisition_type)
	{
		CurrentAcquisition += 1;

		if (on_objective_progress_change_event != null)
			on_objective_progress_change_event(this);

		if (Progress == 1.0f)
			ClawInventory.on_claw_added_event -= on_acquired_listener;
	}
}
