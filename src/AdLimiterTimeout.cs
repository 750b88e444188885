/*
 * Blocks an ad until more than Seconds has passed since the last recorded show, measured with
 * Time.time.
 */
using UnityEngine;
using System.Collections;

public class AdLimiterTimeout : AdLimiter
{
	private float m_seconds = 1.0f;
	/// <summary>
	/// Because this starts at 0, even the first ad must wait until Time.time exceeds Seconds.
	/// </summary>
	private float m_last_shown_time = 0.0f;

	public override void parse_parameters(Hashtable param_in)
	{
		m_seconds = (float)((double)(param_in["Seconds"]));
	}

	public override bool should_ignore_global()
	{
		return false;
	}

	public override bool should_show()
	{
		return Time.time - m_last_shown_time > m_seconds;
	}

	public override void shown()
	{
		m_last_shown_time = Time.time;
	}
}
