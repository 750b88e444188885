// Stand-in for NGUI's UIScrollView, SpringPanel and UICenterOnChild (the panel moves, its clip offset follows).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Movement movement = Movement.Horizontal;
	/// <summary>
	/// Never read here: a drag stops dead where it ends, while NGUI adds momentum and springs the
	/// view back inside its bounds.
	/// </summary>
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;

	bool mPressed;
	UIPanel mPanel;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }
	public bool isDragging { get { return mPressed; } }
	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

	// Moves the view by a local offset, keeping the clipped area where it was.
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
	}

	protected virtual void OnPress(bool pressed)
	{
		if (!enabled) return;
		mPressed = pressed;
		if (pressed)
		{
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f));
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	[System.NonSerialized] public OnFinished onFinished;

	protected virtual void Update()
	{
		// Scaled time drives the spring here, so a time scale of zero halts it; NGUI's SpringPanel
		// advances by unscaled real time.
		AdvanceTowardsPosition(Time.deltaTime);
	}

	// Springs the panel towards the target over the time given (a second reaches it).
	public void AdvanceTowardsPosition(float delta)
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = before;
		int steps = Mathf.RoundToInt(Mathf.Min(delta, 1f) * 1000f);
		float lerp = 0.001f * strength;
		for (int i = 0; i < steps; ++i) after = Vector3.Lerp(after, target, lerp);

		bool finished = false;
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
			finished = true;
		}
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);

		if (finished && onFinished != null)
		{
			current = this;
			try { onFinished(); }
			finally { current = null; }
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>
/// Centres only when CenterOn is called; NGUI's UICenterOnChild also recentres on the nearest child
/// after a drag.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	[System.NonSerialized] public SpringPanel.OnFinished onFinished;
	[System.NonSerialized] public OnCenterCallback onCenter;

	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	// Springs the scroll view so that the child sits in the middle of its panel.
	public void CenterOn(Transform target)
	{
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (target == null || view == null || view.panel == null) return;
		Transform panel_trans = view.transform;
		UIPanel panel = view.panel;
		Vector3 cp = panel_trans.InverseTransformPoint(target.position);
		Vector3 cc = new Vector3(panel.clipOffset.x + panel.baseClipRegion.x, panel.clipOffset.y + panel.baseClipRegion.y, 0f);
		Vector3 offset = cp - cc;
		if (!view.canMoveHorizontally) offset.x = 0f;
		if (!view.canMoveVertically) offset.y = 0f;
		offset.z = 0f;

		mCenteredObject = target.gameObject;
		SpringPanel.Begin(panel_trans.gameObject, panel_trans.localPosition - offset, springStrength).onFinished = onFinished;
		if (onCenter != null) onCenter(mCenteredObject);
	}
}
