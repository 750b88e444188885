/// <summary>
/// Adds nothing to FlyoffBinBoost; a distinct type for pooling and registration.
/// </summary>
public class FlyoffToastBoostOffer : FlyoffBinBoost
{
}
