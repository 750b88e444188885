public class ABVariableArrayInt : ABVariable<int[]>
{
	public ABVariableArrayInt(string key, int[] default_value)
		: base(key, default_value)
	{
	}
}
