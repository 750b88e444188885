// Stand-in for the studio framework's MetricEventData: one analytics event (name, up to three types, data, value).
using System.Collections.Generic;

public class MetricEventData
{
	public string EventName { get; private set; }
	public string PrimaryType { get; private set; }
	public string SecondaryType { get; private set; }
	public string TertiaryType { get; private set; }
	public Dictionary<string, string> AdditionalData { get; private set; }
	public int? ValueInt { get; private set; }

	public bool HasEventValue { get { return ValueInt.HasValue; } }
	public string ValueToString { get { return ValueInt.HasValue ? ValueInt.Value.ToString() : string.Empty; } }

	public MetricEventData(string event_name, string primary_type, string secondary_type = null, string tertiary_type = null,
		Dictionary<string, string> additional_data = null, int? value = null)
	{
		EventName = event_name;
		PrimaryType = primary_type;
		SecondaryType = secondary_type;
		TertiaryType = tertiary_type;
		AdditionalData = additional_data;
		ValueInt = value;
	}

	public MetricEventData(string event_name, string primary_type, Dictionary<string, string> additional_data)
		: this(event_name, primary_type, null, null, additional_data) { }

	public MetricEventData(string event_name, string primary_type, string secondary_type, Dictionary<string, string> additional_data)
		: this(event_name, primary_type, secondary_type, null, additional_data) { }
}
