/*
 * Level reward kinds: three resource tiers, a wheel spin and machine or capsule unlocks; zero is
 * Invalid.
 */
using UnityEngine;
using UnitTest;

public enum LevelRewardType : int
{
    Invalid = 0,
    LimitedResources,
    PrimaryResources,
    PremiumResources,
    PrizeWheelSpin,
    UnlockMachine,
    UnlockCapsule
}
