/// <summary>
/// Defines what items and currency are given to the player upon purchase completion.
/// </summary>
public abstract class IAPOfferActionConsumable : IAPOfferAction {

	protected IAPOfferActionConsumable() { }

	public sealed override string get_entitlement_description() {
		return string.Empty;
	}

	public sealed override bool unlock_from_update() {
		return false;
	}
}
