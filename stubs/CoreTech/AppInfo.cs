// Stand-in for the studio framework's AppInfo: the app's version ("major.minor") and revision, from Application.version.
using System.Globalization;
using UnityEngine;

public class AppInfo
{
	private static AppInfo s_instance;

	public float Version { get; private set; }
	public int Revision { get; private set; }

	public static AppInfo Instance { get { return s_instance ?? (s_instance = new AppInfo(Application.version)); } }

	private AppInfo(string version)
	{
		string[] parts = (version ?? string.Empty).Split('.');
		float major_minor;
		int revision;
		string head = parts.Length > 1 ? parts[0] + "." + parts[1] : parts[0];
		Version = float.TryParse(head, NumberStyles.Float, CultureInfo.InvariantCulture, out major_minor) ? major_minor : 0f;
		Revision = parts.Length > 2 && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out revision) ? revision : 0;
	}
}
