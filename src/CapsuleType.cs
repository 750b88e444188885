/*
 * Names capsule kinds, reserving zero for Invalid so an unset value reads as Invalid.
 */
using UnityEngine;
using UnitTest;

public enum CapsuleType : int
{
    Invalid = 0,
    Claw,
    Boost,
    Resource,
    MysteryReward,
}
