using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Data structure that holds a collection of platform -> app id mappings, where the app id is a set of key value pairs.
/// End user can then query for the any app id. The ids will be initialized from /Assets/Resources/AppIDs.asset.
/// </summary>
public class AppIDs : ScriptableObject
{
	// all the app ids 
	[SerializeField] List<GDataKeyValuePair> m_platforms_to_app_ids = new List<GDataKeyValuePair> ();
	[SerializeField] string m_spreadsheet_name = string.Empty;
	[SerializeField] string m_platform_name = string.Empty; // the name of the platform the id belong to
	
	// map from enum ValidAppIDs to id_name (i.e. FacebookID will get you "facebook_id")
	private static readonly Dictionary<ValidAppIDs, string> APP_ID_ENUMS_TO_NAMES = new Dictionary<ValidAppIDs, string>()
	{
		// key names for market platform
		{ValidAppIDs.AarkiClientSecurityID, "aarki_client_security_id"},
		{ValidAppIDs.AarkiPlacementID, "aarki_placement_id"},
		{ValidAppIDs.AarkiPostbackSecurityID, "aarki_postback_security_id"},
		{ValidAppIDs.AdMobID, "admob_id"},
		{ValidAppIDs.AdMobMediationID, "admob_mediation_id"},
		{ValidAppIDs.AppleID, "apple_id"},
		{ValidAppIDs.ChartboostID, "chartboost_id"},
		{ValidAppIDs.ChartboostSignature, "chartboost_signature"},
		{ValidAppIDs.FlurryID, "flurry_id"},
		{ValidAppIDs.InternalCrossPromotionID, "internal_cross_promotion_id"},
		{ValidAppIDs.JumptapAdSpotAlias, "jumptap_ad_spot_alias"},
		{ValidAppIDs.JumptapAlias, "jumptap_alias"},
		{ValidAppIDs.JumptapSiteAlias, "jumptap_site_alias"},
		{ValidAppIDs.MarketplaceSKU, "marketplace_sku"},
		{ValidAppIDs.MarketplaceURL, "marketplace_url"},
		{ValidAppIDs.MillennialMediaBannerID, "millennial_media_banner_id"},
		{ValidAppIDs.PackageBundleID, "package_bundle_id"},
		{ValidAppIDs.PlayhavenID, "playhaven_id"},
		{ValidAppIDs.PlayhavenInterstitial, "playhaven_interstitial"},
		{ValidAppIDs.PlayhavenSecret, "playhaven_secret"},
		{ValidAppIDs.BeldarexID, "beldarex_id"},
		{ValidAppIDs.BeldarexPayPerActionID, "beldarex_pay_per_action_id"},
		{ValidAppIDs.BeldarexSecretKey, "beldarex_secret_key"},
		{ValidAppIDs.W3iID, "w3i_id"},
		{ValidAppIDs.W3iLegacyID, "w3i_legacy_id"},
		
		// key names for 3rd party platforms
		{ValidAppIDs.AndroidKeyName, "android_key_name"},
		{ValidAppIDs.AndroidKeyPassword, "android_key_password"},
		{ValidAppIDs.AndroidKeystorePassword, "android_keystore_password"},
		{ValidAppIDs.AmazonAppID, "amazon_app_id"},
		{ValidAppIDs.AmazonAppKey, "amazon_app_key"},
		{ValidAppIDs.FacebookID, "facebook_id"},
		{ValidAppIDs.FacebookURLSuffix, "facebook_url_suffix"},
		{ValidAppIDs.KontagentQAKey, "kontagent_qa_key"},
		{ValidAppIDs.KontagentProductionKey, "kontagent_production_key"},
		{ValidAppIDs.AndroidPublicKey, "android_public_key"},
		{ValidAppIDs.CrittercismID, "crittercism_id"},
		{ValidAppIDs.FacebookSecretKey, "facebook_secret_key"},
		{ValidAppIDs.FacebookCallbackUrl, "facebook_callback_url"},
		{ValidAppIDs.TwitterConsumerKey, "twitter_consumer_key"},
		{ValidAppIDs.TwitterConsumerSecret, "twitter_consumer_secret"},
		{ValidAppIDs.TwitterCallbackUrl, "twitter_callback_url"},
		{ValidAppIDs.FlurryVideoPlacementIDs, "flurry_video_placement_ids"},
		{ValidAppIDs.FlurryVideoMediationPlacement, "flurry_video_mediation_placement"},
		{ValidAppIDs.PushWooshAppID, "pushwoosh_app_id"},
		{ValidAppIDs.PushWooshProjectID, "pushwoosh_project_id"},
		{ValidAppIDs.MillennialMediaTrackingID, "millennial_media_tracking_id"},
		{ValidAppIDs.InMobiBannerID, "inmobi_banner_id"},
		{ValidAppIDs.InMobiInterstitialID, "inmobi_interstitial_id"},
		{ValidAppIDs.MoPubBannerID, "mopub_banner_id"},
		{ValidAppIDs.MoPubInterstitialID, "mopub_interstitial_id"},
		{ValidAppIDs.MoPubIncentivizedID, "mopub_incentivized_id"},
		{ValidAppIDs.MillennialMediaInterstitialID, "millennial_media_interstitial_id"},
		{ValidAppIDs.LeanPlumID, "leanplum_id"},
		{ValidAppIDs.LeanPlumDevelopmentKey, "leanplum_development_key"},
		{ValidAppIDs.LeanPlumProductionKey, "leanplum_production_key"},
		{ValidAppIDs.AppsFlyerDevelopmentKey, "apps_flyer_development_key"},
		{ValidAppIDs.FyberAppID, "fyber_app_id"},
		{ValidAppIDs.FyberSecurityKey, "fyber_security_key"},
		{ValidAppIDs.AppLovinSDKKey, "applovin_sdk_key"},
		{ValidAppIDs.VungleAppID, "vungle_app_id"},
		{ValidAppIDs.HyprMXDistributorID, "hyprmx_distributor_id"},
		{ValidAppIDs.HyprMXPropertyID, "hyprmx_property_id"},
		{ValidAppIDs.AdColonyAppID, "adcolony_app_id"},
		{ValidAppIDs.AdColonyV4VZoneID, "adcolony_v4v_zone_id"},
		{ValidAppIDs.AdMobInterstitialId, "admob_interstitial_id"}
	};
	
