// Stand-in for NGUI's UIGrid (places its children in cells on Reposition).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	[System.NonSerialized] public OnReposition onReposition;

	protected virtual void Start() { Reposition(); }

	// Lays the children out in sibling order, row by row (or column by column).
	public void Reposition()
	{
		Transform t = transform;
		int x = 0, y = 0;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf) continue;
			float depth = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		if (onReposition != null) onReposition();
	}
}
