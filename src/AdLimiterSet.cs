/*
 * Groups the limiters for one placement and combines them with an optional global set. should_show
 * allows an ad only when every limiter agrees, and shown tells each limiter that the ad ran. If
 * any local limiter asks to ignore global, the global list is left out of both calls, so checks
 * and records stay consistent.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdLimiterSet
{
	private List<AdLimiter> m_list_limiters = new List<AdLimiter>();

	public void add_limiter(AdLimiter limiter_in)
	{
		m_list_limiters.Add(limiter_in);
	}

	// Determine if all limiters allow the ad to be shown
	public bool should_show(AdLimiterSet global_set)
	{
		bool should_ignore_global = false;
		bool result = true;

		// Loop through each limiter
		foreach(AdLimiter curr_limiter in m_list_limiters)
		{
			// If the limiter ignores global...
			if(curr_limiter.should_ignore_global())
			{
				// Tell the set so it doesn't load global conditions
				should_ignore_global = true;
			}

			// If the limiter says not to show...
			if(curr_limiter.should_show() == false)
			{
				// Do not show the ad
				result = false;
			}
		}

		// Check the global limiters as well unless ignored
		if (should_ignore_global == false && global_set != null)
		{
			// Reading global_set's private list is allowed because it is an instance of the same
			// class.
			foreach(AdLimiter curr_global_limiter in global_set.m_list_limiters)
			{
				if(curr_global_limiter.should_show() == false)
				{
					result = false;
				}
			}
		}

		// Return whether we should or not
		return result;
	}

	// Tell each limiter the ad was shown
	public void shown(AdLimiterSet global_set)
	{
		bool ignore_global = false;

		// Propagate to all limiers
		foreach(AdLimiter curr_limiter in m_list_limiters)
		{
			if(curr_limiter.should_ignore_global())
			{
				ignore_global = true;
			}

			// Every local limiter is told about the show, whatever its should_show answer was.
			curr_limiter.shown();
		}

		// Global should be shown as well if this limiter set isn't ignoring it
		if (ignore_global == false && global_set != null)
		{
			foreach(AdLimiter curr_global_limiter in global_set.m_list_limiters)
			{
				curr_global_limiter.shown();
			}
		}
	}
}
