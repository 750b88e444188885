// Stand-in for the studio framework's NetworkStateManager: watches the device's internet reachability and reports changes.
using System;
using UnityEngine;

public class NetworkStateManager : MonoBehaviour
{
	private const float POLL_SECONDS = 1f;

	private static NetworkStateManager s_instance;
	private static Action<bool> s_connected_event;

	private bool m_connected;
	private float m_next_poll_time;

	/// The state found by the last poll (false before the first one).
	public static bool isConnected { get { return ensure().m_connected; } }

	/// Raised when the state changes, the first time when a connection is first found.
	public static event Action<bool> OnConnectedEvent { add { ensure(); s_connected_event += value; } remove { s_connected_event -= value; } }

	internal static NetworkStateManager ensure()
	{
		return SdkCallbacks.ensure(ref s_instance, "NetworkStateManager");
	}

	/// The framework comes up: no connection known, no login date yet.
	private void Awake()
	{
		NetworkTime.reset();
	}

	private void Update()
	{
		if (Time.realtimeSinceStartup < m_next_poll_time) return;
		m_next_poll_time = Time.realtimeSinceStartup + POLL_SECONDS;

		bool connected = Application.internetReachability != NetworkReachability.NotReachable;
		if (connected == m_connected) return;
		m_connected = connected;
		if (s_connected_event != null) s_connected_event(connected);
		if (connected) NetworkTime.on_connected();
	}
}
