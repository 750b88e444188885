/*
 * Maps each UI component type to the prefab resource that carries it, and builds instances of
 * those prefabs on request. The prefab IDs are set in the Inspector on one scene object, and Awake
 * publishes that object as the singleton instance. on_setup copies the IDs into a static table
 * keyed by type, then calls the static register method of every tutorial type in the table. After
 * that, instantiate<T> looks up T, loads the prefab through ResourceManager, and either passes it
 * to GameHelper's singleton helper or clones it and returns its T component. validate logs every
 * mapping whose prefab file name differs from its type name.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

public class UIPrefabReferences : MonoBehaviourSingleton<UIPrefabReferences>
{
  /// <summary>
  /// Each serialized ResourceID below is filled in the Inspector and only takes effect once
  /// on_setup pairs it with a component type. Adding a prefab therefore needs both a field here and
  /// a matching Add line in on_setup.
  /// </summary>
  [SerializeField]
  ResourceID m_flyoff_bin_boost;
  [SerializeField]
  ResourceID m_flyoff_bin_claw;
  [SerializeField]
  ResourceID m_flyoff_bin_currency_limited;
  [SerializeField]
  ResourceID m_flyoff_bin_currency_premium;
  [SerializeField]
  ResourceID m_flyoff_bin_currency_primary;
  [SerializeField]
  ResourceID m_flyoff_bin_prize;
  [SerializeField]
  ResourceID m_flyoff_bin_prize_complete;
  [SerializeField]
  ResourceID m_flyoff_bin_xp;
  [SerializeField]
  ResourceID m_flyoff_boost_currency_limited;
  [SerializeField]
  ResourceID m_flyoff_boost_currency_premium;
  [SerializeField]
  ResourceID m_flyoff_boost_currency_primary;
  [SerializeField]
  ResourceID m_flyoff_boost_xp;
  [SerializeField]
  ResourceID m_flyoff_claw_boost;
  [SerializeField]
  ResourceID m_flyoff_claw_currency_limited;
  [SerializeField]
  ResourceID m_flyoff_claw_currency_premium;
  [SerializeField]
  ResourceID m_flyoff_claw_currency_primary;
  [SerializeField]
  ResourceID m_flyoff_claw_xp;
  [SerializeField]
  ResourceID m_flyoff_currency_limited_xp;
  [SerializeField]
  ResourceID m_flyoff_currency_premium_xp;
  [SerializeField]
  ResourceID m_flyoff_currency_primary_xp;
  [SerializeField]
  ResourceID m_flyoff_popup_boost;
  [SerializeField]
  ResourceID m_flyoff_popup_currency_limited_00;
  [SerializeField]
  ResourceID m_flyoff_popup_currency_limited_01;
  [SerializeField]
  ResourceID m_flyoff_popup_currency_premium_00;
  [SerializeField]
  ResourceID m_flyoff_popup_currency_premium_01;
  [SerializeField]
  ResourceID m_flyoff_popup_currency_primary_00;
  [SerializeField]
  ResourceID m_flyoff_popup_points;
  [SerializeField]
  ResourceID m_flyoff_popup_points_bonus;
  [SerializeField]
  ResourceID m_flyoff_popup_prize_wheel_prize;
  [SerializeField]
  ResourceID m_flyoff_popup_xp;
  [SerializeField]
  ResourceID m_flyoff_prize_line_xp;
  [SerializeField]
  ResourceID m_flyoff_prize_wheel_currency_premium;
  [SerializeField]
  ResourceID m_flyoff_screen_currency_limited;
  [SerializeField]
  ResourceID m_flyoff_screen_currency_primary;
  [SerializeField]
  ResourceID m_flyoff_screen_upgrade;
  [SerializeField]
  ResourceID m_flyoff_text_down;
  [SerializeField]
  ResourceID m_flyoff_text_up;
  [SerializeField]
  ResourceID m_flyoff_toast_boost_offer;
  [SerializeField]
  ResourceID m_hud_bottom;
  [SerializeField]
  ResourceID m_hud_top;
  [SerializeField]
  ResourceID m_popup_boost_offer;
  [SerializeField]
  ResourceID m_popup_claw_attribute;
  [SerializeField]
  ResourceID m_popup_claw_sell;
  [SerializeField]
  ResourceID m_popup_confirmation;
  [SerializeField]
  ResourceID m_popup_facebook_invite;
  [SerializeField]
  ResourceID m_popup_facebook_share;
  [SerializeField]
  ResourceID m_popup_generic_message;
  [SerializeField]
  ResourceID m_popup_level_up;
  [SerializeField]
  ResourceID m_popup_login_reward;
  [SerializeField]
  ResourceID m_popup_machine_complete;
  [SerializeField]
  ResourceID m_popup_missions;
  [SerializeField]
  ResourceID m_popup_mystery_reward;
  [SerializeField]
  ResourceID m_popup_prize_info;
  [SerializeField]
  ResourceID m_popup_prize_wheel;
  [SerializeField]
  ResourceID m_popup_quit;
  [SerializeField]
  ResourceID m_popup_rate_us;
  [SerializeField]
  ResourceID m_popup_player_resource_info;
  [SerializeField]
  ResourceID m_popup_player_resource_offer;
  [SerializeField]
  ResourceID m_popup_sale_currency_premium;
  [SerializeField]
  ResourceID m_popup_settings;
  [SerializeField]
  ResourceID m_popup_starter_pack;
  [SerializeField]
  ResourceID m_popup_video_not_ready;
  [SerializeField]
  ResourceID m_popup_watch_videos;
  [SerializeField]
  ResourceID m_screen_claws;
  [SerializeField]
  ResourceID m_screen_machines;
  [SerializeField]
  ResourceID m_screen_prize_lines;
  [SerializeField]
  ResourceID m_screen_prize_wheel;
  [SerializeField]
  ResourceID m_screen_shop;
  [SerializeField]
  ResourceID m_toaster;
  [SerializeField]
  ResourceID m_tutorial_capsule_unlock_00;
  [SerializeField]
  ResourceID m_tutorial_capsule_unlock_01;
  [SerializeField]
  ResourceID m_tutorial_capsule_unlock_02;
  [SerializeField]
  ResourceID m_tutorial_currency_limited_01;
  [SerializeField]
  ResourceID m_tutorial_free_prize_wheel_spin_00;
  [SerializeField]
  ResourceID m_tutorial_hud_bottom_claws_00;
  [SerializeField]
  ResourceID m_tutorial_hud_bottom_grab_00;
  [SerializeField]
  ResourceID m_tutorial_hud_bottom_grab_01;
  [SerializeField]
  ResourceID m_tutorial_joystick_00;
  [SerializeField]
  ResourceID m_tutorial_joystick_01;
  [SerializeField]
  ResourceID m_tutorial_screen_claws_00;
  [SerializeField]
  ResourceID m_tutorial_screen_claws_01;
  [SerializeField]
  ResourceID m_tutorial_screen_machine_00;
  [SerializeField]
  ResourceID m_tutorial_screen_machine_01;
  [SerializeField]
  ResourceID m_tutorial_screen_prize_lines_00;
  [SerializeField]
  ResourceID m_tutorial_screen_prize_lines_01;
  [SerializeField]
  ResourceID m_tutorial_screen_prize_wheel_00;
  [SerializeField]
  ResourceID m_tutorial_screen_prize_wheel_01;
  [SerializeField]
  ResourceID m_tutorial_toast_prize_line_00;
  [SerializeField]
  ResourceID m_tutorial_toast_prize_line_01;
  [SerializeField]
  ResourceID m_tutorial_toast_prize_line_02;
  [SerializeField]
  ResourceID m_widget_debug;
  [SerializeField]
  ResourceID m_widget_objective_icon;
  /// <summary>
  /// on_setup pairs this field with WidgetRewardIcon, not with a type named after the field.
  /// validate compares against that type name, so the prefab file must be named WidgetRewardIcon to
  /// pass.
  /// </summary>
  [SerializeField]
  ResourceID m_widget_reward;

  /// <summary>
  /// Static table from component type to prefab ID, shared by the static instantiate methods. It
  /// stays null until on_setup has run, so calling instantiate earlier fails with a
  /// NullReferenceException at TryGetValue.
  /// </summary>
  private static Dictionary<System.Type, ResourceID> s_prefab_mappings;

  /// <summary>
  /// Returns null when T has no mapping or its prefab fails to load. When singleton is true,
  /// creating the instance is left entirely to GameHelper.instantiate_singleton; otherwise the
  /// prefab is cloned and the clone's T component is returned.
  /// </summary>
  public static T instantiate<T>(bool singleton = true) where T : MonoBehaviour
  {
    ResourceID prefab_resource;
    // The key is the exact type T, so asking for a base class or interface of a mapped type finds
    // nothing, even when a mapped prefab carries a derived component.
    if (!s_prefab_mappings.TryGetValue(typeof(T), out prefab_resource))
    {
      return null;
    }

    GameObject prefab = ResourceManager.load_prefab(prefab_resource);
    if (prefab == null)
    {
      return null;
    }

    if (singleton)
    {
      return GameHelper.instantiate_singleton<T>(prefab);
    }
    else
    {
      // On a GameObject, .gameObject returns the object itself, so this clones the whole prefab
      // hierarchy into the scene.
      GameObject instantiated_object = GameObject.Instantiate(prefab.gameObject) as GameObject;
      if (instantiated_object == null)
      {
        return null;
      }

      // GetComponent only searches the clone's root object, so T must sit on the prefab root.
      // Otherwise this returns null, and the clone is left in the scene with nothing returning it.
      return instantiated_object.GetComponent<T>();
    }
  }

  /// <summary>
  /// Always creates a new, non-singleton instance and puts it under anchor. When the mapping or the
  /// load fails, it returns null and leaves anchor untouched.
  /// </summary>
  public static T instantiate<T>(Transform anchor) where T : MonoBehaviour
  {
    T instantiated_object = instantiate<T>(false);
    if (instantiated_object != null)
    {
      // Reparenting through the parent property keeps the object's world position. reset_locals
      // runs only afterwards, so it acts on the transform as a child of anchor.
      instantiated_object.transform.parent = anchor;
      GameHelper.reset_locals(instantiated_object.transform);
    }

    return instantiated_object;
  }

  /// <summary>
  /// Only publishes the instance. The type table is not built until on_setup is called.
  /// </summary>
  void Awake()
  {
    Instance = this;
  }

  #region Methods - Update
  /// <summary>
  /// Dictionary.Add throws ArgumentException when a key is added twice, so each type may appear
  /// only once below. Because the table is built in a local and assigned at the end, a throw here
  /// leaves s_prefab_mappings at its previous value.
  /// </summary>
  public void on_setup()
  {
    Dictionary<System.Type, ResourceID> prefab_mappings = new Dictionary<System.Type, ResourceID>();

    prefab_mappings.Add(typeof(FlyoffBinBoost), m_flyoff_bin_boost);
    prefab_mappings.Add(typeof(FlyoffBinClaw), m_flyoff_bin_claw);
    prefab_mappings.Add(typeof(FlyoffBinCurrencyLimited), m_flyoff_bin_currency_limited);
    prefab_mappings.Add(typeof(FlyoffBinCurrencyPremium), m_flyoff_bin_currency_premium);
    prefab_mappings.Add(typeof(FlyoffBinCurrencyPrimary), m_flyoff_bin_currency_primary);
    prefab_mappings.Add(typeof(FlyoffBinPrize), m_flyoff_bin_prize);
    prefab_mappings.Add(typeof(FlyoffBinPrizeComplete), m_flyoff_bin_prize_complete);
    prefab_mappings.Add(typeof(FlyoffBinXP), m_flyoff_bin_xp);
    prefab_mappings.Add(typeof(FlyoffBoostCurrencyLimited), m_flyoff_boost_currency_limited);
    prefab_mappings.Add(typeof(FlyoffBoostCurrencyPremium), m_flyoff_boost_currency_premium);
    prefab_mappings.Add(typeof(FlyoffBoostCurrencyPrimary), m_flyoff_boost_currency_primary);
    prefab_mappings.Add(typeof(FlyoffBoostXP), m_flyoff_boost_xp);
    prefab_mappings.Add(typeof(FlyoffClawBoost), m_flyoff_claw_boost);
    prefab_mappings.Add(typeof(FlyoffClawCurrencyLimited), m_flyoff_claw_currency_limited);
    prefab_mappings.Add(typeof(FlyoffClawCurrencyPremium), m_flyoff_claw_currency_premium);
    prefab_mappings.Add(typeof(FlyoffClawCurrencyPrimary), m_flyoff_claw_currency_primary);
    prefab_mappings.Add(typeof(FlyoffClawXP), m_flyoff_claw_xp);
    prefab_mappings.Add(typeof(FlyoffCurrencyLimitedXP), m_flyoff_currency_limited_xp);
    prefab_mappings.Add(typeof(FlyoffCurrencyPremiumXP), m_flyoff_currency_premium_xp);
    prefab_mappings.Add(typeof(FlyoffCurrencyPrimaryXP), m_flyoff_currency_primary_xp);
    prefab_mappings.Add(typeof(FlyoffPopupBoost), m_flyoff_popup_boost);
    prefab_mappings.Add(typeof(FlyoffPopupCurrencyLimited00), m_flyoff_popup_currency_limited_00);
    prefab_mappings.Add(typeof(FlyoffPopupCurrencyLimited01), m_flyoff_popup_currency_limited_01);
    prefab_mappings.Add(typeof(FlyoffPopupCurrencyPremium00), m_flyoff_popup_currency_premium_00);
    prefab_mappings.Add(typeof(FlyoffPopupCurrencyPremium01), m_flyoff_popup_currency_premium_01);
    prefab_mappings.Add(typeof(FlyoffPopupCurrencyPrimary00), m_flyoff_popup_currency_primary_00);
    prefab_mappings.Add(typeof(FlyoffPopupPoints), m_flyoff_popup_points);
    prefab_mappings.Add(typeof(FlyoffPopupPointsBonus), m_flyoff_popup_points_bonus);
    prefab_mappings.Add(typeof(FlyoffPopupPrizeWheelPrize), m_flyoff_popup_prize_wheel_prize);
    prefab_mappings.Add(typeof(FlyoffPopupXP), m_flyoff_popup_xp);
    prefab_mappings.Add(typeof(FlyoffPrizeLineXP), m_flyoff_prize_line_xp);
    prefab_mappings.Add(typeof(FlyoffPrizeWheelCurrencyPremium), m_flyoff_prize_wheel_currency_premium);
    prefab_mappings.Add(typeof(FlyoffScreenCurrencyLimited), m_flyoff_screen_currency_limited);
    prefab_mappings.Add(typeof(FlyoffScreenCurrencyPrimary), m_flyoff_screen_currency_primary);
    prefab_mappings.Add(typeof(FlyoffScreenUpgrade), m_flyoff_screen_upgrade);
    prefab_mappings.Add(typeof(FlyoffTextDown), m_flyoff_text_down);
    prefab_mappings.Add(typeof(FlyoffTextUp), m_flyoff_text_up);
    prefab_mappings.Add(typeof(FlyoffToastBoostOffer), m_flyoff_toast_boost_offer);
    prefab_mappings.Add(typeof(HUDBottom), m_hud_bottom);
    prefab_mappings.Add(typeof(HUDTop), m_hud_top);
    prefab_mappings.Add(typeof(PopupBoostOffer), m_popup_boost_offer);
    prefab_mappings.Add(typeof(PopupClawAttribute), m_popup_claw_attribute);
    prefab_mappings.Add(typeof(PopupClawSell), m_popup_claw_sell);
    prefab_mappings.Add(typeof(PopupConfirmation), m_popup_confirmation);
    prefab_mappings.Add(typeof(PopupFacebookInvite), m_popup_facebook_invite);
    prefab_mappings.Add(typeof(PopupFacebookShare), m_popup_facebook_share);
    prefab_mappings.Add(typeof(PopupGenericMessage), m_popup_generic_message);
    prefab_mappings.Add(typeof(PopupLevelUp), m_popup_level_up);
    prefab_mappings.Add(typeof(PopupLoginReward), m_popup_login_reward);
    prefab_mappings.Add(typeof(PopupMachineComplete), m_popup_machine_complete);
    prefab_mappings.Add(typeof(PopupMissions), m_popup_missions);
    prefab_mappings.Add(typeof(PopupMysteryReward), m_popup_mystery_reward);
    prefab_mappings.Add(typeof(PopupPrizeInfo), m_popup_prize_info);
    prefab_mappings.Add(typeof(PopupPrizeWheel), m_popup_prize_wheel);
    prefab_mappings.Add(typeof(PopupQuit), m_popup_quit);
    prefab_mappings.Add(typeof(PopupRateUs), m_popup_rate_us);
    prefab_mappings.Add(typeof(PopupPlayerResourceInfo), m_popup_player_resource_info);
    prefab_mappings.Add(typeof(PopupPlayerResourceOffer), m_popup_player_resource_offer);
    prefab_mappings.Add(typeof(PopupSaleCurrencyPremium), m_popup_sale_currency_premium);
    prefab_mappings.Add(typeof(PopupSettings), m_popup_settings);
    prefab_mappings.Add(typeof(PopupStarterPack), m_popup_starter_pack);
    prefab_mappings.Add(typeof(PopupVideoNotReady), m_popup_video_not_ready);
    prefab_mappings.Add(typeof(PopupWatchVideos), m_popup_watch_videos);
    prefab_mappings.Add(typeof(ScreenClaws), m_screen_claws);
    prefab_mappings.Add(typeof(ScreenMachines), m_screen_machines);
    prefab_mappings.Add(typeof(ScreenPrizeLines), m_screen_prize_lines);
    prefab_mappings.Add(typeof(ScreenPrizeWheel), m_screen_prize_wheel);
    prefab_mappings.Add(typeof(ScreenShop), m_screen_shop);
    prefab_mappings.Add(typeof(Toaster), m_toaster);
    prefab_mappings.Add(typeof(TutorialCapsuleUnlock00), m_tutorial_capsule_unlock_00);
    prefab_mappings.Add(typeof(TutorialCapsuleUnlock01), m_tutorial_capsule_unlock_01);
    prefab_mappings.Add(typeof(TutorialCapsuleUnlock02), m_tutorial_capsule_unlock_02);
    prefab_mappings.Add(typeof(TutorialCurrencyLimited01), m_tutorial_currency_limited_01);
    prefab_mappings.Add(typeof(TutorialFreePrizeWheelSpin00), m_tutorial_free_prize_wheel_spin_00);
    prefab_mappings.Add(typeof(TutorialHUDBottomClaws00), m_tutorial_hud_bottom_claws_00);
    prefab_mappings.Add(typeof(TutorialHUDBottomGrab00), m_tutorial_hud_bottom_grab_00);
    prefab_mappings.Add(typeof(TutorialHUDBottomGrab01), m_tutorial_hud_bottom_grab_01);
    prefab_mappings.Add(typeof(TutorialJoystick00), m_tutorial_joystick_00);
    prefab_mappings.Add(typeof(TutorialJoystick01), m_tutorial_joystick_01);
    prefab_mappings.Add(typeof(TutorialScreenClaws00), m_tutorial_screen_claws_00);
    prefab_mappings.Add(typeof(TutorialScreenClaws01), m_tutorial_screen_claws_01);
    prefab_mappings.Add(typeof(TutorialScreenMachine00), m_tutorial_screen_machine_00);
    prefab_mappings.Add(typeof(TutorialScreenMachine01), m_tutorial_screen_machine_01);
    prefab_mappings.Add(typeof(TutorialScreenPrizeLines00), m_tutorial_screen_prize_lines_00);
    prefab_mappings.Add(typeof(TutorialScreenPrizeLines01), m_tutorial_screen_prize_lines_01);
    prefab_mappings.Add(typeof(TutorialScreenPrizeWheel00), m_tutorial_screen_prize_wheel_00);
    prefab_mappings.Add(typeof(TutorialScreenPrizeWheel01), m_tutorial_screen_prize_wheel_01);
    prefab_mappings.Add(typeof(TutorialToastPrizeLine00), m_tutorial_toast_prize_line_00);
    prefab_mappings.Add(typeof(TutorialToastPrizeLine01), m_tutorial_toast_prize_line_01);
    prefab_mappings.Add(typeof(TutorialToastPrizeLine02), m_tutorial_toast_prize_line_02);
    prefab_mappings.Add(typeof(WidgetDebug), m_widget_debug);
    prefab_mappings.Add(typeof(WidgetObjectiveIcon), m_widget_objective_icon);
    prefab_mappings.Add(typeof(WidgetRewardIcon), m_widget_reward);

    // This must come before register_tutorials, because that method reads the static table and not
    // the local one.
    s_prefab_mappings = prefab_mappings;

    register_tutorials();
  }

  /// <summary>
  /// Walks the table and, for each tutorial type, invokes its public method named register with no
  /// target and no arguments. Dictionary gives no fixed enumeration order, so no tutorial may rely
  /// on another registering first.
  /// </summary>
  void register_tutorials()
  {
    foreach (KeyValuePair<System.Type, ResourceID> prefab_mapping in s_prefab_mappings)
    {
      // IsSubclassOf is true only for strictly derived types, so TutorialBase itself is never
      // invoked.
      if (prefab_mapping.Key.IsSubclassOf(typeof(TutorialBase)))
      {
        // GetMethod(string) searches public static and instance methods. Static methods inherited
        // from a base class are not returned without FlattenHierarchy, so each tutorial must
        // declare its own register. Invoke(null, null) works only for a static method without
        // parameters; other shapes throw.
        MethodInfo method_info = prefab_mapping.Key.GetMethod("register");
        if (method_info != null)
        {
          method_info.Invoke(null, null);
        }
      }
    }
  }

  /// <summary>
  /// Checks each mapping by comparing the type's name with the last segment of its resource path.
  /// It logs an error for every mismatch and never throws, so all mismatches are reported in one
  /// pass.
  /// </summary>
  void validate()
  {
    foreach (KeyValuePair<System.Type, ResourceID> prefab_mapping in s_prefab_mappings)
    {
      // Type.ToString returns the namespace-qualified name, so a mapped type declared inside a
      // namespace would never match its file name.
      string name = prefab_mapping.Key.ToString();
      string path = ResourceRecords.Instance.get_path(prefab_mapping.Value);
      // Takes the text after the last '/'. For example, "a/b/PopupQuit" gives "PopupQuit". With no
      // '/' present, LastIndexOf returns -1, the start becomes 0, and the whole path is compared.
      string resource_name = path.Substring(path.LastIndexOf('/') + 1);
      if (!name.Equals(resource_name))
      {
        Debug.LogError(string.Format("UIPrefabReferences: {0} points at the prefab {1}", name, path));
      }
    }
  }
  #endregion
}
