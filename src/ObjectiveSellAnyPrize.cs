/// <summary>
/// Counts prizes sold, adding each sale event's count until the required total is met, then stops
/// listening to the static sale event.
/// </summary>
[System.Serializable]
public class ObjectiveSellAnyPrize : ObjectiveAcquisitionBase
{
	public ObjectiveSellAnyPrize(string save_key)
		: base(save_key)
	{
		if (Progress < 1.0f)
		{
			LootPrize.on_prizes_sold_event += on_prizes_sold_listener;
		}
	}

	/// <summary>
	/// The spins parameter is the number of prizes to sell and is passed on as the required
	/// acquisition.
	/// </summary>
	public ObjectiveSellAnyPrize(string objective_generator_id, PlayerResourceChangeData base_skip_cost, int spins)
		: base(ObjectiveType.SellAnyPrize, objective_generator_id, base_skip_cost, spins)
	{
		LootPrize.on_prizes_sold_event += on_prizes_sold_listener;
	}

	private string get_player_resource_type_save_key(string save_key)
	{
		return save_key + "PlayerResourceType";
	}

	private void on_prizes_sold_listener(LootPrize prize, int count)
	{
		CurrentAcquisition += count;

		if (on_objective_progress_change_event != null)
		{
			on_objective_progress_change_event(this);
		}

		if (Progress == 1.0f)
		{
			LootPrize.on_prizes_sold_event -= on_prizes_sold_listener;
		}
	}
}
