/*
 * Links the AdColony rewarded-video calls to the shared ad wrapper. initialize registers the
 * callback handler, enables logging and hands the app and zone ids to GCAdColonyIncentivized.
 * After that, show builds a request table and asks for a rewarded video. The banner, interstitial,
 * cache, pause and shutdown hooks are empty.
 */
using UnityEngine;
using System.Collections;

public sealed class AdColonyAdapter : AdWrapperBase, IIncentivized {

  /// <summary>
  /// This flag is static, so one initialize call on any instance enables show on all instances.
  /// </summary>
  private static bool s_initialized = false;

  void IIncentivized.cache(string placement_alias)
  {
  }

  public override void create_platform_banner(Hashtable value_table)
  {
  }

  public override void create_platform_incentivized(Hashtable value_table)
  {
    // The zone id is written into the caller's own table before that table is passed on.
    value_table["GC_ZONE_ID"] = AppIDs.AdColonyV4VZoneID;
    GCAdColonyIncentivized.create_platform_incentivized(value_table);
  }

  public override void create_platform_interstitial(Hashtable value_table)
  {
  }

  public override void enable_test_mode()
  {
  }

  public override string get_identity()
  {
    return "AdColony";
  }

  public override void initialize(string callback_handler)
  {
    GCAdColonyIncentivized.set_callback_handler(callback_handler);
    GCAdColonyIncentivized.enable_logging();
    GCAdColonyIncentivized.init(AppIDs.AdColonyAppID, AppIDs.AdColonyV4VZoneID);
    s_initialized = true;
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

  public override void shutdown()
  {
  }

  void IIncentivized.show(string placement_alias)
  {
    // Before initialize has run, show does nothing and raises no error.
    if (s_initialized)
    {
      Hashtable ag = new Hashtable();
      ag["PLACEMENT_ID"] = placement_alias;
      ag["GC_PLATFORM_NAME"] = this.get_identity();
      ag["GC_ZONE_ID"] = AppIDs.AdColonyV4VZoneID;
      GCAdColonyIncentivized.show_incentivized(ag);
    }
  }
}
