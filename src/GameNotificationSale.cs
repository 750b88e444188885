/*
 * Sale notification that fires a randomly weighted number of days ahead. It fires at a fixed hour,
 * with one hour for weekdays and another for weekends, and only when the sale conditions hold.
 */
using System;
using UnityEngine;

public class GameNotificationSale : GameNotificationBase
{
    [System.Serializable]
    private class SaleNotificationFireTimeData : IWeightedObject
    {
        [SerializeField]
        private int m_days;
        [SerializeField]
        private int m_weight;
        [SerializeField]
        private float m_weekend_weight_multiplier;

        public int Days
        {
            get
            {
                return m_days;
            }
        }
        
        public int Weight
        {
            get
            {
                // The weight depends on the weekday of the day the offset lands on, so it changes
                // as time passes.
                DateTime date = DateTime.Now.Add(TimeSpan.FromDays(Days)).ToLocalTime();
                if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                    return Mathf.CeilToInt(m_weight * m_weekend_weight_multiplier);

                return m_weight;
            }
        }
    }

    [SerializeField]
    private int m_fire_time_weekday_hour;
    [SerializeField]
    private int m_fire_time_weekend_hour;
    [SerializeField]
    private SaleNotificationFireTimeData[] m_fire_time_data;

    public override NotificationType NotificationType
    {
        get
        {
            return NotificationType.Sale;
        }
    }

    public override DateTime OriginalFireTime
    {
        get
        {
            // Each read makes a new random pick, so two reads can return different days.
            DateTime date = DateTime.Now.Add(TimeSpan.FromDays(WeightedObjectHelper.get_random_object(m_fire_time_data).Days)).ToLocalTime();
            // The minutes and seconds are dropped, and the hour comes from the weekday or weekend
            // field based on the chosen day.
            return new DateTime(date.Year, date.Month, date.Day,
                date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday ?
                m_fire_time_weekend_hour : m_fire_time_weekday_hour, 0, 0, 0, date.Kind);
        }
    }

    public override bool Schedulable
    {
        get
        {
            // Eligibility is delegated entirely to the shared sale check.
            return SaleCurrencyPremiumBase.are_sale_conditions_met();
        }
    }
}
