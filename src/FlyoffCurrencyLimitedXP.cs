/*
 * Empty FlyoffPlayerResource subclass; only its type sets it apart.
 */
using UnityEngine;

public class FlyoffCurrencyLimitedXP : FlyoffPlayerResource
{
}
