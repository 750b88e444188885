/*
 * Defines boost kinds, with Invalid as zero, and the ways a boost can be activated.
 */
using UnityEngine;
using UnitTest;

public enum BoostType : int
{
    Invalid = 0,
    ResourceMultiplier,
    MagnetClaw,
    FastRope
};
public enum BoostActivationType : int
{
    Capsule = 0,
    Shop,
    ClawBonus,
};
