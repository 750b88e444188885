/*
 * Connects a generic ad system to MoPub banner, rewarded and interstitial ads by forwarding each
 * interface call to the static GCMoPubBanner, GCMoPubIncentivized and GCMoPubInterstitial
 * wrappers. initialize must run outside the editor before anything else: it records the instance
 * for the static override methods, sets the availability flags from which IDs are configured,
 * registers the callback handler and initialises each available ad type. Interstitial cache and
 * show look up an alias-specific placement ID and fall back to the default interstitial ID.
 * shutdown reads the availability flags to decide what to tear down.
 */
using System.Collections;
using UnityEngine;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Prime31;

public sealed class 
    MoPubAdapter : AdWrapperBase, IBanner, IIncentivized, IInterstitial
{
    /// <summary>
    /// Set in initialize from whether each ID is configured, and set to true by the static override
    /// methods; shutdown reads the banner and interstitial flags.
    /// </summary>
    private bool m_banner_available = false;
    private bool m_incentivized_available = false;
    private bool m_interstitial_available = false;
    
    /// <summary>
    /// Name of the default interstitial ID entry, used as the prefix for alias lookups; it stays
    /// empty unless initialize finds an interstitial ID, so the key becomes "_" plus the alias.
    /// </summary>
    private string m_interstitial_default_placement = string.Empty;   
    
    /// <summary>
    /// Assigned only in initialize outside the editor, and the static override methods dereference
    /// it, so they need initialize to have run first.
    /// </summary>
    private static MoPubAdapter s_instance = null;
    
    
    #region IBanner
    void IBanner.disable()
    {       
        GCMoPubBanner.destroy_banner();
    }
    
    /// <summary>
    /// Returns false in the editor or when offline so the caller knows no banner was created;
    /// params_in is not used.
    /// </summary>
    bool IBanner.enable(int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in)
    {
        if(Application.isEditor)
        {
            return false;
        }
        
        if (!NetworkStateManager.isConnected)
        {
            return false;
        }
        
        GCMoPubBanner.create_banner(refresh_frequency_in_sec, position);
        return true;
    }
    
    void IBanner.hide()
    {       
        GCMoPubBanner.hide_banner();    
    }
    
    void IBanner.next()
    {
        GCMoPubBanner.refresh_banner();
    }
    
    void IBanner.show()
    {
        GCMoPubBanner.show_banner();
    }
    #endregion
    
    #region IIncentivized
    /// <summary>
    /// cache and show both call request_incentivized and differ only in the boolean, true here;
    /// placement_alias is ignored, so every alias shares one request.
    /// </summary>
    void IIncentivized.cache(string placement_alias)
    {
        GCMoPubIncentivized.request_incentivized(true);
    }
     
    void IIncentivized.on_pause()
    {
    }
    
    void IIncentivized.on_quit()
    {
    }
    
    void IIncentivized.on_unpause()
    {
    }
    
    void IIncentivized.show(string placement_alias)
    {
        GCMoPubIncentivized.request_incentivized(false);
    }
    #endregion 
    
    #region IInterstitial
    /// <summary>
    /// With default name "Main" and alias "pause", the key "Main_pause" is checked; if it is
    /// missing or maps to an empty string, the default interstitial ID is requested instead.
    /// </summary>
    void IInterstitial.cache(string placement_alias)
    {
        string placement_id = string.Empty;
        if(AppIDs.has_string_id(m_interstitial_default_placement+"_"+placement_alias))
        {
            placement_id = AppIDs.get_string_id(m_interstitial_default_placement+"_"+placement_alias);
        }
        
        if(!string.IsNullOrEmpty(placement_id))
        {
            GCMoPubInterstitial.request_interstitial(placement_id, true);
        }
        else
        {
            GCMoPubInterstitial.request_interstitial(AppIDs.MoPubInterstitialID, true);
        }
     }
     
    void IInterstitial.on_pause()
    {
    }
    
    void IInterstitial.on_quit()
    {
    }
    
    /// <summary>
    /// Interstitial is the only ad type that forwards unpause to the native wrapper.
    /// </summary>
    void IInterstitial.on_unpause()
    {
        GCMoPubInterstitial.unpaused();
    }
    
    /// <summary>
    /// Same alias lookup and fallback as cache, but the request is made with false.
    /// </summary>
    void IInterstitial.show(string placement_alias)
    {
        string placement_id = string.Empty;
        if(AppIDs.has_string_id(m_interstitial_default_placement+"_"+placement_alias))
        {
            placement_id = AppIDs.get_string_id(m_interstitial_default_placement+"_"+placement_alias);
        }
        
        if(!string.IsNullOrEmpty(placement_id))
        {
            GCMoPubInterstitial.request_interstitial(placement_id, false);
        }
        else
        {
            GCMoPubInterstitial.request_interstitial(AppIDs.MoPubInterstitialID, false);
        }
    }
    #endregion
    
    #region AdWrapperBase implementation
    /// <summary>
    /// The create hooks are left empty; all native setup happens in initialize.
    /// </summary>
    [SuppressMessage("Gendarme.Rules.Design","OverrideWithBaseCallRule",Justification="")]
    public override void create_platform_banner(Hashtable value_table)
    {
    }
    
    [SuppressMessage("Gendarme.Rules.Design","OverrideWithBaseCallRule",Justification="")]
    public override void create_platform_incentivized(Hashtable value_table)
    {
    }
    
    [SuppressMessage("Gendarme.Rules.Design","OverrideWithBaseCallRule",Justification="")]
    public override void create_platform_interstitial(Hashtable value_table)
    {
    }
    
    public override void enable_test_mode()
    {
    }
    
    public override string get_identity()
    {
        return "MoPub";
    }
    
    /// <summary>
    /// In the editor nothing runs, so the flags stay false and s_instance stays null.
    /// </summary>
    public override void initialize(string callback_handler)
    {           
        if(!Application.isEditor)
        {      
            s_instance = this;
            m_banner_available = AppIDs.has_string_id(ValidAppIDs.MoPubBannerID);
            m_interstitial_available = AppIDs.has_string_id(ValidAppIDs.MoPubInterstitialID);
            m_incentivized_available = AppIDs.has_string_id(ValidAppIDs.MoPubIncentivizedID);
            
            // The handler is registered for all three ad types before any init call, whether or
            // not that type has an ID.
            GCMoPubInterstitial.set_callback_handler(callback_handler);
            GCMoPubIncentivized.set_callback_handler(callback_handler);
            GCMoPubBanner.set_callback_handler(callback_handler);
            
            if(m_interstitial_available)
            {
                // Stores the ID's entry name so cache and show can build alias keys from it.
                m_interstitial_default_placement = AppIDs.get_app_id_name_by_enum(ValidAppIDs.MoPubInterstitialID);
                GCMoPubInterstitial.init(AppIDs.MoPubInterstitialID);
            }
            if(m_banner_available)
            {
                GCMoPubBanner.init(AppIDs.MoPubBannerID);
            }
            if(m_incentivized_available)
            {
                GCMoPubIncentivized.init(AppIDs.MoPubIncentivizedID);
            }
        }
    }
    
    /// <summary>
    /// Marks banners available so shutdown will disable the overridden banner as well.
    /// </summary>
    public static void set_mopub_banner_override(string banner_id)
    {
        s_instance.m_banner_available = true;
        GCMoPubBanner.init(banner_id);
    }
    
    public static void set_mopub_interstitial_override(string interstitial_id)
    {
        s_instance.m_interstitial_available = true;        
        GCMoPubInterstitial.init(interstitial_id);
    }
    
    /// <summary>
    /// Only banners and interstitials are torn down; rewarded ads get no shutdown call here.
    /// </summary>
    public override void shutdown()
    {        
        if(m_banner_available)
        {
            ((IBanner)this).disable();
        }
        
        if(m_interstitial_available)
        {
            GCMoPubInterstitial.stop();
            GCMoPubInterstitial.destroy();
        }
    }
    #endregion
}
