/*
 * Provides static entry points for ads, backed by a single AdSystem component that survives scene
 * loads. Every static call reaches that component through Instance, which finds or creates it on
 * first use. Interstitials are switched off by a counter rather than a flag, so disable and enable
 * calls must be paired. show_interstitial returns early while the counter is above zero or while
 * the system reports busy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdSystem : MonoBehaviour {
  public const string AD_SYSTEM_MANAGER_NAME = "AdSystem";

  public static event Action OnBannerClickedEvent;
  public static event Action OnBannerLoadedEvent;
  public static event Action<string> OnIncentivizedDismissedEvent;
  public static event Action<string> OnIncentivizedDisplayedEvent;
  public static event Action<string> OnIncentivizedFailedEvent;
  public static event Action OnInterstitialDismissedEvent;
  public static event Action OnInterstitialDisplayedEvent;
  public static event Action OnInterstitialFailedEvent;
  public static event Action OnInterstitialQuitCancelledEvent;

  public delegate void IncentivizedRewardFailedHandler (ref RewardFailedInfo info);
  public delegate void IncentivizedRewardGrantedHandler (ref RewardGrantedInfo info);
  public static event IncentivizedRewardFailedHandler OnIncentivizedRewardFailedEvent;
  public static event IncentivizedRewardGrantedHandler OnIncentivizedRewardGrantedEvent;

  private float m_ad_system_busy_timeout = 4f;

  private bool m_ad_system_busy = false;

  /// <summary>
  /// Counts disable_interstitials calls not yet matched by an enable; two disables followed by one
  /// enable still leave interstitials off, with the count at 1.
  /// </summary>
  private int m_interstitials_disabled_ref = 0;

  private static AdSystem s_instance;

  private AdSystemProfile m_profile;

  // The video being shown: its provider and placement, for the reward the provider reports.
  private string m_incentivized_provider;
  private string m_incentivized_placement;

  private IEnumerator ad_system_busy_waiter () {
    m_ad_system_busy = true;
    yield return new WaitForSeconds(m_ad_system_busy_timeout);
    m_ad_system_busy = false;
  }

  public static bool ad_system_is_busy () {
    return (AdSystem.Instance.m_ad_system_busy);
  }

  private void Awake () {}

  public static void cache_interstitial (string placement_alias) {}

  public static void disable_banner () {}

  public static void disable_interstitials () {
    AdSystem ad_system = AdSystem.Instance;
    ad_system.m_interstitials_disabled_ref++;
  }

  public static bool enable_banner (string placement_alias) {
    return (false);
  }

  public static void enable_interstitials () {
    // The guard keeps the counter from going negative, so extra enable calls cannot cancel a later
    // disable in advance.
    if (AdSystem.Instance.m_interstitials_disabled_ref > 0) {
      AdSystem ad_system = AdSystem.Instance;
      ad_system.m_interstitials_disabled_ref--;
    }
  }

  public static void hide_banner () {}

  public static bool is_ad_system_is_busy () {
    return (AdSystem.Instance.m_ad_system_busy);
  }

  public static bool is_interstitial_active () {
    return (false);
  }

  public static void next_banner () {}

  public static void quit_game () {
  }

  /// <summary>
  /// Reads the named mediation profile (a text asset of that name) and starts the SDKs it names.
  /// </summary>
  public static bool request_profile (string profile_name) {
    TextAsset profile_json = Resources.Load(profile_name) as TextAsset;
    AdSystem ad_system = AdSystem.Instance;
    ad_system.m_profile = profile_json == null ? null : AdSystemProfileParserJSON.parse(profile_json.text);
    if (ad_system.m_profile == null || AdSystemConfig.Instance == null) {
      ad_system.m_profile = null;
      return (false);
    }
    foreach (AdWrapperBase sdk in AdSystemConfig.AdSDKs) {
      if (ad_system.m_profile.is_provider_active(sdk.get_identity())) {
        sdk.initialize(AD_SYSTEM_MANAGER_NAME);
      }
    }
    return (true);
  }

  // Hands the placement to the providers its mediation lists, best priority first; false when none takes it.
  private bool show (string placement_alias, AdMediation.ServiceType type) {
    AdMediation mediation = m_profile == null ? null : m_profile.get_mediation(placement_alias, type);
    for (AdProvider provider = mediation == null ? null : mediation.get_first_provider(); provider != null; provider = mediation.get_next_provider()) {
      foreach (AdWrapperBase sdk in AdSystemConfig.AdSDKs) {
        if (sdk.get_identity() == provider.m_provider && (type == AdMediation.ServiceType.Incentivized ? sdk is IIncentivized : sdk is IInterstitial)) {
          if (type == AdMediation.ServiceType.Incentivized) {
            m_incentivized_provider = provider.m_provider;
            m_incentivized_placement = placement_alias;
            ((IIncentivized)sdk).show(provider.m_placement_id);
          } else {
            ((IInterstitial)sdk).show(provider.m_placement_id);
          }
          if (mediation.m_limiter != null) {
            mediation.m_limiter.shown(type == AdMediation.ServiceType.Incentivized ? m_profile.m_limiter_incentivized : m_profile.m_limiter_interstitial);
          }
          StartCoroutine(ad_system_busy_waiter());
          return (true);
        }
      }
    }
    return (false);
  }

  // The ad plugins' answers, sent to this object by name (AD_SYSTEM_MANAGER_NAME) on a later frame.
  private void on_interstitial_displayed (string placement_id) {
    if (OnInterstitialDisplayedEvent != null) {
      OnInterstitialDisplayedEvent();
    }
  }

  private void on_interstitial_dismissed (string placement_id) {
    if (OnInterstitialDismissedEvent != null) {
      OnInterstitialDismissedEvent();
    }
  }

  private void on_incentivized_reward_granted (string reward_amount) {
    RewardGrantedInfo info = new RewardGrantedInfo(m_incentivized_provider, int.Parse(reward_amount), m_incentivized_placement);
    if (OnIncentivizedRewardGrantedEvent != null) {
      OnIncentivizedRewardGrantedEvent(ref info);
    }
  }

  public void reset_banner_priority_cycle () {
  }

  public static void set_quit_interstitial_placement (string placement) {
  }

  public static void show_banner () {
  }

  public static void show_incentivized (string placement_alias) {
    if (ad_system_is_busy()) {
      return;
    }
    if (!AdSystem.Instance.show(placement_alias, AdMediation.ServiceType.Incentivized) && OnIncentivizedFailedEvent != null) {
      OnIncentivizedFailedEvent(placement_alias);
    }
  }

  public static void show_interstitial (string placement_alias) {
    // Returns early while busy or while any disable_interstitials call is still unmatched.
    if (ad_system_is_busy() || AdSystem.Instance.m_interstitials_disabled_ref > 0) {
      return;
    }
    if (!AdSystem.Instance.show(placement_alias, AdMediation.ServiceType.Interstitial) && OnInterstitialFailedEvent != null) {
      OnInterstitialFailedEvent();
    }
  }

  /// <summary>
  /// Reuses a GameObject named AD_SYSTEM_MANAGER_NAME if one exists and adds the component only
  /// when it is missing. It then marks the object DontDestroyOnLoad so that the cached s_instance
  /// still points at a live component after scene changes.
  /// </summary>
  private static AdSystem Instance {
    get {
      if (s_instance == null) {
        GameObject manager = GameObject.Find(AD_SYSTEM_MANAGER_NAME);
        if (manager == null) {
          manager = new GameObject(AD_SYSTEM_MANAGER_NAME);
        }

        s_instance = manager.GetComponent<AdSystem>();
        if (s_instance == null) {
          s_instance = manager.AddComponent<AdSystem>();
        }
        DontDestroyOnLoad(manager);
      }
      return s_instance;
    }
  }
}
