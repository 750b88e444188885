/*
 * Flyoff type with no members; it uses FlyoffBase behaviour unchanged.
 */
using UnityEngine;

public class FlyoffBinClaw : FlyoffBase
{
}
