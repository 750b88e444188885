/*
 * FlyoffBinPrize subclass that adds a publicly settable BoostType value.
 */
using UnityEngine;

public class FlyoffBinBoost : FlyoffBinPrize
{
  public BoostType BoostType { get; set; }
}
