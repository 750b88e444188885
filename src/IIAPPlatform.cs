/*
 * A store is started with init and signals on_initialized_event. Each make_purchase returns
 * transaction info, and the purchase events report its start, completion or failure;
 * OngoingTransaction exposes the current one.
 */
using System;
using System.Collections.Generic;

// A store that sells the game's IAP offers.
public interface IIAPPlatform
{
	bool Initialized { get; }
	bool ReadyForPurchases { get; }
	ITransactionInfo OngoingTransaction { get; }

	event Action on_initialized_event;
	event Action<IAPOffer> on_purchase_complete_event;
	event Action<string> on_purchase_failed_event;
	event Action<string> on_purchase_initiated_event;

	void init();
	ITransactionInfo make_purchase(IAPOffer offer, Dictionary<string, string> extra_metrics);
	void restore_transactions();
}
