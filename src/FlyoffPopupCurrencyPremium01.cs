/// <summary>
/// Premium popup flyoff, the manager's choice for variant 1; adds nothing.
/// </summary>
public class FlyoffPopupCurrencyPremium01 : FlyoffPlayerResource
{
}
