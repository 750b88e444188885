/*
 * Notification for the next daily login reward, due one day after the last check-in and moved onto
 * the device clock.
 */
using UnityEngine;

public class GameNotificationCollectLoginReward : GameNotificationBase
{
    public override NotificationType NotificationType
    {
        get
        {
            return NotificationType.CollectLoginReward;
        }
    }

    public override System.DateTime OriginalFireTime
    {
        get
        {
            // Offset between the device UTC clock and the projected network date. For example, a
            // device 5 minutes ahead makes the fire time 5 minutes later.
            System.TimeSpan diffNetworkTimeFromProjectedDate = (System.DateTime.UtcNow - NetworkTime.ProjectedDate);

            System.DateTime lastCheckInDate = MonoBehaviourSingleton<LoginRewardManager>.Instance.LastCheckInDate;
            System.DateTime nextCheckInDateUtc = lastCheckInDate.AddDays(1.0);
            System.DateTime nextCheckin = nextCheckInDateUtc.ToLocalTime();

            return nextCheckin.Add(diffNetworkTimeFromProjectedDate);
        }
    }

    public override bool Schedulable
    {
        get
        {
            // Left out until the login date is known, and while the first login reward is still
            // pending.
            return NetworkTime.IsLoginDateSet && !MonoBehaviourSingleton<LoginRewardManager>.Instance.IsWaitingForFirstLoginReward;
        }
    }
}
