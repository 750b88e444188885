/*
 * Counts acquisitions toward a required total and turns the ratio into Progress, so 3 of 5 gives
 * 0.6. Skipping, or a required total of 0 or less, gives 1. Both counts save under the save key
 * plus a fixed suffix.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ObjectiveAcquisitionBase : ObjectiveBase
{
	private int m_current_acquisition;

	public int CurrentAcquisition
	{
		get { return m_current_acquisition; }
		// Keeps the count between 0 and the requirement, so extra events after the total don't
		// push it past it.
		set { m_current_acquisition = Mathf.Clamp(value, 0, Mathf.Max(RequiredAcquisition, 0)); }
	}

	public int RequiredAcquisition { get; set; }

	public override float Progress
	{
		get
		{
			if (IsSkipping || RequiredAcquisition <= 0)
				return 1f;
			return Mathf.Clamp01((float)CurrentAcquisition / RequiredAcquisition);
		}
	}

	protected ObjectiveAcquisitionBase(string save_key)
		: base(save_key)
	{
	}

	protected ObjectiveAcquisitionBase(ObjectiveType type, string objective_generator_id, PlayerResourceChangeData base_skip_cost, int required_acquisition)
		: base(type, objective_generator_id, base_skip_cost)
	{
		RequiredAcquisition = required_acquisition;
	}

	private static string get_current_save_key(string save_key)
	{
		return save_key + "CurrentAcquisition";
	}

	private static string get_required_save_key(string save_key)
	{
		return save_key + "RequiredAcquisition";
	}

	protected override void load(string save_key)
	{
		base.load(save_key);
		// Required must load first because the setter clamps to it; loaded the other way, the
		// requirement is still 0 and the saved count would clamp to 0.
		RequiredAcquisition = SaveSystem.get_int(get_required_save_key(save_key), 0);
		CurrentAcquisition = SaveSystem.get_int(get_current_save_key(save_key), 0);
	}

	public override void save(string save_key)
	{
		base.save(save_key);
		SaveSystem.set_int(get_required_save_key(save_key), RequiredAcquisition);
		SaveSystem.set_int(get_current_save_key(save_key), CurrentAcquisition);
	}
}
