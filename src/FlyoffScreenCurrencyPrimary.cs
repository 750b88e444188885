/// <summary>
/// Adds nothing to FlyoffPlayerResource; pooled and registered as its own type.
/// </summary>
public class FlyoffScreenCurrencyPrimary : FlyoffPlayerResource
{
}
