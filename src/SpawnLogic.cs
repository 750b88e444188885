/*
 * Chooses which loot to spawn: request_random_loot picks between the prize and capsule categories,
 * and get_random_capsule picks among the unlocked resource, boost and claw capsule categories,
 * handing the final choice to PrizeManager or CapsuleManager. A saved countdown of grabs,
 * GrabsUntilCapsuleMysteryReward, overrides capsule selection with a mystery reward capsule once
 * it reaches zero. Awake must run before request_random_loot, because it builds the main category
 * array and subscribes the countdown to grab attempt changes and purchases. on_world_setup seeds
 * the countdown only when nothing is saved, so it carries over between sessions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnLogic : MonoBehaviour
{
  /// <summary>
  /// Selectable category whose Utility is exposed through IUtilityObject to
  /// UtilityHelper.get_random_object; the base value is the serialized m_utility.
  /// </summary>
  [Serializable]
  class Category : IUtilityObject
  {
    [SerializeField] float m_utility;

    public virtual float Utility { get { return m_utility; } }
  }

  /// <summary>
  /// Prize category whose utility slides toward m_utility_low_prize_to_capsule_ratio while spawned
  /// prizes are few relative to spawned capsules.
  /// </summary>
  [Serializable]
  class PrizeCategory : Category
  {
    [SerializeField] float m_utility_low_prize_to_capsule_ratio;
    [SerializeField] float m_low_prize_to_capsule_ratio_threshold;

    /// <summary>
    /// Counts spawned prizes and capsules and divides their ratio by the threshold; Mathf.Lerp(0,
    /// 1, t) clamps t, so the result stays in [0, 1]. Example: 3 prizes, 2 capsules and threshold 3
    /// give 1.5 / 3 = 0.5, while 6 prizes give 1.
    /// </summary>
    float get_normalized_low_prize_to_capsule_ratio()
    {
      List<WorldObject> spawned_objects = MonoBehaviourSingleton<WorldObjectFactory>.Instance.SpawnedObjects;
      float num_prizes = 0f;
      float num_capsules = 0f;

      for (int i = 0; i < spawned_objects.Count; ++i)
      {
        if (spawned_objects[i].LootReference is LootPrize)
          num_prizes++;

        if (spawned_objects[i].LootReference is LootCapsule)
          num_capsules++;
      }

      // With no capsules spawned the ratio cannot be formed, so it counts as fully reached and the
      // base utility applies.
      if (num_capsules == 0f)
        return 1f;

      return Mathf.Lerp(0f, 1f, num_prizes / num_capsules / m_low_prize_to_capsule_ratio_threshold);
    }

    /// <summary>
    /// A ratio of 0 yields the low-ratio utility, 1 yields the serialized base utility, and 0.5
    /// yields their midpoint.
    /// </summary>
    public override float Utility { get { return Mathf.Lerp(m_utility_low_prize_to_capsule_ratio, base.Utility, get_normalized_low_prize_to_capsule_ratio()); } }
  }

  const string GRABS_UNTIL_CAPSULE_MYSTERY_REWARD_SAVE_KEY = "SpawnLogic::GrabsUntilCapsuleMysteryReward";

  [SerializeField] PrizeCategory m_prizes;
  [SerializeField] Category m_capsules;
  [SerializeField] Category m_boosts;
  [SerializeField] Category m_claws;
  [SerializeField] Category m_resources;

  Category[] m_main_categories;

  /// <summary>
  /// Saved through SaveSystem and read as 0 when unsaved, which makes the mystery reward eligible
  /// at once if on_world_setup has not seeded it.
  /// </summary>
  public int GrabsUntilCapsuleMysteryReward { get { return SaveSystem.get_int(GRABS_UNTIL_CAPSULE_MYSTERY_REWARD_SAVE_KEY, 0); } private set { SaveSystem.set_int(GRABS_UNTIL_CAPSULE_MYSTERY_REWARD_SAVE_KEY, value); } }

  void Awake()
  {
    // Only prizes and capsules compete in request_random_loot; the boost, claw and resource
    // categories are used inside get_random_capsule.
    m_main_categories = new Category[] { m_prizes, m_capsules };
    Statistics.on_grab_attempts_changed_event += this.on_grab_attempts_changed_listener;
    IAPHelper.on_purchase_successful_event += this.on_purchase_successful_listener;
  }

  public LootCapsule get_random_capsule()
  {
    // The mystery reward check comes first, and when it passes it also restarts the countdown.
    if (ready_for_capsule_mystery_reward())
      return MonoBehaviourSingleton<CapsuleManager>.Instance.get_random_capsule<LootCapsuleMysteryReward>();

    List<Category> categories = new List<Category>();

    if (MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.Resource))
      categories.Add(m_resources);

    if (MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.Boost))
      categories.Add(m_boosts);

    if (MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.Claw))
      categories.Add(m_claws);

    // Returns null when no resource, boost or claw capsule type is unlocked.
    if (categories.Count > 0)
    {
      Category category = UtilityHelper.get_random_object<Category>(categories);

      if (category == m_resources)
        return MonoBehaviourSingleton<CapsuleManager>.Instance.get_random_capsule<LootCapsuleResource>();

      if (category == m_boosts)
        return MonoBehaviourSingleton<CapsuleManager>.Instance.get_random_capsule<LootCapsuleBoost>();

      if (category == m_claws)
        return MonoBehaviourSingleton<CapsuleManager>.Instance.get_random_capsule<LootCapsuleClaw>();
    }

    return null;
  }

  void on_grab_attempts_changed_listener(int delta)
  {
    // Counts down by the number of new grab attempts and stops at 0: 5 with delta 1 gives 4, and 5
    // with delta 7 gives 0.
    GrabsUntilCapsuleMysteryReward = Mathf.Max(0, GrabsUntilCapsuleMysteryReward - delta);
  }

  void on_incentivized_completed_listener(ref RewardGrantedInfo info)
  {
    // Resets the countdown only for a positive reward whose provider name lacks the listed token.
    if (!info.m_provider_name.Contains("Beldarex") && info.m_reward_amount > 0)
      reset_capsule_mystery_reward_tracker();
  }

  void on_purchase_successful_listener(IAPOffer offer)
  {
    reset_capsule_mystery_reward_tracker();
  }

  public void on_world_setup()
  {
    if (!SaveSystem.has_key(GRABS_UNTIL_CAPSULE_MYSTERY_REWARD_SAVE_KEY, SaveKeyType.Other))
      reset_capsule_mystery_reward_tracker();
  }

  bool ready_for_capsule_mystery_reward()
  {
    if (!MonoBehaviourSingleton<CapsuleManager>.Instance.is_unlocked(CapsuleType.MysteryReward))
      return false;

    if (MonoBehaviourSingleton<WorldObjectFactory>.Instance.is_spawned<LootCapsuleMysteryReward>(true))
      return false;

    if (GrabsUntilCapsuleMysteryReward > 0)
      return false;

    // Restarting here makes each successful check use up the reward, so the next one waits a full
    // new interval.
    reset_capsule_mystery_reward_tracker();
    return true;
  }

  public LootBase request_random_loot()
  {
    Category category = UtilityHelper.get_random_object<Category>(m_main_categories);

    if (category == m_prizes)
      return MonoBehaviourSingleton<PrizeManager>.Instance.get_random_current_prize();

    if (category == m_capsules)
      return get_random_capsule();

    return null;
  }

  public LootBase request_random_loot<T>() where T : LootBase
  {
    // LootPrize and LootCapsule take the same paths as request_random_loot; any other T goes
    // straight to CapsuleManager and skips the mystery reward check.
    if (typeof(T) == typeof(LootPrize))
      return MonoBehaviourSingleton<PrizeManager>.Instance.get_random_current_prize();

    if (typeof(T) == typeof(LootCapsule))
      return get_random_capsule();

    return MonoBehaviourSingleton<CapsuleManager>.Instance.get_random_capsule<T>();
  }

  void reset_capsule_mystery_reward_tracker()
  {
    // The base interval grows by the decline step for each NumDeclineVideo: default 20, step 5 and
    // a count of 2 give 30.
    GrabsUntilCapsuleMysteryReward = ABVariables.CAPSULE_MYSTERY_REWARD_GRABS_DEFAULT.Value + ABVariables.CAPSULE_MYSTERY_REWARD_GRABS_DECLINE_STEP.Value * LootCapsuleMysteryReward.NumDeclineVideo;
    // Adds a random share within plus or minus the variance, truncated to int: variance 0.2
    // drawing 0.1 turns 30 into 33, before clamping to the min and max.
    GrabsUntilCapsuleMysteryReward += (int)(GrabsUntilCapsuleMysteryReward * UnityEngine.Random.Range(-ABVariables.CAPSULE_MYSTERY_REWARD_GRAB_VARIANCE.Value, ABVariables.CAPSULE_MYSTERY_REWARD_GRAB_VARIANCE.Value));
    GrabsUntilCapsuleMysteryReward = Mathf.Clamp(GrabsUntilCapsuleMysteryReward, ABVariables.CAPSULE_MYSTERY_REWARD_GRABS_MIN.Value, ABVariables.CAPSULE_MYSTERY_REWARD_GRABS_MAX.Value);

    CapsuleLock mystery_reward_lock = Array.Find(MonoBehaviourSingleton<CapsuleManager>.Instance.CapsuleLocks, x => x.CapsuleType == CapsuleType.MysteryReward);
    // Adds any grabs still needed to unlock the mystery reward capsule: UnlockGrabs 50 with 40
    // attempts adds 10, so the countdown cannot finish before the unlock.
    GrabsUntilCapsuleMysteryReward += Mathf.Max(0, mystery_reward_lock.UnlockGrabs - Statistics.NumGrabAttempts);
  }
}
