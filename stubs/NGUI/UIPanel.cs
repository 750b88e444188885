// Stand-in for NGUI's UIPanel (depth, alpha and the clipping region that scroll views move).
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	// Clipping region in the panel's space: centre (x, y) and size (z, w); size 0 clips nothing.
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

	bool clipped { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	// Size of the visible area: the clip region, else the screen in UI units.
	public float width { get { return clipped ? mClipRange.z : screen_size.x; } }
	public float height { get { return clipped ? mClipRange.w : screen_size.y; } }

	Vector2 screen_size
	{
		get
		{
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			float h = root != null ? root.manualHeight : Screen.height;
			return new Vector2(h * Screen.width / Mathf.Max(1f, Screen.height), h);
		}
	}

	// Corners of the visible area in world space: bottom left, top left, top right, bottom right.
	public Vector3[] worldCorners
	{
		get
		{
			float cx = mClipOffset.x + (clipped ? mClipRange.x : 0f);
			float cy = mClipOffset.y + (clipped ? mClipRange.y : 0f);
			float hw = width * 0.5f, hh = height * 0.5f;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(cx - hw, cy - hh, 0f),
				t.TransformPoint(cx - hw, cy + hh, 0f),
				t.TransformPoint(cx + hw, cy + hh, 0f),
				t.TransformPoint(cx + hw, cy - hh, 0f),
			};
		}
	}
}
