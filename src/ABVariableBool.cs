public class ABVariableBool : ABVariable<bool>
{
	public ABVariableBool(string key, bool default_value)
		: base(key, default_value)
	{
	}
}
