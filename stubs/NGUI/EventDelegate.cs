// Stand-in for NGUI's EventDelegate (a callback or a target's method by name, as the inspector sets them).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	public bool oneShot = false;
	Callback mCachedCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }

	public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	public void Set(Callback call)
	{
		mCachedCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mCachedCallback = null;
	}

	// Calls the target; false when there is nothing to call.
	public bool Execute()
	{
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		// Only a public or private method with no parameters is found here, walking up the base
		// types; NGUI's EventDelegate can also call methods that take parameters set in the
		// inspector.
		MethodInfo method = null;
		for (System.Type type = mTarget.GetType(); type != null && method == null; type = type.BaseType)
			method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
		if (method == null) return false;
		mCachedCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, method);
		mCachedCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { ++i; continue; }
			del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.mCachedCallback == callback) return d;
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev)) list.Add(ev);
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		return list.RemoveAll(d => d != null && d.mCachedCallback == callback) > 0;
	}
}
