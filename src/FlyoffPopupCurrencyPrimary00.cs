/// <summary>
/// Primary currency popup flyoff used by the manager's popup path; adds nothing.
/// </summary>
public class FlyoffPopupCurrencyPrimary00 : FlyoffPlayerResource
{
}
