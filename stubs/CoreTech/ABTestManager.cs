// Stand-in for the studio framework's A/B test service: the user attributes it is told and the A/B variables.
using System.Collections.Generic;

public class ABTestManager
{
	private static ABTestManager s_instance;

	private readonly Dictionary<string, object> m_user_attributes = new Dictionary<string, object>();

	public static ABTestManager Instance { get { return s_instance ?? (s_instance = new ABTestManager()); } }

	public void set_user_attributes(Dictionary<string, object> attributes)
	{
		foreach (KeyValuePair<string, object> pair in attributes)
		{
			m_user_attributes[pair.Key] = pair.Value;
		}
	}
}

/// An A/B-tunable value: a dotted key and the value the code ships with. No A/B service answers here, so the
/// value stays the shipped one.
public class ABVariable<T>
{
	public string Key { get; private set; }

	public T Value { get; private set; }

	public ABVariable(string key, T default_value)
	{
		Key = key;
		Value = default_value;
	}
}

public class ABVariableInt : ABVariable<int> { public ABVariableInt(string key, int value) : base(key, value) { } }

public class ABVariableFloat : ABVariable<float> { public ABVariableFloat(string key, float value) : base(key, value) { } }

public class ABVariableBool : ABVariable<bool> { public ABVariableBool(string key, bool value) : base(key, value) { } }

public class ABVariableString : ABVariable<string> { public ABVariableString(string key, string value) : base(key, value) { } }

public class ABVariableArrayInt : ABVariable<int[]> { public ABVariableArrayInt(string key, int[] value) : base(key, value) { } }

public class ABVariableArrayFloat : ABVariable<float[]> { public ABVariableArrayFloat(string key, float[] value) : base(key, value) { } }
