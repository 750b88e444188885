/*
 * A limiter that allows an ad only while NetworkStateManager reports a connection; it keeps no
 * state and leaves the global limiters in force.
 */
using UnityEngine;
using System.Collections;

public class AdLimiterHasInternet : AdLimiter
{
	public override void parse_parameters(Hashtable param_in)
	{
		// No parameters
	}

	public override bool should_ignore_global()
	{
		return false;
	}

	public override bool should_show()
	{
		return NetworkStateManager.isConnected;
	}

	public override void shown()
	{
		// Nothing
	}
}
