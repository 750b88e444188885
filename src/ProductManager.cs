/*
 * Holds four product catalogs found among this object's child components: standard boosts,
 * standard limited-currency, IAP limited-currency and IAP premium-currency. It answers lookups,
 * pricing and purchase-count queries over them. on_setup must run first: it fills the arrays, runs
 * each product's own setup, sorts each array by weight and subscribes to the sale and purchase
 * events. Until then every array is null, and the Array-based lookups throw. load and save pass
 * straight through to each product. The event listeners keep two saved values: how many premium
 * sales ended without a premium IAP purchase, and whether the current sale was used.
 */
using System;

public class ProductManager : MonoBehaviourSingleton<ProductManager>
{
	/// <summary>
	/// Keys for SaveSystem; changing either string makes the getters below fall back to their
	/// defaults for existing saves.
	/// </summary>
	private const string NUM_SALES_IGNORED_SAVE_KEY = "ProductManager::NumSalesIgnored";

	private const string UTILIZED_LAST_SALE_SAVE_KEY = "ProductManager::UtilizedLastSale";

	private ProductIAPCurrencyLimited[] m_products_iap_currency_limited;

	private ProductIAPCurrencyPremium[] m_products_iap_currency_premium;

	private ProductStandardBoost[] m_products_standard_boost;

	private ProductStandardCurrencyLimited[] m_products_standard_currency_limited;

	/// <summary>
	/// Read from SaveSystem on every access and defaulting to 0, so the ++ in the sale-ended
	/// listener is a read followed by a write.
	/// </summary>
	public int NumSalesIgnored
	{
		get
		{
			return SaveSystem.get_int(NUM_SALES_IGNORED_SAVE_KEY, 0);
		}
		private set
		{
			SaveSystem.set_int(NUM_SALES_IGNORED_SAVE_KEY, value);
		}
	}

	/// <summary>
	/// Defaults to false when nothing is saved, so before any sale has started this reads as an
	/// unused sale.
	/// </summary>
	public bool UtilizedLastSale
	{
		get
		{
			return SaveSystem.get_bool(UTILIZED_LAST_SALE_SAVE_KEY, false);
		}
		private set
		{
			SaveSystem.set_bool(UTILIZED_LAST_SALE_SAVE_KEY, value);
		}
	}

	public ProductStandardBoost[] ProductsStandardBoost
	{
		get
		{
			return m_products_standard_boost;
		}
	}

	public ProductStandardCurrencyLimited[] ProductsStandardCurrencyLimited
	{
		get
		{
			return m_products_standard_currency_limited;
		}
	}

	public ProductIAPCurrencyLimited[] ProductsIAPCurrencyLimited
	{
		get
		{
			return m_products_iap_currency_limited;
		}
	}

	/// <summary>
	/// Splits the premium array by enum order: variants at or after PackOne count as packs, the
	/// ones before it appear in ProductsIAPCurrencyPremium; each access allocates a new array.
	/// </summary>
	public ProductIAPCurrencyPremium[] ProductsIAPCurrencyPremiumPack
	{
		get
		{
			return Array.FindAll(m_products_iap_currency_premium, (ProductIAPCurrencyPremium x) => x.ProductVariant >= ProductIAPCurrencyPremium.Variant.PackOne);
		}
	}

	public ProductIAPCurrencyPremium[] ProductsIAPCurrencyPremium
	{
		get
		{
			return Array.FindAll(m_products_iap_currency_premium, (ProductIAPCurrencyPremium x) => x.ProductVariant < ProductIAPCurrencyPremium.Variant.PackOne);
		}
	}

	public ProductIAPCurrencyPremium[] ProductsIAPCurrencyPremiumOnSale
	{
		get
		{
			return Array.FindAll(m_products_iap_currency_premium, (ProductIAPCurrencyPremium x) => x.IsOnSale);
		}
	}

	/// <summary>
	/// Only the two IAP catalogs are checked, so purchases of standard products bought with in-game
	/// currency never make this true.
	/// </summary>
	public bool HasPurchasedProductIAP
	{
		get
		{
			if (Array.Find(m_products_iap_currency_limited, (ProductIAPCurrencyLimited x) => x.NumPurchases > 0) != null)
			{
				return true;
			}
			return Array.Find(m_products_iap_currency_premium, (ProductIAPCurrencyPremium x) => x.NumPurchases > 0) != null;
		}
	}

