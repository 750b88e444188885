// An ad network's rewarded video.
public interface IIncentivized
{
	void cache(string placement_alias);
	void on_pause();
	void on_quit();
	void on_unpause();
	void show(string placement_alias);
}
