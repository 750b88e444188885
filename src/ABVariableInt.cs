public class ABVariableInt : ABVariable<int>
{
	public ABVariableInt(string key, int default_value)
		: base(key, default_value)
	{
	}
}
