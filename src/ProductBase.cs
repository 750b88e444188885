/*
 * Base for shop products. It counts purchases and records last purchase dates, split by whether
 * the product was on sale. finalize_purchase activates the attached gifts, updates the matching
 * counter and date, and raises on_purchased_event. load and save move these values through
 * SaveSystem under keys prefixed with ObjectName. Subclasses override IsOnSale, finalize_purchase
 * and on_setup.
 */
using UnityEngine;
using System;

public abstract class ProductBase :
	MonoBehaviour, IScrollViewData, ISortable
{
	#region Events

	/// <summary>
	/// Static, so it fires for purchases of every product. Subscribers receive the product that was
	/// bought.
	/// </summary>
	public static Action<ProductBase> on_purchased_event;

	#endregion

	#region Serialize protected variables

	[SerializeField]
	private ResourceID m_widget_id = null;

	[SerializeField]
	private string m_display_name;

	[SerializeField]
	private int m_sort_weight;

	[SerializeField]
	private bool m_best_deal;

	[SerializeField]
	private bool m_most_popular;

	#endregion

	#region Private variables

	public DateTime LastPurchaseDateNoSale
	{
		get; private set;
	}

	public DateTime LastPurchaseDateSale
	{
		get; private set;
	}

	public int NumPurchasesNoSale
	{
		get; private set;
	}

	public int NumPurchasesSale
	{
		get; private set;
	}

	private GiftWithPurchase[] m_gifts;

	#endregion

	#region Public methods

	public virtual void finalize_purchase()
	{
		// Gifts are activated before the counters change and before listeners hear of the
		// purchase.
		foreach (var gift in this.Gifts)
		{
			gift.activate();
		}
		// IsOnSale is read at finalize time, so it decides which counter and date this purchase
		// goes to.
		if (IsOnSale)
		{
			NumPurchasesSale += 1;
			LastPurchaseDateSale = NetworkTime.ProjectedDate;
		}
		else
		{
			NumPurchasesNoSale += 1;
			LastPurchaseDateNoSale = NetworkTime.ProjectedDate;
		}
		if (ProductBase.on_purchased_event != null)
		{
			ProductBase.on_purchased_event(this);
		}
	}

	/// <summary>
	/// Only premium and primary currency have shop sources. Any other resource type yields Invalid.
	/// </summary>
	public static PlayerResourceSource get_shop_source(PlayerResourceChangeData change)
	{
		if (change.ResourceType == PlayerResourceType.CurrencyPremium)
		{
			return PlayerResourceSource.ShopCurrencyPremium;
		}
		else if (change.ResourceType == PlayerResourceType.CurrencyPrimary)
		{
			return PlayerResourceSource.ShopCurrencyPrimary;
		}
		return PlayerResourceSource.Invalid;
	}

	public virtual void load()
	{
		this.NumPurchasesNoSale = SaveSystem.get_int(
			this.NumPurchasesNoSaleSaveKey, 0);
		this.NumPurchasesSale = SaveSystem.get_int(
			this.NumPurchasesSaleSaveKey, 0);
		// An unsaved date reads as new DateTime(), the minimum DateTime value.
		this.LastPurchaseDateNoSale = SaveSystem.get_date(
			this.LastPurchaseDateNoSaleSaveKey, new DateTime());
		this.LastPurchaseDateSale = SaveSystem.get_date(
			this.LastPurchaseDateSaleSaveKey, new DateTime());
	}

	public virtual void on_setup()
	{
	}

	public void save()
	{
		SaveSystem.set_int(this.NumPurchasesNoSaleSaveKey, this.NumPurchasesNoSale);
		SaveSystem.set_int(this.NumPurchasesSaleSaveKey, this.NumPurchasesSale);
		SaveSystem.set_date(this.LastPurchaseDateNoSaleSaveKey,
			this.LastPurchaseDateNoSale);
		SaveSystem.set_date(this.LastPurchaseDateSaleSaveKey,
			this.LastPurchaseDateSale);
	}

	#endregion

	#region Properties

	public bool BestDeal
	{
		get {return m_best_deal;}
	}

	public virtual string DisplayName
	{
		get {return m_display_name;}
	}

	public GiftWithPurchase[] Gifts
	{
		get
		{
			// Looked up once and cached. GiftWithPurchase components added afterwards are not
			// seen.
			if (m_gifts == null)
			{
				m_gifts = this.GetComponents<GiftWithPurchase>();
			}
			return m_gifts;
		}
	}

	public string IconName
	{
		get {return string.Empty;}
	}

	public virtual bool IsOnSale
	{
		get {return false;}
	}

	public DateTime LastPurchaseDate
	{
		// When both dates are equal, the sale date is returned.
		get {return LastPurchaseDateNoSale > LastPurchaseDateSale ?
					LastPurchaseDateNoSale : LastPurchaseDateSale;}
	}

	private string LastPurchaseDateNoSaleSaveKey
	{
		get {return this.ObjectName + "::LastPurchaseDateNoSale";}
	}

	private string LastPurchaseDateSaleSaveKey
	{
		get {return this.ObjectName + "::LastPurchaseDateSale";}
	}

	public bool MostPopular
	{
		get {return m_most_popular;}
	}

	public int NumPurchases
	{
		get {return NumPurchasesNoSale + NumPurchasesSale;}
	}

	private string NumPurchasesNoSaleSaveKey
	{
		// The no-sale count is stored under "::NumPurchases". Renaming this key would leave
		// existing saved counts unread.
		get {return this.ObjectName + "::NumPurchases";}
	}

	private string NumPurchasesSaleSaveKey
	{
		get {return this.ObjectName + "::NumPurchasesSale";}
	}

	public string ObjectName
	{
		// Every save key starts with ToString(), so renaming the object changes its keys and hides
		// earlier saved data.
		get {return this.ToString();}
	}

	public int SortWeight
	{
		get {return m_sort_weight;}
	}

	public ResourceID WidgetID
	{
		get {return m_widget_id;}
	}

	#endregion
}