	/// <summary>
	/// Sets the singleton at Awake, before on_setup has filled any catalog.
	/// </summary>
	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Per-unit price derived from store prices for the two currencies; any other resource type
	/// yields 0.
	/// </summary>
	public float calculate_price_per_currency(PlayerResourceType player_resource_type)
	{
		if (player_resource_type == PlayerResourceType.CurrencyLimited)
		{
			return calculate_price_per_currency_limited();
		}
		if (player_resource_type == PlayerResourceType.CurrencyPremium)
		{
			return calculate_price_per_currency_premium();
		}
		return 0f;
	}

	public float calculate_price_per_currency_limited()
	{
		// When the ABVariables flag offers limited currency as an IAP, its variant One sets the
		// rate; otherwise the rate is derived from the in-game exchange below.
		if (ABVariables.IAP_CURRENCY_LIMITED_AVAILABILITY.Value)
		{
			ProductIAPCurrencyLimited product = get_product(ProductIAPCurrencyLimited.Variant.One);
			return calculate_price_per_product_iap(product);
		}
		ProductStandardCurrencyLimited product2 = get_product(ProductStandardCurrencyLimited.Variant.One);
		if (product2 != null && product2.Amount != 0)
		{
			// Treats the standard product's price as premium currency: 10 premium for 500 limited,
			// with premium at 0.02 each, gives 10 / 500 * 0.02 = 0.0004; a missing product or zero
			// Amount gives 0.
			return (float)product2.Price.ChangeAmount / (float)product2.Amount * calculate_price_per_currency_premium();
		}
		return 0f;
	}

	public float calculate_price_per_currency_premium()
	{
		// Variant One of the premium IAPs is the reference rate; if it is absent the helper
		// returns 0.
		ProductIAPCurrencyPremium product = get_product(ProductIAPCurrencyPremium.Variant.One);
		return calculate_price_per_product_iap(product);
	}

	private float calculate_price_per_product_iap(ProductIAP product)
	{
		if (product == null || product.Amount == 0)
		{
			return 0f;
		}
		// In the editor a fixed 1.99 replaces DisplayPrice, so a 100-unit product reads as 0.0199
		// per unit.
		if (UnityEngine.Application.isEditor)
		{
			return 1.99f / (float)product.Amount;
		}
		// float.TryParse uses the current culture and no currency style, so a display string such
		// as one with a currency symbol fails and the rate becomes 0.
		if (!float.TryParse(product.DisplayPrice, out float result))
		{
			return 0f;
		}
		// A DisplayPrice of "4.99" on a 500-unit product gives 4.99 / 500 = 0.00998.
		return result / (float)product.Amount;
	}

	/// <summary>
	/// T must be one of the four catalog types; the scan keeps the product with the latest
	/// LastPurchaseDate.
	/// </summary>
	public T get_last_product_purchased<T>() where T : ProductBase
	{
		T[] array = get_products<T>();
		T val = null;
		T[] array2 = array;
		foreach (T val2 in array2)
		{
			// The strict comparison keeps the earlier product in the weight-sorted array when two
			// dates are equal.
			if (null == val || val2.LastPurchaseDate > val.LastPurchaseDate)
			{
				val = val2;
			}
		}
		// A default DateTime means no product of this type was ever bought, so null is returned
		// instead of an arbitrary product.
		if (null == val || val.LastPurchaseDate.Equals(default(DateTime)))
		{
			return null;
		}
		return val;
	}

	public float get_limited_currency_amount_multiplier(ProductIAPCurrencyLimited.Variant variant)
	{
		// Variant Invalid, or any value without a case, gives a neutral multiplier of 1.
		switch (variant)
		{
		case ProductIAPCurrencyLimited.Variant.One:
			return ABVariables.CURRENCY_LIMITED_VARIANT_1_AMOUNT_MULTIPLIER.Value;
		case ProductIAPCurrencyLimited.Variant.Two:
			return ABVariables.CURRENCY_LIMITED_VARIANT_2_AMOUNT_MULTIPLIER.Value;
		case ProductIAPCurrencyLimited.Variant.Three:
			return ABVariables.CURRENCY_LIMITED_VARIANT_3_AMOUNT_MULTIPLIER.Value;
		case ProductIAPCurrencyLimited.Variant.Four:
			return ABVariables.CURRENCY_LIMITED_VARIANT_4_AMOUNT_MULTIPLIER.Value;
		case ProductIAPCurrencyLimited.Variant.Five:
			return ABVariables.CURRENCY_LIMITED_VARIANT_5_AMOUNT_MULTIPLIER.Value;
		case ProductIAPCurrencyLimited.Variant.Six:
			return ABVariables.CURRENCY_LIMITED_VARIANT_6_AMOUNT_MULTIPLIER.Value;
		default:
			return 1f;
		}
	}

