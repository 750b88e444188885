/// <summary>
/// Comparison kinds numbered from 0; Equals is an alias holding Equal's value 0.
/// </summary>
public enum CompareType
{
	Equal = 0,
	GreaterThan,
	GreaterThanOrEqual,
	LessThan,
	LessThanOrEqual,
	Equals = Equal,
}
