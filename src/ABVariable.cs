// One tunable value: its A/B test key and the value the code ships with.
public abstract class ABVariable<T>
{
	private readonly T m_default;

	protected ABVariable(string key, T default_value)
	{
		Key = key;
		m_default = default_value;
	}

	public string Key { get; private set; }

	public T Value
	{
		get { return m_default; }
	}
}
