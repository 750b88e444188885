/*
 * Singleton that owns the active Joystick. on_world_setup creates one from the first prefab and
 * recenters it on every call. set_active_joystick swaps in another joystick and notifies
 * on_joystick_changed_event listeners.
 */
using UnityEngine;

public class JoystickManager : MonoBehaviourSingleton<JoystickManager>
{
	/// <summary>
	/// These static accessors go through Instance, so Awake must have run first.
	/// </summary>
	public static Joystick Current
	{
		get { return Instance.m_active_joystick; }
		private set { Instance.m_active_joystick = value; }
	}

	//=============================
	// Events
	//=============================
	public static event System.Action<Joystick> on_joystick_changed_event = null;

	//================================
	// Inspector Assigned
	//================================
	[SerializeField] private Joystick[] m_joystick_prefabs = null;

	//================================
	// Private Variables
	//================================
	private Joystick m_active_joystick = null;

	//==========================================
	// Functions
	//==========================================
	private void Awake()
	{
		Instance = this;
	}

	public void on_world_setup()
	{
		if (Current == null && m_joystick_prefabs != null && m_joystick_prefabs.Length > 0)
		{
			// Later calls reuse the existing joystick because Current is no longer null.
			var joystick = Instantiate(m_joystick_prefabs[0].gameObject) as GameObject;
			if (joystick != null)
			{
				Current = joystick.GetComponent<Joystick>();
			}
		}

		Current.center_joystick();
	}

	private void set_active_joystick(Joystick joystick)
	{
		Destroy(Current);
		Current = joystick;

		if (on_joystick_changed_event != null)
		{
			on_joystick_changed_event(Current);
		}
	}
}