	/// <summary>
	/// Same multiplier table as the IAP overload, so a standard and an IAP product with the same
	/// variant number scale their amounts identically.
	/// </summary>
	public float get_limited_currency_amount_multiplier(ProductStandardCurrencyLimited.Variant variant)
	{
		switch (variant)
		{
		case ProductStandardCurrencyLimited.Variant.One:
			return ABVariables.CURRENCY_LIMITED_VARIANT_1_AMOUNT_MULTIPLIER.Value;
		case ProductStandardCurrencyLimited.Variant.Two:
			return ABVariables.CURRENCY_LIMITED_VARIANT_2_AMOUNT_MULTIPLIER.Value;
		case ProductStandardCurrencyLimited.Variant.Three:
			return ABVariables.CURRENCY_LIMITED_VARIANT_3_AMOUNT_MULTIPLIER.Value;
		case ProductStandardCurrencyLimited.Variant.Four:
			return ABVariables.CURRENCY_LIMITED_VARIANT_4_AMOUNT_MULTIPLIER.Value;
		case ProductStandardCurrencyLimited.Variant.Five:
			return ABVariables.CURRENCY_LIMITED_VARIANT_5_AMOUNT_MULTIPLIER.Value;
		case ProductStandardCurrencyLimited.Variant.Six:
			return ABVariables.CURRENCY_LIMITED_VARIANT_6_AMOUNT_MULTIPLIER.Value;
		default:
			return 1f;
		}
	}

	public ProductIAPCurrencyLimited get_product(ProductIAPCurrencyLimited.Variant variant)
	{
		// Returns the first match in weight-sorted order, or null when no product has that
		// variant.
		return Array.Find(m_products_iap_currency_limited, (ProductIAPCurrencyLimited x) => x.ProductVariant == variant);
	}

	public ProductIAPCurrencyPremium get_product(ProductIAPCurrencyPremium.Variant variant)
	{
		return Array.Find(m_products_iap_currency_premium, (ProductIAPCurrencyPremium x) => x.ProductVariant == variant);
	}

	public ProductStandardCurrencyLimited get_product(ProductStandardCurrencyLimited.Variant variant)
	{
		return Array.Find(m_products_standard_currency_limited, (ProductStandardCurrencyLimited x) => x.ProductVariant == variant);
	}

	public ProductStandardBoost get_product(BoostType type, PlayerResourceType resource_type)
	{
		// ProductStandardBoost.Price always reports CurrencyPremium, so only that resource type
		// can find a match.
		return Array.Find(m_products_standard_boost, (ProductStandardBoost x) => x.BoostType == type && x.Price.ResourceType == resource_type);
	}

	private T[] get_products<T>() where T : ProductBase
	{
		// Maps T to its catalog; any other type gives null.
		if (typeof(T) == typeof(ProductStandardBoost))
		{
			// The detour through object lets the concrete array be returned as T[] without a
			// compile-time conversion.
			return (object)m_products_standard_boost as T[];
		}
		if (typeof(T) == typeof(ProductStandardCurrencyLimited))
		{
			return (object)m_products_standard_currency_limited as T[];
		}
		if (typeof(T) == typeof(ProductIAPCurrencyLimited))
		{
			return (object)m_products_iap_currency_limited as T[];
		}
		if (typeof(T) == typeof(ProductIAPCurrencyPremium))
		{
			return (object)m_products_iap_currency_premium as T[];
		}
		return null;
	}

	public void load()
	{
		// Each product restores its own saved state; the catalogs must already be filled by
		// on_setup.
		Array.ForEach(m_products_standard_boost, delegate(ProductStandardBoost x)
		{
			x.load();
		});
		Array.ForEach(m_products_standard_currency_limited, delegate(ProductStandardCurrencyLimited x)
		{
			x.load();
		});
		Array.ForEach(m_products_iap_currency_limited, delegate(ProductIAPCurrencyLimited x)
		{
			x.load();
		});
		Array.ForEach(m_products_iap_currency_premium, delegate(ProductIAPCurrencyPremium x)
		{
			x.load();
		});
	}

