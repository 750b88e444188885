/*
 * Empty FlyoffBinBoost subclass that keeps its BoostType value and particle handling.
 */
using UnityEngine;

public class FlyoffClawBoost : FlyoffBinBoost
{
}
