using System.Collections.Generic;

/// <summary>
/// Maps resource IDs to their paths under Resources. ID 0 names no resource.
/// </summary>
public class ResourceRecords
{
	private static ResourceRecords s_instance;

	private Dictionary<int, string> m_paths = new Dictionary<int, string>();
	private Dictionary<string, int> m_ids = new Dictionary<string, int>();

	public static ResourceRecords Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new ResourceRecords();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The ID recorded for the path, recording it under the next free ID when it is new.
	/// </summary>
	public ResourceID get_id(string path)
	{
		int id;
		if (!m_ids.TryGetValue(path, out id))
		{
			id = m_paths.Count + 1;
			m_paths[id] = path;
			m_ids[path] = id;
		}
		return new ResourceID(id);
	}

	public string get_path(ResourceID resource_id)
	{
		string path;
		if (resource_id == null || !m_paths.TryGetValue(resource_id.ID, out path))
		{
			return null;
		}
		return path;
	}
}
