// Stand-in for the way native SDKs hand their answers back to Unity: on the main thread, on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class SdkCallbacks : MonoBehaviour
{
	private static SdkCallbacks s_instance;
	private static readonly List<Action> s_queue = new List<Action>();

	/// Runs the action on the next frame.
	public static void post(Action action)
	{
		ensure<SdkCallbacks>(ref s_instance, "SdkCallbacks");
		s_queue.Add(action);
	}

	/// Makes the framework's hidden, scene-surviving object of type T if it is missing or destroyed.
	public static T ensure<T>(ref T instance, string name) where T : MonoBehaviour
	{
		if (instance == null)
		{
			GameObject game_object = new GameObject(name);
			DontDestroyOnLoad(game_object);
			instance = game_object.AddComponent<T>();
		}
		return instance;
	}

	private void Update()
	{
		Action[] batch = s_queue.ToArray();
		s_queue.Clear();
		foreach (Action action in batch)
		{
			action();
		}
	}
}
