/*
 * Stores a subsystem's data version under its save key plus "::SystemVersion": load reads it into
 * LoadedVersion, falling back to the current SystemVersion, and save always writes the current
 * one.
 */
using UnityEngine;

public abstract class MonoBehaviourSingletonVersioned<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
{
	protected abstract string SystemSaveKey { get; }

	public virtual int SystemVersion
	{
		get { return 0; }
	}

	public int LoadedVersion { get; private set; }

	private string get_version_save_key()
	{
		return SystemSaveKey + "::SystemVersion";
	}

	public virtual void load()
	{
		LoadedVersion = SaveSystem.get_int(get_version_save_key(), SystemVersion);
	}

	public virtual void save()
	{
		SaveSystem.set_int(get_version_save_key(), SystemVersion);
	}
}
