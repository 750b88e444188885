// Stand-in for NGUI's UIRoot and UIAnchor.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// Every enabled root.
	public static List<UIRoot> list = new List<UIRoot>();

	// The UI's height in virtual pixels, whatever the screen's.
	public int manualHeight = 720;

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
}

// Keeps the object at a side or corner of the screen.
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;

	protected virtual void Update()
	{
		Camera cam = UICamera.mainCamera;
		if (cam == null) return;
		float x = 0.5f, y = 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) x = 0f;
		else if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) x = 1f;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) y = 0f;
		else if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) y = 1f;
		Vector3 v = cam.ViewportToWorldPoint(new Vector3(x, y, 0f));
		Vector3 pos = transform.position;
		v.z = pos.z;
		transform.position = v;
	}
}
