/*
 * Player resource kinds: three currency tiers, XP and prize wheel spins, with Invalid at zero.
 */
using UnityEngine;
using UnitTest;

public enum PlayerResourceType : int
{
    Invalid = 0,
    CurrencyLimited,
    CurrencyPrimary,
    CurrencyPremium,
    XP,
    PrizeWheelSpin
};
