/// <summary>
/// Resource flyoff with no additions; its own type keys its pool and registration.
/// </summary>
public class FlyoffPopupCurrencyLimited00 : FlyoffPlayerResource
{
}
