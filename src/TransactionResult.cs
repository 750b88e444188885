/// <summary>
/// A new TransactionInfo's Status starts at Ongoing, the zero value; Successful and Failed follow.
/// </summary>
public enum TransactionResult
{
	Ongoing,
	Successful,
	Failed,
}
