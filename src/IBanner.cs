// An ad network's banner.
public interface IBanner
{
	void disable();
	bool enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in);
	void hide();
	void next();
	void show();
}
