// Stand-in for NGUI's UITweener (tweens run over time from Update and fire onFinished when done).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mDelayLeft = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	// How much the factor moves per second, signed by the direction of play.
	public float amountPerDelta
	{
		get
		{
			if (duration == 0f) return 1000f;
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(1f / duration) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	protected virtual void Start() { Update(); }

	protected void Update()
	{
		// Always scaled time, so a time scale of zero freezes the tween; NGUI's UITweener uses
		// real time when ignoreTimeScale is set, as it is by default.
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
			delta = 0f;
		}
		else if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		if (mDelayLeft > 0f) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onFinished);
				current = null;
			}
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// The factor goes on unshaped; NGUI's Sample first bends it by the tween's method and
	/// animation curve.
	/// </summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle()
	{
		if (mFactor > 0f) mAmountPerDelta = -amountPerDelta;
		else mAmountPerDelta = Mathf.Abs(amountPerDelta);
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	// Finds or adds the tween on the object and starts it from the beginning.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
