/*
 * Measures UTC time since the Unix epoch as seconds or milliseconds; the current-time methods
 * derive from get_timespan_since_epoch, and get_timestamp_from_epoch_double converts a given date.
 */
using System;

public class DateTimeUtilities 
{
	public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	public static string get_epoch_utc_timestamp()
    {
        // The cast truncates, so 1700000000.9 seconds becomes "1700000000".
        long ts = (long)get_epoch_utc_timestamp_double();
        return Convert.ToString(ts);
    }

    public static double get_epoch_utc_timestamp_double()
    {
        return get_timespan_since_epoch().TotalSeconds;
    }

    public static long get_milliseconds_since_epoch()
    {
        long ts = (long)get_timespan_since_epoch().TotalMilliseconds;
        return ts;
    }

    public static TimeSpan get_timespan_since_epoch()
    {
        TimeSpan timespan = DateTime.UtcNow - UNIX_EPOCH;
        return timespan;
    }

    public static double get_timestamp_from_epoch_double(DateTime date)
    {
        // Unspecified-kind dates are taken as local time before conversion.
        DateTime utc = date.ToUniversalTime();
        double total_seconds = (utc - UNIX_EPOCH).TotalSeconds;
        return total_seconds;
    }
}
