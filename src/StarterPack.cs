/*
 * Runs a starter pack offer as a repeating cycle: a window of NUM_HOURS_ACTIVE hours saved as End,
 * followed by a cooldown measured in grab attempts before the next window. on_setup must be called
 * first; the first login then runs init once, which opens a window when the Boost capsule is
 * unlocked and no grab requirement remains. When a window expires, check_for_end loads the next
 * requirement from STARTER_PACK_GRAB_REQUIREMENTS, and grab attempts count it down. A successful
 * purchase deletes End, which closes the window.
 */
using System;
using System.Linq;

public class StarterPack
{
  const string DATE_END_SAVE_KEY = "StarterPack::DateEnd";
  const string GRABS_INDEX_SAVE_KEY = "StarterPack::GrabsIndex";
  const string GRABS_REQUIRED_SAVE_KEY = "StarterPack::GrabsRequired";
  const int NUM_HOURS_ACTIVE = 8;

  static StarterPack s_instance = new StarterPack();
  public static StarterPack Instance { get { return s_instance; } }
  public static event Action on_starter_pack_initialized_event;

  public DateTime End { get { return SaveSystem.get_date(DATE_END_SAVE_KEY, default(DateTime)); } private set { SaveSystem.set_date(DATE_END_SAVE_KEY, value); } }
  /// <summary>
  /// Clamped into the requirement array on both read and write, so advancing past the last entry
  /// keeps reusing it.
  /// </summary>
  public int GrabsIndex { get { return UnityEngine.Mathf.Clamp(SaveSystem.get_int(GRABS_INDEX_SAVE_KEY, 0), 0, ABVariables.STARTER_PACK_GRAB_REQUIREMENTS.Value.Length - 1); } private set { SaveSystem.set_int(GRABS_INDEX_SAVE_KEY, UnityEngine.Mathf.Clamp(value, 0, ABVariables.STARTER_PACK_GRAB_REQUIREMENTS.Value.Length - 1)); } }
  public int GrabsRequired { get { return SaveSystem.get_int(GRABS_REQUIRED_SAVE_KEY, 0); } private set { SaveSystem.set_int(GRABS_REQUIRED_SAVE_KEY, UnityEngine.Mathf.Max(0, value)); } }

  public TimeSpan TimeRemaining { get { return End - NetworkTime.ProjectedDate; } }

  void check_for_end()
  {
    // An End above default means a window was set; once it has passed, the key is removed and the
    // next requirement is loaded. With requirements {10, 20, 30} and index 0, GrabsRequired
    // becomes 10 and the index becomes 1; at index 2 the index stays 2 and 30 repeats.
    if (End > default(DateTime) && End < NetworkTime.ProjectedDate)
    {
      SaveSystem.delete_key(DATE_END_SAVE_KEY, SaveKeyType.Other);
      GrabsRequired = ABVariables.STARTER_PACK_GRAB_REQUIREMENTS.Value[GrabsIndex++];
    }
  }

  public void debug_end_early(float seconds)
  {
    End = NetworkTime.ProjectedDate.AddSeconds(seconds);
  }

  public void debug_start_early()
  {
    MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(PlayerResourceType.CurrencyLimited, MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(PlayerResourceType.CurrencyLimited), PlayerResourceSource.IAP);
    GrabsRequired = 0;
    End = NetworkTime.ProjectedDate.AddHours(NUM_HOURS_ACTIVE);
    // Removing before adding keeps a single subscription when this runs more than once.
    IAPHelper.on_purchase_successful_event -= this.on_purchase_successful_listener;
    IAPHelper.on_purchase_successful_event += this.on_purchase_successful_listener;

    if (on_starter_pack_initialized_event != null)
      on_starter_pack_initialized_event();
  }

  void init()
  {
    if (MonoBehaviourSingleton<ProductManager>.Instance.HasPurchasedProductIAP)
      SaveSystem.delete_key(DATE_END_SAVE_KEY, SaveKeyType.Other);
    else
    {
      if (CapsuleManager.Instance.is_unlocked(CapsuleType.Boost))
      {
        check_for_end();

        if (GrabsRequired <= 0)
        {
          // Keeps an unexpired saved window instead of restarting its timer.
          if (!SaveSystem.has_key(DATE_END_SAVE_KEY, SaveKeyType.Other))
            End = NetworkTime.ProjectedDate.AddHours(NUM_HOURS_ACTIVE);

          if (on_starter_pack_initialized_event != null)
            on_starter_pack_initialized_event();
        }
      }
    }
  }

  public bool is_active()
  {
    // Rolls an expired window over first, so callers never see a stale End.
    check_for_end();
    return NetworkTime.ProjectedDate < End;
  }

  void on_grab_attempts_changed_listener(int delta)
  {
    // Counts down only after the first window (index above 0) and while no window is saved; the
    // setter floors the result at 0.
    if (GrabsIndex != 0 && !SaveSystem.has_key(DATE_END_SAVE_KEY, SaveKeyType.Other))
      GrabsRequired -= delta;
  }

  void on_main_login_listener()
  {
    // Unsubscribing makes init run only for the first login event.
    Main.on_login_event -= this.on_main_login_listener;
    init();
  }

  void on_purchase_successful_listener(IAPOffer offer)
  {
    IAPHelper.on_purchase_successful_event -= this.on_purchase_successful_listener;
    SaveSystem.delete_key(DATE_END_SAVE_KEY, SaveKeyType.Other);
  }

  public void on_setup()
  {
    Main.on_login_event += this.on_main_login_listener;
    IAPHelper.on_purchase_successful_event += this.on_purchase_successful_listener;
    Statistics.on_grab_attempts_changed_event += this.on_grab_attempts_changed_listener;
  }
}
