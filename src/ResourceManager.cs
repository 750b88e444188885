/*
 * Loads assets by looking up a ResourceID's path in ResourceRecords and passing it to
 * Resources.Load. Unload requests are batched so that only one UnloadUnusedAssets is queued per
 * frame.
 */
using UnityEngine;

/// <summary>
/// Loads resources named by ResourceID through Resources.
/// </summary>
public static class ResourceManager
{
	private static int s_unload_frame = -1;

	public static GameObject load_prefab(ResourceID resource_id)
	{
		return load<GameObject>(resource_id);
	}

	public static T load<T>(ResourceID resource_id) where T : Object
	{
		string path = ResourceRecords.Instance.get_path(resource_id);
		if (string.IsNullOrEmpty(path))
		{
			// An unknown or null ID has no path, so the caller gets null rather than a load
			// attempt.
			return null;
		}
		return Resources.Load<T>(path);
	}

	public static void unload_unused_assets_next_frame()
	{
		// Repeated requests within the same frame queue only one unload.
		if (s_unload_frame == Time.frameCount)
		{
			return;
		}
		s_unload_frame = Time.frameCount;
		if (MonoBehaviourSingleton<Main>.Instance != null)
		{
			GameHelper.wait_to_call(MonoBehaviourSingleton<Main>.Instance, unload_unused_assets, 0.0f, true);
		}
		else
		{
			// Without a Main instance to run the delayed call, it unloads at once.
			unload_unused_assets();
		}
	}

	private static void unload_unused_assets()
	{
		Resources.UnloadUnusedAssets();
	}
}
