// An ad network's full-screen ad.
public interface IInterstitial
{
	void cache(string placement_alias);
	void on_pause();
	void on_quit();
	void on_unpause();
	void show(string placement_alias);
}
