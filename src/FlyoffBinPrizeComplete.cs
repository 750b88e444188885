/*
 * Empty FlyoffBinPrize subclass that inherits its particle handling unchanged.
 */
using UnityEngine;

public class FlyoffBinPrizeComplete : FlyoffBinPrize
{
}
