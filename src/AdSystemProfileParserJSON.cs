/*
 * Turns the JSON text of an ad profile into an AdSystemProfile. The text must decode to an object
 * with a single key, the profile name, whose value is an array of one-key objects. Each of these
 * is dispatched by its key to a helper that fills the profile: global limiter sets, mediation
 * rules with their providers, or provider ID tables. Helpers attach each new object to the profile
 * before filling it. All casts assume the decoded shapes (Hashtable, ArrayList, string, double),
 * so a value of another shape throws instead of being skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AdSystemProfileParserJSON
{
	//Most of the functions are static members.
	public AdSystemProfileParserJSON()
	{
	}


	public static AdSystemProfile parse(string json_profile_in)
	{
		Hashtable profile_data = JSONUtility.decode_json(json_profile_in) as Hashtable;

		// A top-level object with more than one key, or none, gives no profile at all.
		if (profile_data.Count != 1)
		{
			return null;
		}

		IEnumerator profile_enum = profile_data.Keys.GetEnumerator();

		if (profile_enum.MoveNext() == false)
		{
			return null;
		}

		string profile_name = (string)profile_enum.Current;

		ArrayList profile_entries_array = (ArrayList)profile_data[profile_name];

		AdSystemProfile final_profile = new AdSystemProfile(profile_name);

		foreach (Hashtable profile_entry in profile_entries_array)
		{
			IEnumerator entry_enum = profile_entry.Keys.GetEnumerator();

			// Only the first key of each entry is read; an empty entry object abandons the whole
			// profile and returns null.
			if (entry_enum.MoveNext() == false)
			{
				return null;
			}

			string entry_name = (string)entry_enum.Current;

			// Entry names not listed here are skipped without error, leaving the profile
			// unchanged.
			switch (entry_name)
			{
			case "GlobalLimiter.Interstitial": final_profile.m_limiter_interstitial = parse_limiters((ArrayList)profile_entry[entry_name]); break;
			case "GlobalLimiter.Incentivized": final_profile.m_limiter_incentivized = parse_limiters((ArrayList)profile_entry[entry_name]); break;
			case "GlobalLimiter.OfferWall": final_profile.m_limiter_offerwall = parse_limiters((ArrayList)profile_entry[entry_name]); break;
			case "GlobalLimiter.Banner": final_profile.m_limiter_banner = parse_limiters((ArrayList)profile_entry[entry_name]); break;
			case "Mediation": parse_mediation(final_profile,(Hashtable)profile_entry[entry_name]); break;
			case "ID": parse_id(final_profile,(Hashtable)profile_entry[entry_name]); break;
			}
		}

		return final_profile;
	}


	static private void parse_id(AdSystemProfile profile, Hashtable data)
	{
		AdProviderInfo info = new AdProviderInfo();

		profile.add_provider_info(info);

		// Every key except Provider becomes an ID; for example {"Provider":"A","AppKey":"k1"}
		// gives m_name A and m_ids {AppKey: k1}.
		foreach (string key in data.Keys)
		{
			string val = (string)data[key];

			if (key == "Provider")
			{
				info.m_name = val;
			}
			else
			{
				info.m_ids.Add(key,val);
			}
		}
	}


	static private AdLimiterSet parse_limiters(ArrayList data)
	{
		AdLimiterSet limiter_set = new AdLimiterSet();

		foreach (Hashtable limiter_node in data)
		{
			IEnumerator entry_enum = limiter_node.Keys.GetEnumerator();

			// An empty limiter object makes the whole set null, which get_mediation treats like a
			// rule with no limiter.
			if (entry_enum.MoveNext() == false)
			{
				return null;
			}

			string limiter_name = entry_enum.Current as string;

			AdLimiter new_limiter = null;

			switch (limiter_name)
			{
			case "Skip": new_limiter = new AdLimiterSkip(); break;
			case "Timeout": new_limiter = new AdLimiterTimeout(); break;
			case "MaxPerPeriod": new_limiter = new AdLimiterMaxPerPeriod(); break;
			case "IgnoreGlobal": new_limiter = new AdLimiterIgnoreGlobal(); break;
			case "HasInternet": new_limiter = new AdLimiterHasInternet(); break;
			}

			// Limiter names not in the switch are ignored rather than failing the set.
			if (new_limiter != null)
			{
				new_limiter.parse_parameters(limiter_node[limiter_name] as Hashtable);
				limiter_set.add_limiter(new_limiter);
			}
		}

		return limiter_set;
	}


	static private void parse_mediation(AdSystemProfile profile, Hashtable data)
	{
		AdMediation new_mediation = new AdMediation();

		profile.add_mediation(new_mediation);

		// Keys are handled one at a time, so fields may come in any order and unknown keys are
		// ignored.
		foreach (string field_key in data.Keys)
		{
			if (field_key == "ServiceType")
			{
				string service_type_string = (string)data[field_key];

				// A ServiceType string other than these four leaves m_type unchanged.
				if (service_type_string == "Interstitial")
				{
					new_mediation.m_type = AdMediation.ServiceType.Interstitial;
				}
				else if (service_type_string == "Incentivized")
				{
					new_mediation.m_type = AdMediation.ServiceType.Incentivized;
				}
				else if (service_type_string == "OfferWall")
				{
					new_mediation.m_type = AdMediation.ServiceType.OfferWall;
				}
				else if (service_type_string == "Banner")
				{
					new_mediation.m_type = AdMediation.ServiceType.Banner;
				}
			}
			else if (field_key == "PlacementAlias")
			{
				new_mediation.m_placement_alias = (string)data[field_key];
			}
			else if (field_key == "Limiter")
			{
				new_mediation.m_limiter = parse_limiters((ArrayList)data[field_key]);
			}
			else if (field_key == "Providers")
			{
				parse_providers(new_mediation,(Hashtable)data[field_key]);
			}
		}
	}


	static private void parse_provider_properties(AdProvider provider, Hashtable data)
	{
		foreach (string tag in data.Keys)
		{
			// Convert.ToInt32 rounds a double to the nearest integer with halves going to the even
			// one, so 2.5 gives 2 and 3.5 gives 4.
			if (tag == "Priority")
			{
				//The json parser reads numbers as doubles.
				provider.m_priority = System.Convert.ToInt32((double)data[tag]);
			}
			else if (tag == "PlacementID")
			{
				provider.m_placement_id = (string)data[tag];
			}
			else if (tag == "Params")
			{
				provider.m_params = (string)data[tag];
			}
		}
	}


	static private void parse_providers(AdMediation mediation, Hashtable data)
	{
		// Each key of the Providers object is a provider name whose value holds that provider's
		// properties; Hashtable key order is not defined, so providers are added in no set order.
		foreach (string provider_key in data.Keys)
		{
			AdProvider provider = new AdProvider();

			mediation.add_provider(provider);

			string provider_name = provider_key;

			provider.m_provider = provider_name;

			parse_provider_properties(provider,(Hashtable)data[provider_name]);
		}
	}
}
