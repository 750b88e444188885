using System;

/// <summary>
/// Used for associating unlock actions to offers.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class IAPOfferActionNameAttribute : Attribute {

	private string m_offer_name = string.Empty;
	
	public IAPOfferActionNameAttribute(string name) {
		m_offer_name = name;
	}

	public string OfferName => m_offer_name;
}
