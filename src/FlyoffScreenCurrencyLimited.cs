/// <summary>
/// Resource flyoff adding nothing; its own type keys pool and registration.
/// </summary>
public class FlyoffScreenCurrencyLimited : FlyoffPlayerResource
{
}
