/*
 * A marker attribute allowed once per method and on nothing else; it carries no data.
 */
using System;

namespace UnitTest
{	
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class UnitTestMethod : Attribute
	{		
		public UnitTestMethod() { }
	}
}
