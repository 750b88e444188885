/// <summary>
/// Wheel slot kinds: ten numbered prizes, a claw, premium currency and three limited currency
/// slots; zero is Invalid.
/// </summary>
public enum PrizeWheelSlotType : int
{
    Invalid = 0,
    PrizeOne,
    PrizeTwo,
    PrizeThree,
    PrizeFour,
    PrizeFive,
    PrizeSix,
    PrizeSeven,
    PrizeEight,
    PrizeNine,
    PrizeTen,
    Claw,
    CurrencyPremium,
    CurrencyLimited00,
    CurrencyLimited01,
    CurrencyLimited02,
};
