/*
 * Lists claw bonus kinds: resource and boost rewards, a Random entry, then powers; Invalid is
 * zero.
 */
using UnityEngine;
using System;
using UnitTest;

public enum ClawBonusType : int
{
    Invalid = 0,
    PlayerResourceRandom,
    BoostResourceMultiplier,
    BoostMagnetClaw,
    BoostFastRope,

    Random,

    // POWERS
    PowerTornado,
    PowerSpawnUncommonLoot,
    PowerExplosion,
    PowerAcquisitionRandom,
    PowerLightning,
};
