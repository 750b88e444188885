using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xsolla;

/// <summary>
/// In-game store.
/// </summary>
public class IAPManager : MonoBehaviour, IEnumerable, IEnumerable<IAPOffer> {

	// ========================
	// Static
	// ========================

	/// <summary>
	/// Name of the IAPManager asset.
	/// </summary>
	public static readonly string IAP_ASSET_NAME = "IAPManager";

	/// <summary>
	/// Path to the IAPManager asset.
	/// </summary>
	public static readonly string IAP_ASSET_PATH = "Assets/Resources/IAPManager.prefab";

	// If other IAP managers have the same name, Find's behavior is undefined.
	// Ensure naming conventions between IAPManagers are unique.
	private static readonly string IAP_MANAGER_NAME = "IAPManager";

	// Interval for the co-routine.
	private const float INIT_COROUTINE_CHECK_INTERVAL = 10f;

	// Tracking whether the player has made a purchase is used for ads suppression.
	private const string LIFETIME_PURCHASE_MADE_KEY = "LIFETIME_PURCHASE_MADE";

	private bool m_has_made_purchase_ever = false;
	private bool m_has_made_purchase_this_session = false;

	private bool m_is_manager_initialized = false;

	public ProductInfo allProductInfo;

	public event Action on_initialized_event;

	public event Action<string> on_purchase_failed_event;

	public event Action<string> on_purchase_initiated_event;

	public event Action<IAPOffer> on_purchase_successful_event;

	// ========================
	// Forwards
	// ========================

	[SerializeField]
	private string m_offer_spreadsheet_name = string.Empty;

	[SerializeField]
	private string m_sale_spreadsheet_name = string.Empty;

	private List<IAPOffer> m_offers = new List<IAPOffer>();

	private IIAPPlatform m_platform;

    private static IAPManager s_instance = null;

	// ========================
	// Methods
	// ========================

	// No custom construction.
	private IAPManager() { }

	IEnumerator IEnumerable.GetEnumerator() {
		return get_offer_enumerator();
	}

	private void Awake() {

		if (s_instance == null) {
			s_instance = this;
		}
		
		// Get all attached IAPOffer objects.
		var d_offers = GetComponents<IAPOffer>();
		m_offers.AddRange(d_offers);

		// Remember if the player has ever bought something.
		m_has_made_purchase_ever = PlayerPrefs.GetInt(LIFETIME_PURCHASE_MADE_KEY, 0) == 1;
		SessionManager.OnApplicationResumeEvent += on_resume_listener;

		DontDestroyOnLoad(gameObject);
	}

	public string[] get_all_offer_ids() {
		var ids = m_offers.Select(x => x.OfferID).ToArray();
		return ids;
	}

	public IAPOffer get_offer_by_name(string name) {
		var offer = m_offers.Find(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
		return offer;
	}

	public IAPOffer get_offer_by_offer_id(string id) {
		var offer = m_offers.Find(x => 
			x.OfferID.Equals(id, StringComparison.OrdinalIgnoreCase));
		return offer;
	}

	private IEnumerator<IAPOffer> get_offer_enumerator() {

		return m_offers.GetEnumerator();
	}

	public IEnumerator<IAPOffer> GetEnumerator() {
		return get_offer_enumerator();
	}

	private IEnumerator init_coroutine() {

		yield return null;
	}

	/// <summary>
	/// Starts initialization if it hasn't already begun.
	/// Can be called multiple times.
	/// </summary>
	public void initialize() {
		if (!m_is_manager_initialized) {
			m_is_manager_initialized = true;
			m_platform = CoreTech.Platforms.IsAmazon ? (IIAPPlatform)new IAPPlatformAmazon() : new IAPPlatformGoogle();
			m_platform.on_initialized_event += on_initialized_internal;
			m_platform.on_purchase_complete_event += on_purchase_successful_internal;
			m_platform.on_purchase_failed_event += on_purchase_failed_internal;
			m_platform.on_purchase_initiated_event += on_purchase_initiated_internal;
			m_platform.init();
		}
	}

	// Hands the offer to the store; the outcome comes back through the purchase events.
	public void make_purchase(IAPOffer offer) {
		if (m_platform == null || offer == null) {
			on_purchase_failed_internal("The store is not available");
		} else {
			m_platform.make_purchase(offer, null);
		}
	}

	private void on_initialized_internal() {
		if (on_initialized_event != null) {
			on_initialized_event();
		}
	}

	private void on_purchase_failed_internal(string reason) {
		if (on_purchase_failed_event != null) {
			on_purchase_failed_event(reason);
		}
	}

	private void on_purchase_initiated_internal(string sku) {
		if (on_purchase_initiated_event != null) {
			on_purchase_initiated_event(sku);
		}
	}

	private void on_purchase_successful_internal(IAPOffer offer) {

		offer.unlock();

		// Log transaction.
		m_has_made_purchase_this_session = true;
		set_made_purchase_ever_true_receiver();

		if (on_purchase_successful_event != null) {
			on_purchase_successful_event(offer);
		}
	}

	// Manages session state.
	private void on_resume_listener(bool new_session) {
		if (new_session) {
			m_has_made_purchase_this_session = false;
		}
	}

	// Starts or ends the sales attached to the store.
	public void process_sales() {
		SendMessage("process_sale_receiver", SendMessageOptions.DontRequireReceiver);
	}

	public void restore_transactions() {
		if (m_platform != null) {
			m_platform.restore_transactions();
		}
	}

	// Send message.
	private void set_made_purchase_ever_true_receiver() {
		if (MadePurchaseEver == false) {
			MadePurchaseEver = true;
		}
	}

	public bool Initialized {
		get {
			var i = m_platform != null && m_platform.Initialized;
			return i;
		}
	}

	public static IAPManager Instance {
		get {
			if (s_instance == null) {
				GameObject iap_manager_obj = GameObject.Find(IAP_MANAGER_NAME);

				if (iap_manager_obj == null) {
					iap_manager_obj = Instantiate(Resources.Load(IAP_ASSET_NAME)) as GameObject;
					iap_manager_obj.name = IAP_MANAGER_NAME;
				}

				s_instance = iap_manager_obj.GetComponent<IAPManager>();

				if (s_instance == null) {
					s_instance = iap_manager_obj.AddComponent<IAPManager>();
				}
			}

			return s_instance;
		}
	}

	/// <summary>
	/// Has the player ever made a purchase?
	/// </summary>
	public bool MadePurchaseEver {
		get {
			return m_has_made_purchase_ever;
		}
		private set {
			m_has_made_purchase_ever = value;

			if (m_has_made_purchase_ever) {
				PlayerPrefs.SetInt(LIFETIME_PURCHASE_MADE_KEY, 1);
			}
		}
	}

	/// <summary>
	/// Has the player made a purchase in the current session?
	/// </summary>
	public bool MadePurchaseThisSession => m_has_made_purchase_this_session;

	/// <summary>
	/// Gets the online spreadsheet name which contains IAP offer info.
	/// </summary>
	public string OfferSpreadsheetName {
		get {
			return m_offer_spreadsheet_name;
		}
	}

	public bool PurchaseInProgress {
		get {

			return m_platform != null && m_platform.OngoingTransaction != null;
		}
	}

	public bool ReadyForPurchases {
		get {
			if (Initialized) {
				return true;
			} else {
				return false;
			}
		}
	}

	/// <summary>
	/// Gets the online spreadsheet name which contains IAP offer timing info.
	/// </summary>
	public string SaleSpreadsheetName {
		get {
			return m_sale_spreadsheet_name;
		}
	}
}
