/*
 * Picks an item from a list at random, in proportion to each item's integer Weight.
 */
using System.Collections.Generic;
using UnityEngine;

public static class WeightedObjectHelper
{
  /// <summary>
  /// Negative weights count as zero, and an empty list or an all-zero list gives default(T). With
  /// weights 2, 0 and 3 the sum is 5; rolls 0 to 1 return the first item and rolls 2 to 4 the
  /// third.
  /// </summary>
  public static T get_random_object<T>(IList<T> objects) where T: IWeightedObject
  {
    if (objects.Count > 0)
    {
      int sum_of_preferences = 0;

      for (int ii = 0; ii < objects.Count; ++ii)
      {
        sum_of_preferences += Mathf.Max(objects[ii].Weight, 0);
      }

      if (sum_of_preferences == 0)
        return default(T);

      // The integer Random.Range excludes its maximum, so the roll runs from 0 to the sum minus
      // one.
      int random_weight = Random.Range(0, sum_of_preferences);

      for (int ii = 0; ii < objects.Count; ++ii)
      {
        random_weight -= Mathf.Max(objects[ii].Weight, 0);
        if (random_weight < 0)
        {
          return objects[ii];
        }
      }
    }

    return default(T);
  }

  public static T get_random_weighted_entry<T>(this IList<T> source)
    where T: IWeightedObject
  {
    return get_random_object(source);
  }
}
