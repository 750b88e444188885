/*
 * Checks game statistics against fixed thresholds and reports achievement progress to Google Play
 * Games through Unity's Social API. Each achievement pairs an ID with the count that unlocks it,
 * except machine completion, which maps each machine type to its own ID. on_setup must run first:
 * it reports every threshold the saved statistics already meet, then subscribes the static
 * listeners to game events. Each listener reads the relevant statistic and either reports 100
 * percent once the threshold is met or adds incremental steps to the platform's counter. Two
 * achievements depend only on in-session state in static fields: claw procs within one frame and
 * the timestamps of recent loot.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;

public class Achievements
{
    /// <summary>
    /// Key is the ID sent to the platform and Value is the threshold a statistic must reach;
    /// check_for_completion compares against Value, and the loot-time pair also uses it as the size
    /// of the timestamp window.
    /// </summary>
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_BOOST_TIME_600                = new KeyValuePair<string, int>("ACHIEVEMENT_ID_BOOST_TIME_600", 600);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_CLAW_BONUS_ACTIVATE_2000      = new KeyValuePair<string, int>("ACHIEVEMENT_ID_CLAW_BONUS_ACTIVATE_2000", 2000);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_CLAW_BONUS_ACTIVATE_UNIQUE_8  = new KeyValuePair<string, int>("ACHIEVEMENT_ID_CLAW_BONUS_ACTIVATE_UNIQUE_8", 8);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_CLAW_BONUS_ACTIVE_3           = new KeyValuePair<string, int>("ACHIEVEMENT_ID_CLAW_BONUS_ACTIVE_3", 3);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_CLAW_LEVEL_75                 = new KeyValuePair<string, int>("ACHIEVEMENT_ID_CLAW_LEVEL_75", 75);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_CLAW_UPGRADE_400              = new KeyValuePair<string, int>("ACHIEVEMENT_ID_CLAW_UPGRADE_400", 400);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_CURRENCY_LIMITED_ACQUIRE_10000= new KeyValuePair<string, int>("ACHIEVEMENT_ID_CURRENCY_LIMITED_ACQUIRE_10000", 10000);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_CURRENCY_LIMITED_COLLECTION_50= new KeyValuePair<string, int>("ACHIEVEMENT_ID_CURRENCY_LIMITED_COLLECTION_50", 50);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_CURRENCY_PRIMARY_ACQUIRE_5000 = new KeyValuePair<string, int>("ACHIEVEMENT_ID_CURRENCY_PRIMARY_ACQUIRE_5000", 5000);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_LOGIN_REWARD_DAY_FINAL        = new KeyValuePair<string, int>("ACHIEVEMENT_ID_LOGIN_REWARD_DAY_FINAL", 4);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_LOOT_BASE_ACQUIRE_10000       = new KeyValuePair<string, int>("ACHIEVEMENT_ID_LOOT_BASE_ACQUIRE_10000", 10000);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_LOOT_BASE_ACQUIRE_TIME_30     = new KeyValuePair<string, int>("ACHIEVEMENT_ID_LOOT_BASE_ACQUIRE_TIME_30", 30);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_LOOT_CAPSULE_ACQUIRE_5000     = new KeyValuePair<string, int>("ACHIEVEMENT_ID_LOOT_CAPSULE_ACQUIRE_5000", 5000);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_LOOT_CAPSULE_CLAW_ACQUIRE_100 = new KeyValuePair<string, int>("ACHIEVEMENT_ID_LOOT_CAPSULE_CLAW_ACQUIRE_100", 100);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_LOOT_PRIZE_ACQUIRE_2000       = new KeyValuePair<string, int>("ACHIEVEMENT_ID_LOOT_PRIZE_ACQUIRE_2000", 2000);
    /// <summary>
    /// Machine completion has no numeric threshold; an ID is reported at 100 percent when that
    /// machine's prize lines are all complete, and machine types missing from this map are never
    /// reported.
    /// </summary>
    private static readonly Dictionary<MachineType, string> ACHIEVEMENT_MACHINE_COMPLETE        = new Dictionary<MachineType, string>()
        {   {MachineType.Arcade, "ACHIEVEMENT_ID_MACHINE_COMPLETE_ARCADE"},
            {MachineType.Boardwalk, "ACHIEVEMENT_ID_MACHINE_COMPLETE_BOARDWALK"},
            {MachineType.DeepSea, "ACHIEVEMENT_ID_MACHINE_COMPLETE_DEEP_SEA"},
            {MachineType.LostRuins, "ACHIEVEMENT_ID_MACHINE_COMPLETE_LOST_RUINS"},
            {MachineType.FantasyLand, "ACHIEVEMENT_ID_MACHINE_COMPLETE_FANTASY_LAND"},
            {MachineType.StarryNile, "ACHIEVEMENT_ID_MACHINE_COMPLETE_STARRY_NILE"} };
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_MISSIONS_COMPLETE_500         = new KeyValuePair<string, int>("ACHIEVEMENT_ID_MISSIONS_COMPLETE_500", 500);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_PLAYER_LEVEL_50               = new KeyValuePair<string, int>("ACHIEVEMENT_ID_PLAYER_LEVEL_50", 50);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_POWER_TORNADO_ACTIVE_2        = new KeyValuePair<string, int>("ACHIEVEMENT_ID_POWER_TORNADO_ACTIVE_2", 2);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_PRIZE_FIVE_STAR               = new KeyValuePair<string, int>("ACHIEVEMENT_ID_PRIZE_FIVE_STAR", 1);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_PRIZE_LINE_LEVELS_50          = new KeyValuePair<string, int>("ACHIEVEMENT_ID_PRIZE_LINE_LEVELS_50", 50);
    private static readonly KeyValuePair<string, int> ACHIEVEMENT_PRIZE_LINE_MAXED_1            = new KeyValuePair<string, int>("ACHIEVEMENT_ID_PRIZE_LINE_MAXED_1", 1);

    /// <summary>
    /// Number of claw procs seen in the frame stored in s_claw_proc_frame; both fields are reset
    /// when a later frame's proc arrives.
    /// </summary>
    private static int        s_claw_proc_counter = 0;
    private static int        s_claw_proc_frame   = 0;
    /// <summary>
    /// Holds Time.time stamps of the most recent loot acquisitions, capped at 30 entries by
    /// on_loot_acquired_listener.
    /// </summary>
    private static List<float>s_collection_times  = new List<float>(ACHIEVEMENT_LOOT_BASE_ACQUIRE_TIME_30.Value);


    /// <summary>
    /// Returns true and reports 100 percent when the statistic has reached the threshold, for
    /// example 600 against 600; below it nothing is sent and false is returned, so callers can fall
    /// back to incremental progress.
    /// </summary>
    private static bool check_for_completion(KeyValuePair<string, int> achievement, int statistic)
    {
        if(statistic >= achievement.Value)
        {
            Social.ReportProgress(achievement.Key, 100, on_report_progress);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds delta steps to an incremental achievement only while the statistic is still below its
    /// threshold; once it is reached the achievement is reported at 100 percent instead. With the
    /// threshold at 2000, a statistic of 1999 adds one step and 2000 reports completion. A delta of
    /// zero or less sends nothing.
    /// </summary>
    private static void increment_progress(KeyValuePair<string, int> achievement, int statistic, int delta = 1)
    {
        if (!check_for_completion(achievement, statistic) && delta > 0)
        {
            PlayGamesPlatform.Instance.IncrementAchievement(achievement.Key, delta, on_report_progress);
        }
    }

    private static void on_all_current_prize_lines_complete_listener()
    {
        string machine_complete_achievement = string.Empty;

        // TryGetValue leaves the ID empty and skips reporting when the current machine type has no
        // entry.
        if (ACHIEVEMENT_MACHINE_COMPLETE.TryGetValue(MachineManager.CurrentMachineType, out machine_complete_achievement))
        {
            Social.ReportProgress(machine_complete_achievement, 100f, on_report_progress);
        }
    }

    private static void on_boost_deactivated_listener(Boost boost)
    {
        // Total boost time is floored before comparing, so 599.9 seconds counts as 599 and stays
        // short of 600.
        int boost_time = Mathf.FloorToInt(Statistics.TotalBoostTime);

        check_for_completion(ACHIEVEMENT_BOOST_TIME_600, boost_time);
    }

    private static void on_claw_proc_listener(ClawBonusBase claw_bonus)
    {
        // The first proc of a new frame stamps that frame and clears the counter, so the count
        // only covers procs fired within a single frame.
        if (s_claw_proc_frame < Time.frameCount)
        {
            s_claw_proc_frame = Time.frameCount;
            s_claw_proc_counter = 0;
        }

        if (s_claw_proc_frame == Time.frameCount)
        {
            ++s_claw_proc_counter;
        }

        // Three procs in the same frame give a counter of 3 and complete the achievement; procs
        // spread over separate frames each restart the count at 1.
        check_for_completion(ACHIEVEMENT_CLAW_BONUS_ACTIVE_3, s_claw_proc_counter);
        check_for_completion(ACHIEVEMENT_CLAW_BONUS_ACTIVATE_UNIQUE_8, Statistics.NumClawBonusUniqueActivated);

        increment_progress(ACHIEVEMENT_CLAW_BONUS_ACTIVATE_2000, Statistics.NumClawBonusActivated);
    }

    private static void on_claw_upgraded_listener(ClawSaveData claw_save_data, ClawAttribute[] attributes)
    {
        increment_progress(ACHIEVEMENT_CLAW_UPGRADE_400, Statistics.NumClawUpgrades);
        check_for_completion(ACHIEVEMENT_CLAW_LEVEL_75, claw_save_data.Level);
    }

    private static void on_currency_limted_collected_listener(int amount_collected)
    {
        increment_progress(ACHIEVEMENT_CURRENCY_LIMITED_COLLECTION_50, Statistics.NumCurrencyLimitedCollected);
    }

    private static void on_login_reward_listener(LoginRewardSlot login_reward_slot)
    {
        check_for_completion(ACHIEVEMENT_LOGIN_REWARD_DAY_FINAL, Statistics.NumLoginRewardFinal);
    }

    private static void on_loot_acquired_listener(LootEventData loot_event_data)
    {
        // The cast yields null for loot that is not a LootPrize, so the prize checks are skipped
        // and only the type checks and base loot count below apply.
        LootPrize loot_prize = loot_event_data.loot as LootPrize;

        if (loot_prize != null)
        {
            if(loot_prize.Rarity == LootPrizeRarity.Five)
            {
                check_for_completion(ACHIEVEMENT_PRIZE_FIVE_STAR, Statistics.get_num_acquired(LootPrizeRarity.Five));
            }

            increment_progress(ACHIEVEMENT_LOOT_PRIZE_ACQUIRE_2000, Statistics.NumLootPrizeAquired);
        }

        // The capsule and claw-capsule checks are separate type tests, so loot matching both types
        // advances both achievements.
        if(loot_event_data.loot is LootCapsule)
        {
            increment_progress(ACHIEVEMENT_LOOT_CAPSULE_ACQUIRE_5000, Statistics.NumLootCapsuleAquired);
        }

        if(loot_event_data.loot is LootCapsuleClaw)
        {
            increment_progress(ACHIEVEMENT_LOOT_CAPSULE_CLAW_ACQUIRE_100, Statistics.NumLootCapsuleClawAquired);
        }

        increment_progress(ACHIEVEMENT_LOOT_BASE_ACQUIRE_10000, Statistics.NumLootAquired);

        // When the window already holds 30 stamps the oldest is dropped before adding the new one,
        // keeping a sliding window of the latest 30 acquisitions.
        if (s_collection_times.Count == ACHIEVEMENT_LOOT_BASE_ACQUIRE_TIME_30.Value)
        {
            s_collection_times.RemoveAt(0);
        }

        s_collection_times.Add(Time.time);

        if (s_collection_times.Count == ACHIEVEMENT_LOOT_BASE_ACQUIRE_TIME_30.Value)
        {
            // Completes when the newest and oldest of the 30 stamps are at most 60 seconds apart;
            // stamps from 10.0 to 65.0 span 55 seconds and report, while 10.0 to 75.0 spans 65 and
            // does not.
            if (s_collection_times[ACHIEVEMENT_LOOT_BASE_ACQUIRE_TIME_30.Value - 1] - s_collection_times[0] <= 60.0f)
            {
                Social.ReportProgress(ACHIEVEMENT_LOOT_BASE_ACQUIRE_TIME_30.Key, 100f, on_report_progress);
            }
        }
    }

    private static void on_mission_complete_listener(Mission mission, bool force_skipped)
    {
        increment_progress(ACHIEVEMENT_MISSIONS_COMPLETE_500, Statistics.NumMissionsCompleted);
    }

    private static void on_player_level_increased_listener(int level)
    {
        // The new level is the statistic and each level-up event adds one step.
        increment_progress(ACHIEVEMENT_PLAYER_LEVEL_50, level);
    }

    private static void on_player_resource_changed_listener(PlayerResourceType resource_type, int amount, int delta, PlayerResourceSource source)
    {
        // Only gains count toward acquisition achievements; spending, with a negative delta, is
        // ignored.
        if (delta > 0)
        {
            if (resource_type == PlayerResourceType.CurrencyLimited)
            {
                // The increment uses the amount gained rather than 1, so a gain of 250 adds 250
                // steps unless the acquired total has already reached the threshold.
                increment_progress(ACHIEVEMENT_CURRENCY_LIMITED_ACQUIRE_10000, Statistics.get_num_acquired(PlayerResourceType.CurrencyLimited), delta);
            }

            if (resource_type == PlayerResourceType.CurrencyPrimary)
            {
                increment_progress(ACHIEVEMENT_CURRENCY_PRIMARY_ACQUIRE_5000, Statistics.get_num_acquired(PlayerResourceType.CurrencyPrimary), delta);
            }
        }
    }

    private static void on_power_tornado_activated_listener(int active_count)
    {
        // Fires on the reported active count alone; it is not rechecked in on_setup.
        if (active_count >= ACHIEVEMENT_POWER_TORNADO_ACTIVE_2.Value)
        {
            Social.ReportProgress(ACHIEVEMENT_POWER_TORNADO_ACTIVE_2.Key, 100f, on_report_progress);
        }
    }

    private static void on_prize_line_complete_listener(PrizeLine prize_line, AcquisitionType acquisition_type)
    {
        // The maxed-line count decides the one-time achievement, while the total prize-line level
        // count drives the incremental one.
        check_for_completion(ACHIEVEMENT_PRIZE_LINE_MAXED_1, MonoBehaviourSingleton<PrizeLineManager>.Instance.NumPrizeLinesMaxed);
        increment_progress(ACHIEVEMENT_PRIZE_LINE_LEVELS_50, MonoBehaviourSingleton<PrizeLineManager>.Instance.NumPrizeLineLevels);
    }

    /// <summary>
    /// Receives the platform's success flag for every report and increment; the result is not acted
    /// on.
    /// </summary>
    private static void on_report_progress(bool success)
    {
    }

    /// <summary>
    /// Must run before any listener fires, and only once: every call adds another subscription to
    /// each event, so a second call would run each listener twice per event. Only
    /// check_for_completion is used here, so statistics that have not reached a threshold send
    /// nothing at startup.
    /// </summary>
    public static void on_setup()
    {
        check_for_completion(ACHIEVEMENT_BOOST_TIME_600, Mathf.FloorToInt(Statistics.TotalBoostTime));
        check_for_completion(ACHIEVEMENT_CLAW_UPGRADE_400, Statistics.NumClawUpgrades);
        check_for_completion(ACHIEVEMENT_CLAW_BONUS_ACTIVATE_UNIQUE_8, Statistics.NumClawBonusUniqueActivated);
        check_for_completion(ACHIEVEMENT_CLAW_BONUS_ACTIVATE_2000, Statistics.NumClawBonusActivated);

        // Passes the threshold itself when any claw in the inventory is at level 75 or higher and
        // 0 otherwise, rather than a specific claw's level.
        check_for_completion(ACHIEVEMENT_CLAW_LEVEL_75, MonoBehaviourSingleton<ClawInventory>.Instance.Claws.Find(x => x.Level >= ACHIEVEMENT_CLAW_LEVEL_75.Value) != null ? ACHIEVEMENT_CLAW_LEVEL_75.Value : 0);

        check_for_completion(ACHIEVEMENT_CURRENCY_LIMITED_ACQUIRE_10000, Statistics.get_num_acquired(PlayerResourceType.CurrencyLimited));
        check_for_completion(ACHIEVEMENT_CURRENCY_LIMITED_COLLECTION_50, Statistics.NumCurrencyLimitedCollected);
        check_for_completion(ACHIEVEMENT_CURRENCY_PRIMARY_ACQUIRE_5000, Statistics.get_num_acquired(PlayerResourceType.CurrencyPrimary));

        check_for_completion(ACHIEVEMENT_LOGIN_REWARD_DAY_FINAL, Statistics.NumLoginRewardFinal);
        check_for_completion(ACHIEVEMENT_LOOT_BASE_ACQUIRE_10000, Statistics.NumLootAquired);
        check_for_completion(ACHIEVEMENT_LOOT_CAPSULE_ACQUIRE_5000, Statistics.NumLootCapsuleAquired);
        check_for_completion(ACHIEVEMENT_LOOT_CAPSULE_CLAW_ACQUIRE_100, Statistics.NumLootCapsuleClawAquired);
        check_for_completion(ACHIEVEMENT_LOOT_PRIZE_ACQUIRE_2000, Statistics.NumLootPrizeAquired);

        check_for_completion(ACHIEVEMENT_MISSIONS_COMPLETE_500, Statistics.NumMissionsCompleted);
        check_for_completion(ACHIEVEMENT_PLAYER_LEVEL_50, MonoBehaviourSingleton<Player>.Instance.Level);
        check_for_completion(ACHIEVEMENT_PRIZE_LINE_MAXED_1, MonoBehaviourSingleton<PrizeLineManager>.Instance.NumPrizeLinesMaxed);
        check_for_completion(ACHIEVEMENT_PRIZE_LINE_LEVELS_50, MonoBehaviourSingleton<PrizeLineManager>.Instance.NumPrizeLineLevels);
        check_for_completion(ACHIEVEMENT_PRIZE_FIVE_STAR, Statistics.get_num_acquired(LootPrizeRarity.Five));

        // Reports every machine whose prize lines PrizeLineManager already marks complete,
        // covering machines finished before this session.
        foreach (KeyValuePair<MachineType, string> kvp in ACHIEVEMENT_MACHINE_COMPLETE)
        {
            if(MonoBehaviourSingleton<PrizeLineManager>.Instance.is_complete(kvp.Key))
            {
                Social.ReportProgress(kvp.Value, 100f, on_report_progress);
            }
        }

        // Subscriptions come after the startup checks, so events fired during setup do not reach
        // the listeners.
        Boost.on_boost_deactivated_event                    += on_boost_deactivated_listener;
        ClawBonusBase.on_claw_proc_event                    += on_claw_proc_listener;
        ClawSaveData.on_claw_upgraded_event                 += on_claw_upgraded_listener;       //Claw upgrade
        LoginRewardManager.on_login_reward_event            += on_login_reward_listener;        //Login
        LootBase.on_loot_acquired_event                     += on_loot_acquired_listener;       //Loot
        Mission.on_mission_complete_event                   += on_mission_complete_listener;
        Player.on_level_increased_event                     += on_player_level_increased_listener;
        PlayerResource.on_resource_changed_event            += on_player_resource_changed_listener;
        PlayerResourceCurrencyLimited.on_currency_limted_collected_event += on_currency_limted_collected_listener;
        PrizeLine.on_prize_line_complete_event              += on_prize_line_complete_listener;
        PrizeLineManager.on_all_current_prize_lines_complete_event += on_all_current_prize_lines_complete_listener; //Machine complete
        PowerTornado.on_power_tornado_activate_event        += on_power_tornado_activated_listener;
    }
}
