// Stand-in for the studio framework's base of a metrics back end that Metrics hands its events to.
public abstract class MetricsAdapterBase
{
	public abstract bool can_send_event();
	public abstract void init(string advertiser_id, bool new_player, bool test_mode);
	public abstract void set_user_id(string user_id);
	public abstract void track_event(MetricEventData event_data);
}
