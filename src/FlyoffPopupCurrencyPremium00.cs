/// <summary>
/// Premium popup flyoff, the manager's choice for variant 0; adds nothing.
/// </summary>
public class FlyoffPopupCurrencyPremium00 : FlyoffPlayerResource
{
}
