using System.Collections.Generic;

// What a caller may read about a purchase while and after the store processes it.
public interface ITransactionInfo
{
	TransactionResult Status { get; }
	IAPOffer Offer { get; }
	string Error { get; }
	Dictionary<string, string> AdditionalMetrics { get; }
}
