/*
 * Plain IWeightedObject holding a settable integer weight.
 */
using UnityEngine;

public class WeightedObject : IWeightedObject
{
  public WeightedObject(int weight)
  {
    Weight = weight;
  }

  public int Weight { get; set; }
}
