// Stand-in for the studio framework's CoroutineManager: runs coroutines for plain (non-Unity) objects.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
	private static CoroutineManager s_instance;

	private readonly Dictionary<KeyValuePair<object, string>, Coroutine> m_running = new Dictionary<KeyValuePair<object, string>, Coroutine>();

	public static CoroutineManager Instance { get { return SdkCallbacks.ensure(ref s_instance, "CoroutineManager"); } }

	/// Starts the routine under the owner and name, stopping one already running under them.
	public Coroutine start_coroutine(object owner, string name, IEnumerator routine)
	{
		KeyValuePair<object, string> key = new KeyValuePair<object, string>(owner, name);
		Coroutine running;
		if (m_running.TryGetValue(key, out running) && running != null)
		{
			StopCoroutine(running);
		}
		return m_running[key] = StartCoroutine(routine);
	}
}
