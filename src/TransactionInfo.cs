using System.Collections.Generic;

// One purchase handed to a store platform.
public class TransactionInfo : ITransactionInfo
{
	public TransactionResult Status { get; set; }
	public IAPOffer Offer { get; set; }
	public string Error { get; set; }
	public Dictionary<string, string> AdditionalMetrics { get; set; }
}
