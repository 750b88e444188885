/*
 * Base for ad network wrappers as a ScriptableObject: every method is a virtual no-op, and
 * get_identity returns "undefined", until a subclass overrides it.
 */
using System.Collections;
using UnityEngine;

public class AdWrapperBase : ScriptableObject
{
	public virtual void initialize(string callback_handler)
	{
	}


	public virtual void shutdown()
	{
	}


	public virtual string get_identity()
	{
		return "undefined";
	}


	public virtual void enable_test_mode()
	{
	}


	public virtual void create_platform_banner(Hashtable value_table)
	{
	}


	public virtual void create_platform_incentivized(Hashtable value_table)
	{
	}


	public virtual void create_platform_interstitial(Hashtable value_table)
	{
	}
}
