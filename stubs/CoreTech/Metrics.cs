// Stand-in for the studio framework's Metrics: global event data and the fan-out of events to the analytics adapters.
using System;
using System.Collections.Generic;
using System.Linq;

public class Metrics
{
	private readonly List<MetricsAdapterBase> m_adapters = new List<MetricsAdapterBase>();
	private readonly Queue<MetricEventData> m_pending = new Queue<MetricEventData>();
	private bool m_initialized;
	private bool m_opt_out;

	public Dictionary<string, string> GlobalEventData { get; private set; } = new Dictionary<string, string>();

	public string GlobalEventDataJsonString { get { return GlobalEventData.to_json(); } }

	/// Creates and starts every adapter the game holds (each concrete MetricsAdapterBase), then sends the
	/// events tracked before; an opted-out player sends nothing.
	public static void initialize(string advertiser_id, bool new_player, bool opt_out)
	{
		Metrics metrics = Singleton<Metrics>.Instance;
		if (metrics.m_initialized) return;
		metrics.m_initialized = true;
		metrics.m_opt_out = opt_out;
		if (!opt_out)
		{
			IEnumerable<Type> types = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
				.Where(t => t.IsSubclassOf(typeof(MetricsAdapterBase)) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
			foreach (Type type in types)
			{
				MetricsAdapterBase adapter = (MetricsAdapterBase)Activator.CreateInstance(type);
				adapter.init(advertiser_id, new_player, false);
				metrics.m_adapters.Add(adapter);
			}
		}
		while (metrics.m_pending.Count > 0)
		{
			track_event(metrics.m_pending.Dequeue());
		}
	}

	public static void track_event(MetricEventData event_data)
	{
		Metrics metrics = Singleton<Metrics>.Instance;
		if (!metrics.m_initialized)
		{
			metrics.m_pending.Enqueue(event_data);
			return;
		}
		if (metrics.m_opt_out) return;
		foreach (MetricsAdapterBase adapter in metrics.m_adapters)
		{
			if (adapter.can_send_event())
			{
				adapter.track_event(event_data);
			}
		}
	}

	public static void add_global_event_data(string key, string value)
	{
		Singleton<Metrics>.Instance.GlobalEventData[key] = value;
	}
}
