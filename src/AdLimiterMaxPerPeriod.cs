/*
 * Allows at most Times ads within any sliding window of Seconds, tracked with a list of show
 * timestamps taken from Time.time.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdLimiterMaxPerPeriod : AdLimiter
{
	int m_times_per_period = 1;
	float m_seconds_in_period = 1.0f;
	List<float> m_last_shown_times = new List<float>();

	// Parse and store a times and seconds value
	public override void parse_parameters(Hashtable param_in)
	{
		// Both parameters must arrive boxed as double; a missing key, or a value boxed as int or
		// long, fails the unbox.
		this.m_times_per_period = Convert.ToInt32((double)(param_in["Times"]));
		this.m_seconds_in_period = (float)((double)(param_in["Seconds"]));
	}

	public override bool should_ignore_global()
	{
		return false;
	}

	// Make sure we haven't reached the limit within the period
	public override bool should_show()
	{
		// Find where the valid period starts
		float current_time = Time.time;
		float valid_period_start = current_time - m_seconds_in_period;

		// Remove any timers outside the period
		m_last_shown_times.RemoveAll(
			delegate(float item)
			{
				// Old stamps are pruned only here, and a stamp exactly at the window start is
				// kept. For example, with Times 3 and Seconds 60 at time 100, the window starts at
				// 40. Stamps 30, 50 and 90 become 50 and 90, and a count of 2 is below 3, so the
				// ad is allowed.
				return item < valid_period_start;
			}
		);

		// Return whether we aren't at the limit
		return m_last_shown_times.Count < m_times_per_period;
	}

	// Record the time
	public override void shown()
	{
		m_last_shown_times.Add(Time.time);
	}
}
