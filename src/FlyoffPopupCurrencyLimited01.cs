/// <summary>
/// Adds nothing to FlyoffPlayerResource; pooled and registered under its own type.
/// </summary>
public class FlyoffPopupCurrencyLimited01 : FlyoffPlayerResource
{
}