	// list of app ids that are deprecated and should not be in the app ids "enum", but are still used by us currently
	public static readonly List<string> DEPRECATED_APP_ID_NAMES = new List<string>()
	{
		"mopub_id",
		"inmobi_id",
	};
	
	// route to the asset file
	public static readonly string ASSET_FILE_PATH = "Assets/Resources/AppIDs.asset";
	public static readonly string ASSET_FILE_NAME = "AppIDs"; // don't include any directories or the .asset, is used by the resources load
	
	// the singleton
	static AppIDs s_instance;
		
	//stores the app id for the specified ID name
	private AppID get_app_id_by_enum(ValidAppIDs id)
	{
		PlatformAppIDCollection app_ids = get_platform_collection(PlatformName);
		if (app_ids == null)
			return null;
		
		// search by enum
		return app_ids.find_id_by_enum(id);
	}
	
	//stores the app id for the specified ID name
	private AppID get_app_id_by_name(string app_id_name)
	{
		PlatformAppIDCollection app_ids = get_platform_collection(PlatformName);
		if (app_ids == null)
			return null;
		
		// search by name
		return app_ids.find_id_by_name(app_id_name);
	}
	
	//returns the specified app id
	static public string AarkiClientSecurityID
	{
		get{return get_string_id(ValidAppIDs.AarkiClientSecurityID);}
	}
	static public string AarkiPlacementID
	{
		get{return get_string_id(ValidAppIDs.AarkiPlacementID);}
	}
	static public string AarkiPostbackSecurityID
	{
		get{return get_string_id(ValidAppIDs.AarkiPostbackSecurityID);}
	}
	static public string AdColonyAppID
	{
		get{return get_string_id(ValidAppIDs.AdColonyAppID);}
	}
	static public string AdColonyV4VZoneID
	{
		get{return get_string_id(ValidAppIDs.AdColonyV4VZoneID);}
	}
	static public string AdMobID
	{
		get{return get_string_id(ValidAppIDs.AdMobID);}
	}
	static public string AdMobInterstitialId 
	{
		get{return get_string_id(ValidAppIDs.AdMobInterstitialId);}
	}
	static public string AdMobMediationID
	{
		get{return get_string_id(ValidAppIDs.AdMobMediationID);}
	}
	static public string AmazonAppID 
	{
		get{return get_string_id(ValidAppIDs.AmazonAppID);}
	}
	static public string AndroidKeyName
	{
		get{return get_string_id(ValidAppIDs.AndroidKeyName);}
	}
	static public string AndroidKeyPassword
	{
		get{return get_string_id(ValidAppIDs.AndroidKeyPassword);}
	}
	static public string AndroidKeystorePassword
	{
		get{return get_string_id(ValidAppIDs.AndroidKeystorePassword);}
	}
	static public string AndroidPublicKey
	{
		get{return get_string_id(ValidAppIDs.AndroidPublicKey);}
	}
	static public string AppleID
	{
		get{return get_string_id(ValidAppIDs.AppleID);}
	}
	static public string AppLovinSDKKey 
	{
		get{return get_string_id(ValidAppIDs.AppLovinSDKKey);}
	}
	static public string AppsFlyerDevelopmentKey 
	{
		get{return get_string_id(ValidAppIDs.AppsFlyerDevelopmentKey);}
	}
	static public string ChartboostID
	{
		get{return get_string_id(ValidAppIDs.ChartboostID);}
	}
	static public string ChartboostSignature
	{
		get{return get_string_id(ValidAppIDs.ChartboostSignature);}
	}
	static public string CrittercismID
	{
		get{return get_string_id(ValidAppIDs.CrittercismID);}
	}
	static public string FacebookCallbackUrl
	{
		get{return get_string_id(ValidAppIDs.FacebookCallbackUrl);}
	}
	static public string FacebookID
	{
		get{return get_string_id(ValidAppIDs.FacebookID);}
	}
	static public string FacebookSecretKey
	{
		get{return get_string_id(ValidAppIDs.FacebookSecretKey);}
	}
	static public string FacebookURLSuffix
	{
		get{return get_string_id(ValidAppIDs.FacebookURLSuffix);}
	}
	static public string FlurryID
	{
		get{return get_string_id(ValidAppIDs.FlurryID);}
	}
	static public string FlurryVideoMediationPlacement
	{
		get{return get_string_id(ValidAppIDs.FlurryVideoMediationPlacement);}
	}
	static public List<string> FlurryVideoPlacementIDs
	{
		get{return get_string_id_list(ValidAppIDs.FlurryVideoPlacementIDs);}
	}
	static public string FyberAppID 
	{
		get{return get_string_id(ValidAppIDs.FyberAppID);}
	}
	static public string FyberSecurityKey 
	{
		get{return get_string_id(ValidAppIDs.FyberSecurityKey);}
	}
	static public string HyprMXDistributorID 
	{
		get{return get_string_id(ValidAppIDs.HyprMXDistributorID);}
	}
	static public string HyprMXPropertyID 
	{
		get{return get_string_id(ValidAppIDs.HyprMXPropertyID);}
	}
	static public string InMobiBannerID 
	{
		get{return get_string_id(ValidAppIDs.InMobiBannerID);}
	}
	static public string InMobiInterstitialID 
	{
		get{return get_string_id(ValidAppIDs.InMobiInterstitialID);}
	}
	static public AppIDs Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = load_asset();
			}
			return s_instance;
		}
	}
	static public string InternalCrossPromotionID
	{
		get{return get_string_id(ValidAppIDs.InternalCrossPromotionID);}
	}
	static public string JumptapAdSpotAlias
	{
		get{return get_string_id(ValidAppIDs.JumptapAdSpotAlias);}
	}
	static public string JumptapAlias
	{
		get{return get_string_id(ValidAppIDs.JumptapAlias);}
	}
	static public string JumptapSiteAlias
	{
		get{return get_string_id(ValidAppIDs.JumptapSiteAlias);}
	}
	static public string KontagentProductionKey
	{
		get{return get_string_id(ValidAppIDs.KontagentProductionKey);}
	}
	static public string KontagentQAKey
	{
		get{return get_string_id(ValidAppIDs.KontagentQAKey);}
	}
	static public string LeanPlumDevelopmentKey 
	{
		get{return get_string_id(ValidAppIDs.LeanPlumDevelopmentKey);}
	}
	static public string LeanPlumID 
	{
		get{return get_string_id(ValidAppIDs.LeanPlumID);}
	}
	static public string LeanPlumProductionKey 
	{
		get{return get_string_id(ValidAppIDs.LeanPlumProductionKey);}
	}
	public List<string> MarketplaceSKU
	{
		get{return get_string_id_list(ValidAppIDs.MarketplaceSKU);}
	}
	static public string MarketplaceURL
	{
		get{return get_string_id(ValidAppIDs.MarketplaceURL);}
	}
	static public string MillennialMediaBannerID
	{
		get{return get_string_id(ValidAppIDs.MillennialMediaBannerID);}
	}
	static public string MillennialMediaInterstitialID
	{
		get{return get_string_id(ValidAppIDs.MillennialMediaInterstitialID);}
	}
	static public string MillennialMediaTrackingID
	{
		get{return get_string_id(ValidAppIDs.MillennialMediaTrackingID);}
	}
	static public string MoPubBannerID 
	{
		get{return get_string_id(ValidAppIDs.MoPubBannerID);}
	}
	static public string MoPubIncentivizedID 
	{
		get{return get_string_id(ValidAppIDs.MoPubIncentivizedID);}
	}
	static public string MoPubInterstitialID 
	{
		get{return get_string_id(ValidAppIDs.MoPubInterstitialID);}
	}
	static public string PackageBundleID
	{
		get{return get_string_id(ValidAppIDs.PackageBundleID);}
	}
	public string PlatformName
	{
		get{return m_platform_name;}
	}
	static public string PlayhavenID
	{
		get{return get_string_id(ValidAppIDs.PlayhavenID);}
	}
	static public string PlayhavenInterstitial
	{
		get{return get_string_id(ValidAppIDs.PlayhavenInterstitial);}
	}
	static public string PlayhavenSecret
	{
		get{return get_string_id(ValidAppIDs.PlayhavenSecret);}
	}
	static public string PushWooshAppID 
	{
		get{return get_string_id(ValidAppIDs.PushWooshAppID);}
	}
	static public string PushWooshProjectID 
	{
		get{return get_string_id(ValidAppIDs.PushWooshProjectID);}
	}
	public string SpreadsheetName
	{
		get{return m_spreadsheet_name;}
	}
	static public string BeldarexID
	{
		get{return get_string_id(ValidAppIDs.BeldarexID);}
	}
	static public string BeldarexPayPerActionID
	{
		get{return get_string_id(ValidAppIDs.BeldarexPayPerActionID);}
	}
	static public string BeldarexSecretKey
	{
		get{return get_string_id(ValidAppIDs.BeldarexSecretKey);}
	}
	static public string TwitterCallbackUrl
	{
		get{return get_string_id(ValidAppIDs.TwitterCallbackUrl);}
	}
	static public string TwitterConsumerKey
	{
		get{return get_string_id(ValidAppIDs.TwitterConsumerKey);}
	}
	static public string TwitterConsumerSecret
	{
		get{return get_string_id(ValidAppIDs.TwitterConsumerSecret);}
	}
	static public string VungleAppID 
	{
		get{return get_string_id(ValidAppIDs.VungleAppID);}
	}
	static public string W3iID
	{
		get{return get_string_id(ValidAppIDs.W3iID);}
	}
	static public string W3iLegacyID
	{
		get{return get_string_id(ValidAppIDs.W3iLegacyID);}
	}
	
	// using the passed in enum value, find the name in APP_ID_ENUMS_TO_NAMES
	public static string get_app_id_name_by_enum(ValidAppIDs app_id)
	{
		if (APP_ID_ENUMS_TO_NAMES.ContainsKey(app_id))
		{
			return APP_ID_ENUMS_TO_NAMES[app_id];
		}
		else
		{
			return string.Empty;
		}
	}
	
	// finds the collection associated with specified platform
	PlatformAppIDCollection get_platform_collection(string platform_name) 
	{
		GDataKeyValuePair platform_app_id_collection = m_platforms_to_app_ids.Find(delegate(GDataKeyValuePair x) {return x.m_platform_name.Equals(platform_name, StringComparison.OrdinalIgnoreCase);});	
		if (platform_app_id_collection != null)
			return platform_app_id_collection.m_app_ids;
		else
			return null;
	}

	/// <summary>
	/// Returns the value associated with the specified id name as a string. 
	/// Returns null if the requested id is not found.
	/// </summary>
	/// <param name="id_name">the name of the app id</param>
	/// <returns>the app id (unique identifier)</returns>
	static public string get_string_id(string id_name)
	{
		AppID app_id = Instance != null ? Instance.get_app_id_by_name(id_name) : null;
		
		if (app_id != null)
			return app_id.StringID;
		else
			return null;
	}
	
	/// <summary>
	/// Returns the value associated with the specified ValidAppIDs as a string. 
	/// (i.e. AppIDs.get_string_id(ValidAppIDs.FacebookID) will return the facebook id). Returns null if the 
	/// requested id is not found.
	/// </summary>
	/// <param name="id">the ValidAppIDs value</param>
	/// <returns>the app id (unique identifier)</returns>
	static public string get_string_id(ValidAppIDs id)
	{
		AppID app_id = Instance != null ? Instance.get_app_id_by_enum(id) : null;
		
		if (app_id != null)
			return app_id.StringID;
		else
			return null;
	}	

	/// <summary>
	/// Returns the value associated with the specified ValidAppIDs as a list of strings. Will return the single value in a 
	/// list if the key can only contain one value. 
	/// (i.e. AppIDs.get_string_id_list(ValidAppIDs.MarketplaceSKU) will return a list of the marketplace skus).
	/// </summary>
	/// <param name="id">the ValidAppIDs value</param>
	/// <returns>a list of strings</returns>
	static public List<string> get_string_id_list(ValidAppIDs id)
	{
		AppID app_id = Instance.get_app_id_by_enum(id);
		
		if (app_id != null)
			return app_id.StringListID;
		else
			return null;
	}	
	
	static public bool has_string_id(string id_name)
	{
		return Instance != null && null != Instance.get_app_id_by_name(id_name);
	}
	
	static public bool has_string_id(ValidAppIDs id)
	{
		return Instance != null && null != Instance.get_app_id_by_enum(id);
	}
	
	// loads the app id asset
	private static AppIDs load_asset()
	{
		if (s_instance == null)
		{
			s_instance = Resources.Load(ASSET_FILE_NAME) as AppIDs;
			
			if (s_instance == null)
			{
				return null;
			}
			
			// sort all the collections by their ids
			foreach (GDataKeyValuePair kvp in s_instance.m_platforms_to_app_ids)
				kvp.m_app_ids.sort_collection_by_name();
		}
		
		return s_instance;
	}
	
	#region object types
	// app ids are either strings or list of strings that are also strings (to account for 1 to many relationship)
	// are stored as id name and data pairs in the database. We copy them over to Unity as strings.
	[System.Serializable]
	class GDataKeyValuePair  // needed to make the data serializable as gdata dictionaries are not serializable
	{
		[SerializeField] public AppIDs.PlatformAppIDCollection m_app_ids = new AppIDs.PlatformAppIDCollection();  // the actual data
		[SerializeField] public string m_platform_name;  // the name of the platform the app id belongs to
		
		public GDataKeyValuePair() {}
		
		public GDataKeyValuePair(string platform_name)
		{
			m_platform_name = platform_name;
		}
	}
	
	// Data is stored as a collection of app id objects. We store them as a list and search through it instead of looking up
	// by the dictionary of name lookup
	[System.Serializable]
	class PlatformAppIDCollection
	{
		
		[SerializeField] List<AppID> m_gdata_app_ids = new List<AppID>(); // collection of app ids (note: they will be stored sorted by id name)
			
		public void add_app_id(AppID id) 
		{
			if (find_id_by_name(id.Name) == null)
			{
				m_gdata_app_ids.Add(id);
			}
		}
		
		// find an app id using the enum instead of the name
		public AppID find_id_by_enum(ValidAppIDs app_id)
		{
			return find_id_by_name(APP_ID_ENUMS_TO_NAMES[app_id]);
		}
		
		// find the app id with the specified name
		public AppID find_id_by_name(string name)
		{
			return m_gdata_app_ids.Find(x => x.Name == name);
		}
		
		// sorts the collection based on name
		public void sort_collection_by_name()
		{
			m_gdata_app_ids.Sort(delegate(AppID x, AppID y) {
				return x.Name.CompareTo(y.Name);
			});
		}
	}
	#endregion
}
