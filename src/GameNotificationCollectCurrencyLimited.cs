/*
 * Notification for when limited currency can be collected again: it fires when the
 * PlayerResourceCurrencyLimited countdown runs out.
 */
using System;

public class GameNotificationCollectCurrencyLimited : GameNotificationBase
{
    public override NotificationType NotificationType
    {
        get
        {
            return NotificationType.CollectCurrencyLimited;
        }
    }

    public override DateTime OriginalFireTime
    {
        get
        {
            // Read afresh on every access, so it moves with the clock.
            return DateTime.Now.Add(PlayerResourceCurrencyLimited.Instance.TimeRemaining);
        }
    }

    public override bool Schedulable
    {
        get
        {
            // Nothing is scheduled before the login date is known, when the currency is maxed, or
            // when it can already be collected.
            if (!NetworkTime.IsLoginDateSet)
                return false;

            if (PlayerResourceCurrencyLimited.Instance.IsMaxed)
                return false;

            return !PlayerResourceCurrencyLimited.Instance.CanCollect;
        }
    }
}
