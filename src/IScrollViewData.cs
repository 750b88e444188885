using UnityEngine;

// Basic interface for a data row in the ScrollViewOfBoxItems
public interface IScrollViewData: ISortable
{
    string IconName { get; }
}
