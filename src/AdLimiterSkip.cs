/*
 * Lets an ad through once m_curr_time reaches the Interval parameter; the counter only advances
 * when shown is called.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdLimiterSkip : AdLimiter
{
	private int m_interval = 1;
	private int m_curr_time = 1;

	// Parms include interval
	public override void  parse_parameters(Hashtable param_in)
	{
		this.m_interval = System.Convert.ToInt32((double)(param_in["Interval"]));
	}
	
	// This limiter should not override global
	public override bool should_ignore_global()
	{
		return false;
	}
	
	// Determine if the current time is equal to or higher than the interval
	public override bool should_show()
	{
		return (m_curr_time >= m_interval);
	}
	
	// Update time
	public override void  shown()
	{
		// Decrement the current time by the interval if it's high enough
		m_curr_time++;
		// With Interval 3, the counter starts at 1. Shows move it to 2, then 3 (where the ad is
		// allowed), then 4, which exceeds 3 and wraps back to 1. With Interval 1, the counter
		// always returns to 1, so every request is allowed.
		if(m_curr_time > m_interval)
		{
			m_curr_time -= m_interval;
		}
	}
}
