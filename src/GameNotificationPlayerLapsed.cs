/*
 * Notification for a player who has not come back. It fires a set number of days after its time is
 * read, and it is always scheduled.
 */
using System;
using UnityEngine;

public class GameNotificationPlayerLapsed : GameNotificationBase
{
    /// <summary>
    /// Set in the Inspector, so one class can serve several lapse types.
    /// </summary>
    [SerializeField]
    private NotificationType m_notification_type;
    [SerializeField]
    private double m_days;

    public override NotificationType NotificationType
    {
        get
        {
            return m_notification_type;
        }
    }

    public override DateTime OriginalFireTime
    {
        get
        {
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
