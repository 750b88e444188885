/*
 * Contract for scroll view items: expose data, fill from an object, redraw.
 */
using UnityEngine;

public abstract class WidgetScrollable : MonoBehaviour
{
	public abstract IScrollViewData Data {	get; }	
	public abstract void populate(object data);
	public abstract void refresh();
}
