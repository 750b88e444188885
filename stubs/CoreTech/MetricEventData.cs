// Stand-in for the studio framework's metric event (name, up to three type levels, data and an optional value).
using System.Collections.Generic;

public class MetricEventData
{
	public string EventName { get; private set; }
	public string PrimaryType { get; private set; }
	public string SecondaryType { get; private set; }
	public string TertiaryType { get; private set; }
	public Dictionary<string, string> AdditionalData { get; private set; }
	public int? ValueInt { get; private set; }

	public bool HasEventValue { get { return ValueInt.HasValue && ValueInt.Value != int.MaxValue; } }
	public string ValueToString { get { return HasEventValue ? ValueInt.Value.ToString() : string.Empty; } }

	public MetricEventData(string event_name, string primary_type, Dictionary<string, string> additional_data = null)
		: this(event_name, primary_type, null, null, additional_data, null)
	{
	}

	public MetricEventData(string event_name, string primary_type, string secondary_type, Dictionary<string, string> additional_data = null)
		: this(event_name, primary_type, secondary_type, null, additional_data, null)
	{
	}

	public MetricEventData(string event_name, string primary_type, string secondary_type, string tertiary_type, Dictionary<string, string> additional_data, int? value)
	{
		EventName = event_name;
		PrimaryType = primary_type;
		SecondaryType = secondary_type;
		TertiaryType = tertiary_type;
		AdditionalData = additional_data;
		ValueInt = value;
	}
}
