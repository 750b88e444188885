/*
 * Adapts AdMob banners and interstitials to the shared IBanner and IInterstitial interfaces by
 * forwarding each call to GCAdMobBanner or GCAdMobInterstitial. initialize must run first. It
 * checks which AdMob IDs exist, sets up only those ad kinds, and records which ones it enabled.
 * shutdown later tears down only what initialize set up. In the editor, initialize and banner
 * enabling return early, so no native calls are made there.
 */
using System.Collections;
using UnityEngine;

public sealed class AdMobAdapter : AdWrapperBase, IBanner, IInterstitial {
  [SerializeField]
  private bool m_use_smart_banners = true;

  private bool m_initialized;
  private bool m_interstitials_available;
  private bool m_banners_available;

  void IBanner.disable () {
    GCAdMobBanner.destroy_banner();
  }

  /// <summary>
  /// Returns false in the editor so callers treat the banner as not shown; elsewhere it reports
  /// true once the create_banner call has been made.
  /// </summary>
  bool IBanner.enable (int refresh_frequency_in_sec, AdSystemBannerPosition position, string params_in) {
    if (Application.isEditor) {
      return (false);
    }
    GCAdMobBanner.create_banner(refresh_frequency_in_sec, position);
    return (true);
  }

  void IBanner.hide () {
    GCAdMobBanner.hide_banner();
  }

  void IBanner.next () {
    GCAdMobBanner.refresh_banner();
  }

  void IBanner.show () {
    GCAdMobBanner.show_banner();
  }

  void IInterstitial.cache (string placement_alias) {
    // cache and show both call request_interstitial and differ only in the flag they pass; the
    // placement alias is not forwarded.
    GCAdMobInterstitial.request_interstitial(true);
  }

  void IInterstitial.on_pause () {}

  void IInterstitial.on_quit () {}

  void IInterstitial.on_unpause () {
    GCAdMobInterstitial.unpaused();
  }

  void IInterstitial.show (string placement_alias) {
    GCAdMobInterstitial.request_interstitial(false);
  }

  public override void create_platform_banner (System.Collections.Hashtable value_table) {
    GCAdMobBanner.create_platform_banner(value_table);
  }

  public override void create_platform_interstitial (System.Collections.Hashtable value_table) {
    GCAdMobInterstitial.create_platform_interstitial(value_table);
  }

  public override void enable_test_mode () {
    GCAdMobInterstitial.enable_test_mode();
  }

  public override string get_identity () {
    return "AdMob";
  }

  public override void initialize (string callback_handler) {
    if (Application.isEditor) {
      return;
    }
    m_banners_available = AppIDs.has_string_id(ValidAppIDs.AdMobID);
    m_interstitials_available = AppIDs.has_string_id(ValidAppIDs.AdMobInterstitialId);

    if (m_banners_available) {
      GCAdMobBanner.init(AppIDs.AdMobID);
      GCAdMobBanner.set_callback_handler(callback_handler);
      GCAdMobBanner.use_smart_banners(m_use_smart_banners);
    }

    if (m_interstitials_available) {
      GCAdMobInterstitial.init(AppIDs.AdMobInterstitialId);
      GCAdMobInterstitial.set_callback_handler(callback_handler);
    }
    m_initialized = true;
  }

  public override void shutdown () {
    // Does nothing if initialize never completed or in the editor, because no AdMob objects were
    // set up in either case.
    if (m_initialized && !Application.isEditor) {
      if (m_banners_available) {
        (this as IBanner).disable();
      }
      if (m_interstitials_available) {
        GCAdMobInterstitial.stop();
        GCAdMobInterstitial.destroy();
      }
    }
  }
}
