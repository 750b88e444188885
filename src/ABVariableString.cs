public class ABVariableString : ABVariable<string>
{
	public ABVariableString(string key, string default_value)
		: base(key, default_value)
	{
	}
}
