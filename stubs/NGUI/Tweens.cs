// Stand-in for NGUI's TweenRotation, TweenScale, TweenAlpha and TweenColor.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	/// <summary>
	/// Always lerps each Euler angle; NGUI's TweenRotation can slerp the rotations instead when
	/// quaternionLerp is set.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(new Vector3(
			Mathf.Lerp(from.x, to.x, factor),
			Mathf.Lerp(from.y, to.y, factor),
			Mathf.Lerp(from.z, to.z, factor)));
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	public float value
	{
		get { return rect != null ? rect.alpha : 1f; }
		set { if (rect != null) rect.alpha = value; }
	}

	/// <summary>
	/// Only a UIRect is found here; NGUI's TweenAlpha also falls back to a SpriteRenderer or a
	/// material.
	/// </summary>
	UIRect rect
	{
		get
		{
			if (mRect == null) mRect = GetComponent<UIRect>();
			if (mRect == null) mRect = GetComponentInChildren<UIRect>();
			return mRect;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	public Color value
	{
		get { return widget != null ? widget.color : Color.white; }
		set { if (widget != null) widget.color = value; }
	}

	UIWidget widget
	{
		get
		{
			if (mWidget == null) mWidget = GetComponent<UIWidget>();
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
			return mWidget;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Color.Lerp(from, to, factor);
	}
}
