/*
 * Wraps the IAPManager singleton in a static API. The first use of IAPManagerInstance caches the
 * manager and calls init, which hooks the manager's four events to private listeners and then
 * calls initialize. Each listener raises the matching static event of this class, and the
 * initialized listener also sets PluginInitialized. get_offer and is_on_sale choose between a base
 * offer and another named offer according to OfferEnabled, and process_sales updates IsSaleActive.
 */
using UnityEngine;

public static class IAPHelper
{
    // Conditional events

	public static event System.Action on_initialized_event;
	public static event System.Action<string> on_purchase_failed_event;
	public static event System.Action<string> on_purchase_initiated_event;
	public static event System.Action<IAPOffer> on_purchase_successful_event;

	// Backing Fields

	public static bool IsSaleActive { get; private set; }
	public static bool PluginInitialized { get; private set; }
	
	private static IAPManager m_iap_manager_instance = null;

    // Functions

	public static IAPOffer get_offer(string offer_name, string override_name)
	{
		// Returns the base offer if it is enabled, otherwise the offer named by override_name when
		// one is given. Example: base disabled and override not found gives null.
		IAPOffer iap_offer = IAPManagerInstance.get_offer_by_name(offer_name);
		
		if (iap_offer == null)
		{
			return null;
		}

		if (!iap_offer.OfferEnabled && !string.IsNullOrEmpty(override_name))
		{
			iap_offer = IAPManagerInstance.get_offer_by_name(override_name);
		}
		
		return iap_offer;
	}
	
	private static void init(IAPManager iap_manager)
	{
		// These handlers are added each time init runs, and init runs only when the cached
		// instance is null.
		iap_manager.on_initialized_event += () => on_initialized_listener();
		iap_manager.on_purchase_successful_event += (offer) => on_purchase_successful_listener(offer);
		iap_manager.on_purchase_failed_event += (reason) => on_purchase_failed_listener(reason);
		iap_manager.on_purchase_initiated_event += (sku) => on_purchase_initiated_listener(sku);

		iap_manager.initialize();
	}

	public static bool is_on_sale(string offer_name, string sale_name)
	{
		// True only when the base offer exists and is disabled while the sale offer exists and is
		// enabled.
		IAPOffer iap_offer = IAPManagerInstance.get_offer_by_name(offer_name);

		if (iap_offer == null || iap_offer.OfferEnabled)
		{
			return false;
		}

		iap_offer = string.IsNullOrEmpty(sale_name) ? null : IAPManagerInstance.get_offer_by_name(sale_name);

		return (iap_offer != null && iap_offer.OfferEnabled);
	}
	
	private static void on_initialized_listener()
	{
		IAPHelper.PluginInitialized = true;
        // Copy to a local so the event that is null-checked is the one invoked.
        System.Action on_initialized_event_temp = on_initialized_event;
        if (on_initialized_event_temp != null)
		{
            on_initialized_event_temp();
        }
	}
	
	private static void on_purchase_failed_listener(string reason)
	{
        System.Action<string> on_purchase_failed_event_temp = on_purchase_failed_event;

        if (on_purchase_failed_event_temp != null)
		{
            on_purchase_failed_event_temp(reason);
        }
	}
	
	private static void on_purchase_initiated_listener(string sku)
	{
        System.Action<string> on_purchase_initiated_event_temp = on_purchase_initiated_event;

        if (on_purchase_initiated_event_temp != null)
		{
            on_purchase_initiated_event_temp(sku);
        }
	}
	
	private static void on_purchase_successful_listener(IAPOffer offer)
	{
        System.Action<IAPOffer> on_purchase_successful_event_temp = on_purchase_successful_event;

        if (on_purchase_successful_event_temp != null)
        {
            on_purchase_successful_event_temp(offer);
        }
	}
	
	public static void process_sales()
	{
		IAPManagerInstance.process_sales();
		// Set after the manager has processed sales, from the remaining time of the premium
		// currency sale.
		IsSaleActive = SaleCurrencyPremiumBase.TimeRemainingSeconds > 0;
	}
	
	public static void restore_transactions()
	{
		IAPManagerInstance.restore_transactions();
	}

	// Properties
	
	private static IAPManager IAPManagerInstance
	{
		get
		{
			// Lazy setup: the first access stores the singleton and wires its events before any
			// call is passed on.
			if (m_iap_manager_instance == null)
			{
				m_iap_manager_instance = IAPManager.Instance;
				init(m_iap_manager_instance);
			}
			
			return m_iap_manager_instance;
		}
	}
}
