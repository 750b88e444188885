/*
 * Reminder that is always scheduled and fires m_days after its time is read; it reports its type
 * as NotificationType.PlayerLapsingSecondary.
 */
using System;
using UnityEngine;

public class GameNotificationPlayerLapsingPrimary : GameNotificationBase
{
    [SerializeField]
    private double m_days;

    public override NotificationType NotificationType
    {
        get
        {
            return NotificationType.PlayerLapsingSecondary;
        }
    }

    public override DateTime OriginalFireTime
    {
        get
        {            
            // The time is relative to now, so every scheduling pass moves it later.
            return DateTime.Now.AddDays(m_days);
        }
    }

    public override bool Schedulable
    {
        get
        {
            return true;
        }
    }
}
