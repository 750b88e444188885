/// <summary>
/// Adds nothing to FlyoffPlayerResource; a separate pooled, registered type.
/// </summary>
public class FlyoffPrizeWheelCurrencyPremium : FlyoffPlayerResource
{
}
