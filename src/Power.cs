/*
 * Power kinds and the ways a power is activated; activation names and values match the boost
 * activation list.
 */
using UnityEngine;
using UnitTest;

public enum PowerType : int
{
    Invalid = 0,

    // POWERS
    AcquisitionRandom,
    Tornado,
    ExplosiveGrabs,
    SpawnUncommonLoot,
    LightningStorm,
}
public enum PowerActivationType : int
{
    Capsule = 0,
    Shop,
    ClawBonus,
};
