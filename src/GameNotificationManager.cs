/*
 * Schedules and processes the game's local notifications. Awake gathers the notification
 * components below this object. update_notification_fire_times copies each eligible notification's
 * raw time into FireTime and then repeats three steps until nothing falls in the blackout: it
 * enforces a daily cap, keeps a minimum gap between notifications, and moves night-time ones to
 * the blackout end hour. process_notification records the notification's reward, announces it
 * through on_game_notification_processed_event, and grants stored rewards through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameNotificationManager : MonoBehaviourSingleton<GameNotificationManager>
{
    /// <summary>
    /// Holds the largest pending reward per resource type; process_notification fills it and
    /// consume_rewards_coroutine empties it.
    /// </summary>
    private Dictionary<PlayerResourceType, int> m_rewards_earned = new Dictionary<PlayerResourceType, int>();
    /// <summary>
    /// The blackout runs from this hour (inclusive) through midnight to m_blackout_period_end_hour
    /// (exclusive), so the check assumes the span wraps past midnight.
    /// </summary>
    [SerializeField]
    private int m_blackout_period_start_hour;
    [SerializeField]
    private int m_blackout_period_end_hour;
    /// <summary>
    /// Every active GameNotificationBase under this object, gathered once in Awake, so
    /// notifications added later are not included.
    /// </summary>
    private List<GameNotificationBase> m_notifications;
    /// <summary>
    /// Set after a scheduling pass and cleared by a deferred callback; while it is set,
    /// update_notification_fire_times returns at once.
    /// </summary>
    private bool m_updated;

    public static Action<GameNotificationBase> on_game_notification_processed_event;

    private void Awake()
    {
        MonoBehaviourSingleton<GameNotificationManager>.Instance = this;
        this.m_notifications = new List<GameNotificationBase>(this.GetComponentsInChildren<GameNotificationBase>());
    }

    //iTunes doesn't like us sending them at night
    private DateTime clamp_around_blackout_period(DateTime date)
    {
        // With start 22 and end 8: 23:30 on day D is moved to 08:00 on D+1, 07:00 on day D is
        // moved to 08:00 the same day, and 12:00 is left as it is.
        if (!is_in_blackout_period(date))
            return date;

        DateTime new_date = new DateTime(date.Year, date.Month, date.Day, m_blackout_period_end_hour, 0, 0, 0, date.Kind);

        // The end hour on the same calendar day is already past for evening times, so those move
        // to the next morning.
        if (new_date < date)
            new_date = new_date.AddDays(1.0);

        return new_date;
    }

    private IEnumerator consume_rewards_coroutine()
    {
        // Grants each stored amount with source Notifications, then clears the table so nothing is
        // granted twice.
        foreach (KeyValuePair<PlayerResourceType, int> pair in m_rewards_earned)
        {
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(pair.Key, pair.Value, PlayerResourceSource.Notifications);
        }

        m_rewards_earned.Clear();
        yield return null;
    }

    public GameNotificationBase get_notification(NotificationType type, bool update_fire_times = false)
    {
        if (update_fire_times)
            update_notification_fire_times();

        // Returns the first child with a matching type, or null when there is none.
        return m_notifications.FirstOrDefault(x => x.NotificationType == type);
    }

    private bool is_in_blackout_period(DateTime date)
    {
        // An hour counts as blackout if it is at or after the start hour, or before the end hour.
        return date.Hour >= m_blackout_period_start_hour || date.Hour < m_blackout_period_end_hour;
    }

    public void process_notification(NotificationType type, Hashtable custom_data)
    {
        // The caller must pass a type that has a child notification, because the result is used
        // without a check.
        GameNotificationBase notification = get_notification(type);

        //store rewards to be consumed in the coroutine on the game loop
        if (notification.Reward.ResourceType != PlayerResourceType.Invalid && notification.Reward.ChangeAmount > 0)
        {
            int curr_change_amount = 0;
            // Amounts are not summed; the larger one is kept. Rewards of 5 then 10 of one type
            // store 10, and 10 then 5 also store 10.
            if (m_rewards_earned.TryGetValue(notification.Reward.ResourceType, out curr_change_amount))
            {
                if (notification.Reward.ChangeAmount > curr_change_amount)
                    m_rewards_earned[notification.Reward.ResourceType] = notification.Reward.ChangeAmount;
            }
            else
                m_rewards_earned[notification.Reward.ResourceType] = notification.Reward.ChangeAmount;
        }

        //broadcast notification
        if (on_game_notification_processed_event != null)
            on_game_notification_processed_event(notification);

        // StartCoroutine runs the coroutine up to its first yield at once, so stored rewards are
        // granted before this method returns.
        StartCoroutine(consume_rewards_coroutine());
    }

    public void update_notification_fire_times()
    {
        if (m_updated)
            return;

        bool in_blackout = false;
        // Only notifications that are schedulable and whose raw time is still in the future take
        // part; the rest keep their old FireTime.
        var schedulable_notifications = m_notifications.FindAll(x => x.Schedulable && x.OriginalFireTime > DateTime.Now);
        // OriginalFireTime is read again here, so a type that computes a new value on each read
        // may get a time other than the one just tested.
        schedulable_notifications.ForEach(x => x.FireTime = x.OriginalFireTime);
        schedulable_notifications.Sort((x, y) => x.FireTime.CompareTo(y.FireTime));
        do
        {
            // Rebuilt on every outer pass from the current FireTime values, keyed by day of the
            // month.
            Dictionary<int, List<GameNotificationBase>> dictionary_notifications_per_day 
                = new Dictionary<int, List<GameNotificationBase>>();

            foreach (GameNotificationBase notif in schedulable_notifications)
            {
                if (!dictionary_notifications_per_day.ContainsKey(notif.FireTime.Day))
                    dictionary_notifications_per_day[notif.FireTime.Day] = new List<GameNotificationBase>();
                dictionary_notifications_per_day[notif.FireTime.Day].Add(notif);
            }

            in_blackout = false;

            //first make sure there are no more than allowed per day
            bool rebalanced = false;
            List<int> days = null;

            do
            {
                rebalanced = false;
                days = dictionary_notifications_per_day.Keys.ToList();
                days.Sort((x, y) => { return x.CompareTo(y); });

                for (int i = 0; i < days.Count; i++)
                {
                    var notifications_today = dictionary_notifications_per_day[days[i]];

                    notifications_today.Sort((x, y) => x.FireTime.CompareTo(y.FireTime));

                    // With a cap of 2 and notifications at 10:00, 14:00 and 18:00 on one day, the
                    // 18:00 one moves to the next day; the latest ones are moved first.
                    if (notifications_today.Count > ABVariables.NOTIFICATIONS_MAX_PER_DAY.Value)
                    {
                        //put into next day
                        for (int j = notifications_today.Count - 1; j >= ABVariables.NOTIFICATIONS_MAX_PER_DAY.Value; j--)
                        {
                            DateTime dt = notifications_today[j].FireTime;

                            var dt_next_day = dt.AddDays(1d);

                            var key_next_day = dt_next_day.Day;

                            if (!dictionary_notifications_per_day.ContainsKey(key_next_day))
                            {
                                dictionary_notifications_per_day[key_next_day] = new List<GameNotificationBase>();
                            }
                            // The receiving day may be new or already checked in this pass, so
                            // another pass is needed to check it against the cap.
                            rebalanced = true; //we moved into a next day so force a rebalance

                            // Moved notifications land at the blackout end hour of the following
                            // day, the earliest time there that is outside the blackout.
                            notifications_today[j].FireTime = new DateTime(
                                dt_next_day.Year, dt_next_day.Month, dt_next_day.Day,
                                m_blackout_period_end_hour, 0, 0, 0, dt_next_day.Kind);

                            dictionary_notifications_per_day[key_next_day].Add(notifications_today[j]);

                            notifications_today.RemoveAt(j);

                            dictionary_notifications_per_day[days[i]] = notifications_today;
                        }
                    }
                }
            } while (rebalanced);

            //then make sure that notifications are separated by preferred amount
            bool time_change = false;

            do
            {
                // This pass repeats only after an exact tie is broken, because a tie can reorder
                // the list and needs a new sort.
                time_change = false;
                days = dictionary_notifications_per_day.Keys.ToList();
                days.Sort((x, y) => x.CompareTo(y));

                foreach (int day in days)
                {
                    var notifications_today = dictionary_notifications_per_day[day];

                    notifications_today.Sort((x, y) => x.FireTime.CompareTo(y.FireTime));

                    for (int i = 1; i < notifications_today.Count; i++)
                    {
                        var current = notifications_today[i];
                        var last = notifications_today[i - 1];

                        // On an exact tie, the notification with the higher NotificationType value
                        // is delayed, so lower enum values keep their time.
                        if (current.FireTime == last.FireTime)
                        {
                            //see which one has a priority
                            if (current.NotificationType < last.NotificationType)
                                last.FireTime = last.FireTime.AddHours(ABVariables.NOTIFICATIONS_MIN_HOURS_BETWEEN.Value);
                            else
                                current.FireTime = current.FireTime.AddHours(ABVariables.NOTIFICATIONS_MIN_HOURS_BETWEEN.Value);

                            time_change = true;
                        }
                        else if (current.FireTime <= last.FireTime.AddHours(ABVariables.NOTIFICATIONS_MIN_HOURS_BETWEEN.Value))
                        {
                            // With a 3-hour gap, 10:00 followed by 11:00 becomes 10:00 and 13:00,
                            // and later items are compared against the new time in this same loop.
                            current.FireTime = last.FireTime.AddHours(ABVariables.NOTIFICATIONS_MIN_HOURS_BETWEEN.Value);
                        }
                    }
                }

            } while (time_change);

            //then make sure that notifications don't happen during blackout period
            foreach (int day in days)
            {
                var notifications_today = dictionary_notifications_per_day[day];

                foreach (GameNotificationBase notif in notifications_today)
                {
                    // Spacing can push times into the blackout; any clamp sets in_blackout, so
                    // grouping, the cap and spacing all run again on the new times.
                    if (is_in_blackout_period(notif.FireTime))
                    {
                        notif.FireTime = clamp_around_blackout_period(notif.FireTime);
                        in_blackout = true;
                    }
                }
            }
        } while (in_blackout); //keep doing it until we corrected it

        m_updated = true;

        // m_updated blocks recalculation until the callback passed to GameHelper.wait_to_call
        // runs.
        GameHelper.wait_to_call(this, () =>
            {
                m_updated = false;
            }, 0f);

        //debug it
        if (Debug.isDebugBuild)
        {
            // Sorting m_notifications reorders the list itself, which affects which child
            // get_notification finds first when two share a type.
            m_notifications.Sort((x, y) => x.FireTime.CompareTo(y.FireTime));

            var debug_s = string.Format("{0} Notifications Setup on {1}", m_notifications.Count, DateTime.Now);

            foreach (GameNotificationBase notif in m_notifications)
            {
                debug_s = string.Format("{0}\n{1},  Schedulable: {2}{3}", debug_s, notif.NotificationType.ToString(), notif.Schedulable,
                    notif.Schedulable ? string.Format(" , FireTime: {0} , OriginalFireTime: {1}", notif.FireTime, notif.OriginalFireTime) : string.Empty);
            }
        }
    }
}
