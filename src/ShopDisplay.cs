/// <summary>
/// Shop screens: boosts, limited and premium currency, and the main page, with Boosts at zero.
/// </summary>
public enum ShopDisplay : int
{
    Boosts = 0,
    CurrencyLimited,
    CurrencyPremium,
    Main
};
