/*
 * Orders game items by weight, then display name, then object name. It also adds extension methods
 * that sort arrays and lists in place with that order, or gather child components ordered by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SortingHelper
{
    // sorting function
    public static int compare(ISortable a, ISortable b, SortType sort_type)
    {
        // Equal items give 0 at once, before any key is read.
        if (a.Equals(b))
        {
            return 0;
        }

        int comparison = 0;

        if (sort_type == SortType.Weight)
        {
            // Lower weight sorts first; ties fall through to display name, then object name.
            comparison = a.SortWeight.CompareTo(b.SortWeight);

            if (comparison == 0)
            {
                return compare(a, b, SortType.DisplayName);
            }

            return comparison;
        }

        if (sort_type == SortType.DisplayName)
        {
            // If either display name is null, the DisplayName case yields 0 with no tie-break,
            // because the ObjectName block below runs only for that sort type.
            if (a.DisplayName != null && b.DisplayName != null)
            {
                comparison = a.DisplayName.CompareTo(b.DisplayName);

                if (comparison == 0)
                {
                    return compare(a, b, SortType.ObjectName);
                }

                return comparison;
            }
        }

        if (sort_type == SortType.ObjectName)
        {
            if (a.ObjectName != null && b.ObjectName != null)
            {
                // Null object names also leave the result at 0.
                comparison = a.ObjectName.CompareTo(b.ObjectName);
            }
        }

        return comparison;
    }

    public static T[] get_sorted_component_list<T>(this GameObject obj, bool include_inactive = false) where T : Component
    {
        // Collects from the object and all its children, including inactive ones only when asked.
        T[] components = obj.GetComponentsInChildren<T>(include_inactive);
        Array.Sort<T>(components, delegate(T x, T y)
        {
            // Ordered by GameObject name with string.CompareTo, which is culture-aware.
            return x.name.CompareTo(y.name);
        });
        return components;
    }

    public static T[] get_sorted_component_list<T>(this MonoBehaviour script, bool include_inactive = false) where T : Component
    {
        return script.gameObject.get_sorted_component_list<T>(include_inactive);
    }

    public static void sort<T>(this T[] source, SortType sort_type) where T : ISortable
    {
        // None leaves the source in its current order.
        if (sort_type != SortType.None)
        {
            Array.Sort<T>(source, delegate(T x, T y)
            {
                return compare(x, y, sort_type);
            });
        }
    }

    public static void sort<T>(this List<T> source, SortType sort_type) where T : ISortable
    {
        if (sort_type != SortType.None)
        {
            source.Sort(delegate(T x, T y)
            {
                return compare(x, y, sort_type);
            });
        }
    }
}
