using UnityEngine;

/// <summary>
/// A capsule in a machine; it can be spawned once its capsule type is unlocked.
/// </summary>
public abstract class LootCapsule : LootBase
{
	public abstract CapsuleType CapsuleType { get; }

	/// <summary>
	/// A capsule belongs to a machine and names its prefab.
	/// </summary>
	public virtual bool IsValid
	{
		get { return MachineType != MachineType.Invalid && ResourceID != null && ResourceID.ID != 0; }
	}

	public bool IsUnlocked
	{
		get
		{
			CapsuleManager manager = MonoBehaviourSingleton<CapsuleManager>.Instance;
			return manager != null && manager.is_unlocked(CapsuleType);
		}
	}
}
