/*
 * Base for powers: activate raises the static on_power_activated_event with the power and
 * activation type, while load, save and on_setup are empty hooks for subclasses.
 */
using UnityEngine;

public abstract class PowerBase : MonoBehaviour
{
	[SerializeField] private string m_display_name;

	public static event System.Action<PowerBase, PowerActivationType> on_power_activated_event;

	public abstract PowerType PowerType { get; }

	public virtual void activate(PowerActivationType type, int level)
	{
		if (PowerBase.on_power_activated_event != null)
		{
			PowerBase.on_power_activated_event(this, type);
		}
	}

	public virtual void load()
	{
	}

	public virtual void on_setup()
	{
	}

	public virtual void save()
	{
	}

	public string DisplayName
	{
		get
		{
			return m_display_name;
		}
	}
}
