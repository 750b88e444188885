/*
 * Keeps persistent gameplay counters in SaveSystem, one int or float per key, with each key built
 * by formatting a template with an enum name or keyword. on_setup subscribes static listeners to
 * game events; each listener raises its counters through increment_value, and the public getters
 * and properties read them back with 0 as the default. NumGrabAttempts is also writable, and
 * setting it raises on_grab_attempts_changed_event with the change, which drives grab countdowns
 * elsewhere. on_setup should run once, because each call adds another subscription and would count
 * every event again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Statistics
{
  const string KEY_WORD_CAPSULE = "Capsule";
  const string KEY_WORD_CAPSULE_CLAW = "CapsuleClaw";
  const string KEY_WORD_LOOT = "Loot";
  const string KEY_WORD_PRIZE = "Prize";
  const string KEY_WORD_TOTAL = "Total";
  const string NUM_CLAW_BONUS_UNIQUE_ACTIVATED_SAVE_KEY = "Statistics::NumClawBonusUniqueActivated";
  /// <summary>
  /// Shared by the per-type counters and the total, which formats KEY_WORD_TOTAL into
  /// Statistics::NumTotalActivated.
  /// </summary>
  const string NUM_CLAW_BONUSES_ACTIVATED_SAVE_KEY = "Statistics::Num{0}Activated";
  const string NUM_CLAW_SOLD_SAVE_KEY = "Statistics::NumClawSold";
  const string NUM_CLAW_UPGRADES_SAVE_KEY = "Statistics::NumClawUpgrades";
  const string NUM_CURRENCY_LIMITED_COLLECTED_SAVE_KEY = "Statistics::NumCurrencyLimitedCollected";
  const string NUM_GRAB_ATTEMPTS_SAVE_KEY = "Statistics::NumGrabAttempts";
  const string NUM_GRABS_DEPLETED_SAVE_KEY = "Statistics::Num{0}GrabsDepleted";
  const string NUM_LOGIN_REWARD_FINAL_SAVE_KEY = "Statistics::NumLoginRewardFinal";
  const string NUM_LOOT_ACQUIRED_SAVE_KEY = "Statistics::Num{0}Acquired";
  const string NUM_MISSIONS_COMPLETED_SAVE_KEY = "Statistics::NumMissionsCompleted";
  const string NUM_PLAYER_RESOURCE_ACQUIRED_SAVE_KEY = "Statistics::Num{0}Acquired";
  const string NUM_PRIZE_RARITY_SAVE_KEY = "Statistics::NumPrizeRarity{0}";
  const string TOTAL_TIME_BOOST = "Statistics::TotalBoostTime";

  /// <summary>
  /// Raised with the difference between the new and the old grab attempt count.
  /// </summary>
  public static event Action<int> on_grab_attempts_changed_event;

  public static int get_grabs_depleted_count(MachineType machine_type)
  {
    // The key is the template filled with the enum value's name, and an unset key reads as 0.
    return SaveSystem.get_int(string.Format(NUM_GRABS_DEPLETED_SAVE_KEY, machine_type.ToString()), 0);
  }

  public static int get_num_acquired(LootPrizeRarity rarity)
  {
    return SaveSystem.get_int(string.Format(NUM_PRIZE_RARITY_SAVE_KEY, rarity.ToString()), 0);
  }

  public static int get_num_acquired(PlayerResourceType resource_type)
  {
    return SaveSystem.get_int(string.Format(NUM_PLAYER_RESOURCE_ACQUIRED_SAVE_KEY, resource_type.ToString()), 0);
  }

  public static int get_num_activated(ClawBonusType claw_bonus_type)
  {
    return SaveSystem.get_int(string.Format(NUM_CLAW_BONUSES_ACTIVATED_SAVE_KEY, claw_bonus_type.ToString()), 0);
  }

  static void increment_value(string save_key, int delta = 1)
  {
    // Read-modify-write with 0 for a missing key, so the first increment creates the key holding
    // the delta.
    SaveSystem.set_int(save_key, SaveSystem.get_int(save_key, 0) + delta);
  }

  static void increment_value(string save_key, float delta)
  {
    SaveSystem.set_float(save_key, SaveSystem.get_float(save_key, 0f) + delta);
  }

  static void on_boost_activated_listener(Boost boost, BoostActivationType activation_type, float time)
  {
    // Compares against the other active boosts, leaving out the boost just activated.
    List<Boost> active_boosts = BoostManager.Instance.get_active_boosts();
    active_boosts.Remove(boost);

    float longest_active_duration = 0f;
    active_boosts.ForEach(x => longest_active_duration = Mathf.Max(longest_active_duration, x.TimeRemaining));

    // Counts only time beyond the longest other active boost, so overlaps are not counted twice: a
    // 60 s boost with another boost at 45 s remaining adds 15, and with 90 s remaining adds
    // nothing.
    time -= longest_active_duration;

    if (time > 0)
      increment_value(TOTAL_TIME_BOOST, time);
  }

  static void on_claw_proc_listener(ClawBonusBase claw_bonus)
  {
    string key = string.Format(NUM_CLAW_BONUSES_ACTIVATED_SAVE_KEY, claw_bonus.ClawBonusType.ToString());

    // Checked before incrementing: a type's key is absent only before its first activation, so the
    // unique counter rises once per type.
    if (!SaveSystem.has_key(key, SaveKeyType.Other))
      increment_value(NUM_CLAW_BONUS_UNIQUE_ACTIVATED_SAVE_KEY, 1);

    increment_value(key, 1);
    increment_value(string.Format(NUM_CLAW_BONUSES_ACTIVATED_SAVE_KEY, KEY_WORD_TOTAL), 1);
  }

  static void on_claw_sold_listener(ClawSaveData claw_save_data)
  {
    increment_value(NUM_CLAW_SOLD_SAVE_KEY, 1);
  }

  static void on_claw_upgraded_listener(ClawSaveData claw_save_data, ClawAttribute[] attributes)
  {
    increment_value(NUM_CLAW_UPGRADES_SAVE_KEY, 1);
  }

  static void on_currency_limted_collected_listener(int amount_collected)
  {
    increment_value(NUM_CURRENCY_LIMITED_COLLECTED_SAVE_KEY, 1);
  }

  static void on_login_reward_listener(LoginRewardSlot login_reward_slot)
  {
    // Counts only the last slot of the login reward list.
    if (MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots.IndexOf(login_reward_slot) == MonoBehaviourSingleton<LoginRewardManager>.Instance.LoginRewardSlots.Count - 1)
      increment_value(NUM_LOGIN_REWARD_FINAL_SAVE_KEY, 1);
  }

  static void on_loot_acquired_listener(LootEventData loot_event_data)
  {
    increment_value(string.Format(NUM_LOOT_ACQUIRED_SAVE_KEY, KEY_WORD_LOOT), 1);

    // The checks are independent, so one loot object can raise several counters in addition to the
    // Loot total.
    if (loot_event_data.loot is LootCapsule)
      increment_value(string.Format(NUM_LOOT_ACQUIRED_SAVE_KEY, KEY_WORD_CAPSULE), 1);

    if (loot_event_data.loot is LootCapsuleClaw)
      increment_value(string.Format(NUM_LOOT_ACQUIRED_SAVE_KEY, KEY_WORD_CAPSULE_CLAW), 1);

    if (loot_event_data.loot is LootPrize)
    {
      increment_value(string.Format(NUM_LOOT_ACQUIRED_SAVE_KEY, KEY_WORD_PRIZE), 1);
      increment_value(string.Format(NUM_PRIZE_RARITY_SAVE_KEY, (loot_event_data.loot as LootPrize).Rarity.ToString()), 1);
    }
  }

  static void on_mission_complete_listener(Mission mission, bool force_skipped)
  {
    increment_value(NUM_MISSIONS_COMPLETED_SAVE_KEY, 1);
  }

  static void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source)
  {
    // Each resource change from a grab counts as one attempt, and setting NumGrabAttempts raises
    // the change event with delta 1.
    if(source == PlayerResourceSource.Grab)
    {
      NumGrabAttempts += 1;
      Machine machine = MachineManager.CurrentMachine;

      // A grab counts as depleting the machine when the remaining amount of its cost resource is
      // below the cost's ChangeAmount: with ChangeAmount 5, 3 left counts and 5 left does not.
      if (machine != null && resource_type == machine.GrabAttemptCost.ResourceType &&
        amount < machine.GrabAttemptCost.ChangeAmount)
      {
        increment_value(string.Format(NUM_GRABS_DEPLETED_SAVE_KEY, machine.MachineType.ToString()), 1);
      }
    }

    // Only gains are tallied; a negative delta from spending leaves the acquired counters
    // unchanged.
    if (delta > 0)
      increment_value(string.Format(NUM_PLAYER_RESOURCE_ACQUIRED_SAVE_KEY, resource_type.ToString()), delta);
  }

  public static void on_setup()
  {
    Boost.on_boost_activated_event += on_boost_activated_listener;
    ClawBonusBase.on_claw_proc_event += on_claw_proc_listener;
    ClawInventory.on_claw_sold_event += on_claw_sold_listener;
    ClawSaveData.on_claw_upgraded_event += on_claw_upgraded_listener;
    LoginRewardManager.on_login_reward_event += on_login_reward_listener;
    LootBase.on_loot_acquired_event += on_loot_acquired_listener;
    Mission.on_mission_complete_event += on_mission_complete_listener;
    PlayerResource.on_resource_changed_event += on_player_resource_changed_listener;
    PlayerResourceCurrencyLimited.on_currency_limted_collected_event += on_currency_limted_collected_listener;
  }

  public static int NumClawBonusActivated { get { return SaveSystem.get_int(string.Format(NUM_CLAW_BONUSES_ACTIVATED_SAVE_KEY, KEY_WORD_TOTAL), 0); } }
  public static int NumClawBonusUniqueActivated { get { return SaveSystem.get_int(NUM_CLAW_BONUS_UNIQUE_ACTIVATED_SAVE_KEY, 0); } }
  public static int NumClawSold { get { return SaveSystem.get_int(NUM_CLAW_SOLD_SAVE_KEY, 0); } }
  public static int NumClawUpgrades { get{ return SaveSystem.get_int(NUM_CLAW_UPGRADES_SAVE_KEY, 0); } }
  /// <summary>
  /// When its own key is unset, reads the Player:: collection count key instead, and 0 if that is
  /// unset too.
  /// </summary>
  public static int NumCurrencyLimitedCollected { get { return SaveSystem.get_int(NUM_CURRENCY_LIMITED_COLLECTED_SAVE_KEY, SaveSystem.get_int("Player::CurrencyLimitedNumTimesCollected", 0)); } }
  /// <summary>
  /// The delta is taken before saving, so changing 40 to 41 stores 41 and raises the event with 1;
  /// the getter falls back to the Player::GrabAttempts key when its own key is unset.
  /// </summary>
  public static int NumGrabAttempts { get { return SaveSystem.get_int(NUM_GRAB_ATTEMPTS_SAVE_KEY, SaveSystem.get_int("Player::GrabAttempts", 0)); } set { int delta = value - NumGrabAttempts; SaveSystem.set_int(NUM_GRAB_ATTEMPTS_SAVE_KEY, value); if (on_grab_attempts_changed_event != null) { on_grab_attempts_changed_event(delta); } } }
  public static int NumLoginRewardFinal{ get{ return SaveSystem.get_int(NUM_LOGIN_REWARD_FINAL_SAVE_KEY, 0); } }
  public static int NumLootAquired { get { return SaveSystem.get_int(string.Format(NUM_LOOT_ACQUIRED_SAVE_KEY, KEY_WORD_LOOT), 0); } }
  public static int NumLootCapsuleAquired { get { return SaveSystem.get_int(string.Format(NUM_LOOT_ACQUIRED_SAVE_KEY, KEY_WORD_CAPSULE), 0); } }
  public static int NumLootCapsuleClawAquired { get { return SaveSystem.get_int(string.Format(NUM_LOOT_ACQUIRED_SAVE_KEY, KEY_WORD_CAPSULE_CLAW), 0); } }
  public static int NumLootPrizeAquired { get { return SaveSystem.get_int(string.Format(NUM_LOOT_ACQUIRED_SAVE_KEY, KEY_WORD_PRIZE), 0); } }
  public static int NumMissionsCompleted { get{ return SaveSystem.get_int(NUM_MISSIONS_COMPLETED_SAVE_KEY, 0); } }
  public static float TotalBoostTime { get { return SaveSystem.get_float(TOTAL_TIME_BOOST, 0f); } }
  /// <summary>
  /// Sums the per-machine depleted counts over every MachineType value.
  /// </summary>
  public static int TotalGrabsDepletedCount { get { int total_count = 0; MachineType[] machine_types = Enum.GetValues(typeof(MachineType)) as MachineType[]; for (int i = 0; i < machine_types.Length; ++i) total_count += get_grabs_depleted_count(machine_types[i]); return total_count; } }
}
