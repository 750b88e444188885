/*
 * Rarity tiers with explicit values one to five, so each numeric value equals its tier; zero is
 * Invalid.
 */
using UnityEngine;
using UnitTest;

public enum LootPrizeRarity {
    Invalid = 0,
    One = 1,
    Two = 2,
    Three = 3,
    Four = 4,
    Five = 5
};
