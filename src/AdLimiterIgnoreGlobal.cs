/*
 * A limiter that never blocks an ad. When placed in an AdLimiterSet, it makes that set skip every
 * global limiter, both when checking and when recording a show.
 */
using UnityEngine;
using System.Collections;

public class AdLimiterIgnoreGlobal : AdLimiter
{
	public override void parse_parameters(Hashtable param_in)
	{
		// No parameters
	}

	// This limit should always override the global limit
	public override bool should_ignore_global()
	{
		return true;
	}

	// This limit always allows the ad to be shown
	public override bool should_show()
	{
		return true;
	}

	public override void shown()
	{
		// Nothing
	}
}
