/*
 * Counts prize wheel spins, one per spin event whether the spin was free or not. It unsubscribes
 * from the wheel's static event once the required number is reached.
 */
using UnityEngine;

[System.Serializable]
public class ObjectivePrizeWheelSpin : ObjectiveAcquisitionBase
{
	public ObjectivePrizeWheelSpin(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
		{
			ScreenPrizeWheel.on_prize_wheel_spin_event += on_prize_wheel_spin_listener;
		}
	}

	public ObjectivePrizeWheelSpin(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int spins)
		: base(ObjectiveType.PrizeWheelSpins, objective_generator_id, base_skip_cost, spins)
	{
		ScreenPrizeWheel.on_prize_wheel_spin_event += on_prize_wheel_spin_listener;
		// spins already reached the base constructor as the requirement, and this sets
		// RequiredAcquisition to the same value again.
		RequiredAcquisition = spins;
	}

	private string get_player_resource_type_save_key(string save_key)
	{
		return save_key + "PlayerResourceType";
	}

	private void on_prize_wheel_spin_listener(LootBase loot, bool free_spin)
	{
		CurrentAcquisition += 1;

		if (on_objective_progress_change_event != null)
		{
			on_objective_progress_change_event(this);
		}

		if (Progress == 1.0f)
		{
			ScreenPrizeWheel.on_prize_wheel_spin_event -= on_prize_wheel_spin_listener;
		}
	}
}
