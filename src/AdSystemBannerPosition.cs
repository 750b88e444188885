/// <summary>
/// Banner placement, passed to the plugin as its int value: Top 0, Bottom 1.
/// </summary>
public enum AdSystemBannerPosition
{
	Top,
	Bottom,
}
