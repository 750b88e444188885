public class ABVariableFloat : ABVariable<float>
{
	public ABVariableFloat(string key, float default_value)
		: base(key, default_value)
	{
	}
}
