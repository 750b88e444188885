// A newer app version that the store offers.
public class VersionDetails
{
	public string Version { get; set; }
	public string ReleaseNotes { get; set; }
}
