// Stand-in for the studio framework's DebugUtils.
using UnityEngine;

public static class DebugUtils
{
	public static void Assert(bool condition, string message)
	{
		if (!condition) Debug.LogError("Assertion failed: " + message);
	}
}
