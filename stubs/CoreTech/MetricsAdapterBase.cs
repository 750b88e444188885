// Stand-in for the studio framework's MetricsAdapterBase: an analytics back end that Metrics feeds.
public abstract class MetricsAdapterBase
{
	public virtual bool can_send_event() { return true; }

	public abstract void init(string advertiser_id, bool new_player, bool test_mode);

	public virtual void set_user_id(string user_id) { }

	public abstract void track_event(MetricEventData event_data);
}
