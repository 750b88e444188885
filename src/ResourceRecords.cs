using System.Collections.Generic;

/// <summary>
/// Maps resource IDs to their paths under Resources. An ID that was never recorded is its own path.
/// </summary>
public class ResourceRecords
{
	private static ResourceRecords s_instance;

	private Dictionary<string, string> m_paths = new Dictionary<string, string>();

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

	public void set_path(string id, string path)
	{
		m_paths[id] = path;
	}

	public string get_path(ResourceID resource_id)
	{
		if (resource_id == null || string.IsNullOrEmpty(resource_id.ID))
		{
			return null;
		}
		string path;
		return m_paths.TryGetValue(resource_id.ID, out path) ? path : resource_id.ID;
	}
}
