/*
 * Holds ad settings in a ScriptableObject asset under Resources so it can be loaded by name at
 * runtime. Instance loads the asset once and caches it. AdSDKs hands out a read-only wrapper, so
 * callers cannot change the configured list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class AdSystemConfig : ScriptableObject {
  // Constants
  public const string ASSET_FILE_NAME = "AdSystemConfig";
  public const string ASSET_FILE_PATH = "Assets/Resources/" + ASSET_FILE_NAME + ".asset";

  // Members
  [SerializeField]
  private int m_banner_cycle_frequency_in_seconds = 90;
  [SerializeField]
  private List<AdWrapperBase> m_ad_sdks = new List<AdWrapperBase>();

  // Properties
  public static ReadOnlyCollection<AdWrapperBase> AdSDKs {
    get {
      return (new ReadOnlyCollection<AdWrapperBase>(Instance.m_ad_sdks));
    }
  }

  public static int BannerCycleRefreshFrequency {
    get {
      return (Instance.m_banner_cycle_frequency_in_seconds);
    }
  }

  /// <summary>
  /// If the asset is missing or of another type, Resources.Load with as yields null; s_instance
  /// then stays null and the load is retried on each access.
  /// </summary>
  public static AdSystemConfig Instance {
    get {
      if (s_instance == null) {
        s_instance = Resources.Load(AdSystemConfig.ASSET_FILE_NAME) as AdSystemConfig;
      }
      return (s_instance);
    }
  }

  private static AdSystemConfig s_instance;
}
