/*
 * Extension helpers that pick one item from a list at random, with lower positive Utility values
 * more likely to be chosen.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UtilityHelper
{
  /// <summary>
  /// Returns the default value for a null or empty list, and returns the only item of a one-item
  /// list whatever its utility. Items with a utility of zero or below are never picked from longer
  /// lists.
  /// </summary>
  public static T get_random_object<T>(this IList<T> objects) where T: IUtilityObject
  {
    if (objects != null)
    {
      if (objects.Count <= 0)
        return default(T);

      if (objects.Count == 1)
        return objects[0];

      float min_utility = float.MaxValue;
      float max_utility = 0;

      for (int ii = 0; ii < objects.Count; ++ii)
      {
        if (objects[ii].Utility != 0)
        {
          min_utility = Mathf.Min(Mathf.Max(objects[ii].Utility, 0), min_utility);
          max_utility = Mathf.Max(objects[ii].Utility, max_utility);
        }
      }

      // Each positive item gets the weight offset minus its utility. For utilities 1 and 3, the
      // offset is 4 and the weights are 3 and 1, so the utility-1 item wins three times in four.
      float utility_offset = min_utility + max_utility;
      float sum_of_preferences = 0;

      for (int ii = 0; ii < objects.Count; ++ii)
      {
        if (objects[ii].Utility > 0)
        {
          sum_of_preferences += Mathf.Max(utility_offset - objects[ii].Utility, 0);
        }
      }

      if (sum_of_preferences <= 0)
        return default(T);

      // The float Random.Range includes both ends, so a roll of exactly 0 returns the first
      // positive item.
      float random_overlap = Random.Range(0, sum_of_preferences);

      for (int ii = 0; ii < objects.Count; ++ii)
      {
        float utility = Mathf.Max(objects[ii].Utility, 0);
        if (utility != 0)
        {
          random_overlap -= (utility_offset - utility);
          if (random_overlap <= 0)
          {
            return objects[ii];
          }
        }
      }
    }

    return default(T);
  }

  public static T get_random_utility_entry<T>(this IList<T> source) where T: IUtilityObject
  {
    return get_random_object(source);
  }
}
