/*
 * Base class for one kind of scheduled local notification, used as a child component of
 * GameNotificationManager. The alert texts and the reward are set in the Inspector. Each subclass
 * supplies its type, its raw fire time and whether it should be scheduled at all. The manager
 * reads OriginalFireTime and Schedulable, writes the adjusted FireTime, and grants Reward when the
 * notification is processed.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public abstract class GameNotificationBase : MonoBehaviour
{
    [SerializeField]
    private string m_alert_action_text;
    [SerializeField]
    private string m_alert_body_text;
    [SerializeField]
    private string m_alert_title_text;
    [SerializeField]
    private string m_ticker_text;
    [SerializeField]
    private PlayerResourceChangeData m_reward;

    public string AlertActionText
    {
        get
        {
            return m_alert_action_text;
        }
    }

    public string AlertBodyText
    {
        get
        {
            return m_alert_body_text;
        }
    }

    public string AlertTitleText
    {
        get
        {
            return m_alert_title_text;
        }
    }

    public abstract NotificationType NotificationType { get; }

    public abstract DateTime OriginalFireTime { get; }

    /// <summary>
    /// Written only by the manager's scheduling pass; notifications left out of that pass keep
    /// their earlier value.
    /// </summary>
    public DateTime FireTime { get; set; }

    public abstract bool Schedulable { get; }

    public PlayerResourceChangeData Reward
    {
        get
        {
            return m_reward;
        }
    }

    public string TickerText
    {
        get
        {
            return m_ticker_text;
        }
    }
}
