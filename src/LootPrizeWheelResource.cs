using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A resource won on the prize wheel; built for one spin and destroyed after it is acquired.
/// </summary>
public class LootPrizeWheelResource : LootBase
{
	public RewardResource AcquisitionReward { get; set; }

	public bool DestroyOnAcquisition { get; set; }

	protected override List<RewardBase> build_rewards(AcquisitionType acquisition_type)
	{
		List<RewardBase> rewards = new List<RewardBase>();
		if (AcquisitionReward != null)
		{
			rewards.Add(AcquisitionReward);
		}
		return rewards;
	}

	public override void on_acquisition(AcquisitionType acquisition_type, Vector3? screen_position = null, Vector3? world_position = null, int grabs_elapsed = 0)
	{
		base.on_acquisition(acquisition_type, screen_position, world_position, grabs_elapsed);
		if (DestroyOnAcquisition)
		{
			Object.Destroy(gameObject);
		}
	}
}
