/*
 * Holds one parsed ad profile and picks the mediation rule to use for a placement. It keeps an
 * ordered list of mediation rules, per-provider ID tables and one global limiter set per ad type.
 * The parser creates it with a name, fills the lists through add_mediation and add_provider_info,
 * and assigns the global limiter fields. get_mediation and the provider lookups then only read
 * that state.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdSystemProfile
{
	private List<AdMediation> m_mediations		= new List<AdMediation>();
	private string m_name						= string.Empty;
	private List<AdProviderInfo> m_provider_info	= new List<AdProviderInfo>();
	
	public AdLimiterSet m_limiter_interstitial;
	public AdLimiterSet m_limiter_incentivized;
	public AdLimiterSet m_limiter_offerwall;
	public AdLimiterSet m_limiter_banner;


	public AdSystemProfile(string name_in)
	{
		m_name = name_in;
	}


	public void add_mediation(AdMediation mediation)
	{
		m_mediations.Add(mediation);
	}


	public void add_provider_info(AdProviderInfo info)
	{
		m_provider_info.Add(info);
	}


	//What will return suitable mediation info.
	//Profile place as arbiter and decides possible mediation matches.
	//Decided by placement alias and type.
	//respects limiters.
	public AdMediation get_mediation(string placement_alias, AdMediation.ServiceType type)
	{
		// Stays null for a type whose global limiter field was never assigned, and is passed
		// unchanged into the rule's own limiter check.
		AdLimiterSet local_limiter = null;

		switch (type)
		{
		case AdMediation.ServiceType.Interstitial: local_limiter = m_limiter_interstitial; break;
		case AdMediation.ServiceType.OfferWall: local_limiter = m_limiter_offerwall; break;
		case AdMediation.ServiceType.Banner: local_limiter = m_limiter_banner; break;
		case AdMediation.ServiceType.Incentivized: local_limiter = m_limiter_incentivized; break;
		}

		//Go through all mediations, pick matching.
		foreach (AdMediation med in m_mediations)
		{
			// Rules are tried in the order they were added, which for parsed profiles is the order
			// of the JSON array, so the first matching rule that its limiter lets through wins; a
			// rule with no limiter set is returned at once.
			if (med.is_match(placement_alias,type))
			{
				if (med.m_limiter != null)
				{
					if (med.m_limiter.should_show(local_limiter))
					{
						return med;
					}
				}
				else
				{
					return med;
				}
			}
		}

		// Null when no rule matches, or when every matching rule was held back by its limiter.
		return null;
	}


	public Dictionary<string,string> get_provider_info(string provider_name)
	{
		// If the profile lists the same provider name twice, only the first entry's IDs are ever
		// returned.
		foreach (AdProviderInfo info in m_provider_info)
		{
			if (info.m_name == provider_name)
			{
				return info.m_ids;
			}
		}

		return null;
	}


	/// <summary>
	/// A provider counts as active just when the profile has an ID entry with its name.
	/// </summary>
	public bool is_provider_active(string provider_name)
	{
		return (get_provider_info(provider_name) != null);
	}


	//Public accessors
	public string Name
	{
		get { return m_name; }
	}
}
