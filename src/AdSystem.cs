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

  public static event Action OnBannerClickedEvent { add {} remove {} }
  public static event Action OnBannerLoadedEvent { add {} remove {} }
  public static event Action<string> OnIncentivizedDismissedEvent { add {} remove {} }
  public static event Action<string> OnIncentivizedDisplayedEvent { add {} remove {} }
  public static event Action<string> OnIncentivizedFailedEvent { add {} remove {} }
  public static event Action OnInterstitialDismissedEvent { add {} remove {} }
  public static event Action OnInterstitialDisplayedEvent { add {} remove {} }
  public static event Action OnInterstitialFailedEvent { add {} remove {} }
  public static event Action OnInterstitialQuitCancelledEvent { add {} remove {} }

  private float m_ad_system_busy_timeout = 4f;

  private bool m_ad_system_busy = false;

  /// <summary>
  /// Counts disable_interstitials calls not yet matched by an enable; two disables followed by one
  /// enable still leave interstitials off, with the count at 1.
  /// </summary>
  private int m_interstitials_disabled_ref = 0;

  private static AdSystem s_instance;

  private IEnumerator ad_system_busy_waiter () {
    yield return (null);
  }

  public static bool ad_system_is_busy () {
    return (false);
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

  public static bool request_profile (string profile_name) {
    return (false);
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
  }

  public static void show_interstitial (string placement_alias) {
    // Returns early while busy or while any disable_interstitials call is still unmatched.
    if (ad_system_is_busy() || AdSystem.Instance.m_interstitials_disabled_ref > 0) {
      return;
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