	/// <summary>
	/// Sums NumPurchases over the catalog matching T; an unrecognised T leaves array null and
	/// returns 0.
	/// </summary>
	public int num_purchases<T>() where T : ProductBase
	{
		int result = 0;
		ProductBase[] array = null;
		if (typeof(T) == typeof(ProductStandardBoost))
		{
			// Array covariance lets each concrete product array be read through a ProductBase[]
			// reference.
			array = m_products_standard_boost;
		}
		else if (typeof(T) == typeof(ProductStandardCurrencyLimited))
		{
			array = m_products_standard_currency_limited;
		}
		else if (typeof(T) == typeof(ProductIAPCurrencyLimited))
		{
			array = m_products_iap_currency_limited;
		}
		else if (typeof(T) == typeof(ProductIAPCurrencyPremium))
		{
			array = m_products_iap_currency_premium;
		}
		if (array != null)
		{
			ProductBase[] array2 = array;
			foreach (ProductBase productBase in array2)
			{
				result += productBase.NumPurchases;
			}
		}
		return result;
	}

	/// <summary>
	/// Example: with two sales already ignored, a sale ending with no premium purchase raises the
	/// count to 3, while a used sale resets it to 0.
	/// </summary>
	private void on_currency_premium_sale_ended_listener()
	{
		if (!UtilizedLastSale)
		{
			NumSalesIgnored++;
		}
		else
		{
			NumSalesIgnored = 0;
		}
	}

	private void on_currency_premium_sale_started_listener()
	{
		// A new sale starts unused until a premium IAP is bought while it is active.
		UtilizedLastSale = false;
	}

	public void on_product_purchased_listener(ProductBase product)
	{
		// Only premium-currency IAPs bought while IAPHelper reports an active sale count as using
		// the sale; other purchases change nothing here.
		if (IAPHelper.IsSaleActive && product is ProductIAPCurrencyPremium)
		{
			NumSalesIgnored = 0;
			UtilizedLastSale = true;
		}
	}

	public void on_setup()
	{
		// Child components are gathered, including each product's own setup, before any sorting or
		// event wiring happens.
		m_products_standard_boost = GetComponentsInChildren<ProductStandardBoost>();
		m_products_standard_currency_limited = GetComponentsInChildren<ProductStandardCurrencyLimited>();
		m_products_iap_currency_limited = GetComponentsInChildren<ProductIAPCurrencyLimited>();
		m_products_iap_currency_premium = GetComponentsInChildren<ProductIAPCurrencyPremium>();
		Array.ForEach(m_products_standard_boost, delegate(ProductStandardBoost x)
		{
			x.on_setup();
		});
		Array.ForEach(m_products_standard_currency_limited, delegate(ProductStandardCurrencyLimited x)
		{
			x.on_setup();
		});
		Array.ForEach(m_products_iap_currency_limited, delegate(ProductIAPCurrencyLimited x)
		{
			x.on_setup();
		});
		Array.ForEach(m_products_iap_currency_premium, delegate(ProductIAPCurrencyPremium x)
		{
			x.on_setup();
		});
		// Sorting runs after every product's on_setup, so get_product and the FindAll properties
		// see weight order.
		SortingHelper.sort(m_products_standard_boost, SortType.Weight);
		SortingHelper.sort(m_products_standard_currency_limited, SortType.Weight);
		SortingHelper.sort(m_products_iap_currency_limited, SortType.Weight);
		SortingHelper.sort(m_products_iap_currency_premium, SortType.Weight);
		StarterPack.Instance.on_setup();
		// Each call adds these handlers again, so a second on_setup would make every listener run
		// twice per event.
		SaleCurrencyPremiumBase.on_currency_premium_sale_started_event += on_currency_premium_sale_started_listener;
		SaleCurrencyPremiumBase.on_currency_premium_sale_ended_event += on_currency_premium_sale_ended_listener;
		ProductBase.on_purchased_event += on_product_purchased_listener;
	}

	public void save()
	{
		// Mirrors load across the same four catalogs, letting each product write its own state.
		Array.ForEach(m_products_standard_boost, delegate(ProductStandardBoost x)
		{
			x.save();
		});
		Array.ForEach(m_products_standard_currency_limited, delegate(ProductStandardCurrencyLimited x)
		{
			x.save();
		});
		Array.ForEach(m_products_iap_currency_limited, delegate(ProductIAPCurrencyLimited x)
		{
			x.save();
		});
		Array.ForEach(m_products_iap_currency_premium, delegate(ProductIAPCurrencyPremium x)
		{
			x.save();
		});
	}
}
