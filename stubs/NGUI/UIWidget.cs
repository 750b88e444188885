// Stand-in for NGUI's UIRect, UIWidget and UIDrawCall (widgets keep their colour, size, depth and pivot; nothing is drawn).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;

	UIPanel mPanel;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = Mathf.Max(2, value);
			if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = Mathf.Max(2, value);
			if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
		}
	}

	// Where the pivot sits within the widget, (0,0) bottom left to (1,1) top right.
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	// The panel that holds this widget.
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			return mPanel;
		}
	}

	// No draw calls are made by the stand-in.
	public UIDrawCall drawCall { get { return null; } }

	public void ParentHasChanged() { mPanel = null; }

	// Snaps the widget to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		transform.localScale = new Vector3(1f, 1f, transform.localScale.z);
		if ((mWidth & 1) == 1 && (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom)) ++mWidth;
		if ((mHeight & 1) == 1 && (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right)) ++mHeight;
	}
}

public class UIDrawCall : MonoBehaviour
{
	public int renderQueue;
}
