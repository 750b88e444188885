/// <summary>
/// Adds nothing to FlyoffBase; its distinct type gives it a separate pool.
/// </summary>
public class FlyoffPopupBoost : FlyoffBase
{
}
