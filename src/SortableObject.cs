/*
 * Sort keys and the contracts supplying them: names and a sort weight, plus a separate weight.
 */
using UnityEngine;

public enum SortType : int
{
    None = 0,
    DisplayName,
    ObjectName,
    Weight,
}

public interface ISortable
{
    string DisplayName { get; }
    string ObjectName { get; }
    int SortWeight { get; }
}

public interface IWeightedObject
{
    int Weight { get; }
}
