using System;

namespace UnitTest
{
	// A failed check in a test, with what was expected.
	public class TestException : Exception
	{
		public TestException(string description)
			: base(description)
		{
			Description = description;
		}

		public string Description { get; private set; }
	}
}
