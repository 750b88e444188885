public class ABVariableArrayFloat : ABVariable<float[]>
{
	public ABVariableArrayFloat(string key, float[] default_value)
		: base(key, default_value)
	{
	}
}
