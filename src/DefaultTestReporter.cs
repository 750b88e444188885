/*
 * Supplies a TestReporter whose failure hook reads the Description of a TestException failure.
 */
using UnitTest;

public class DefaultTestReporter : TestReporter
{
	protected override void log_failure(System.Exception error)
	{
		if (error != null)
		{
			string description = string.Empty;
			
			// Exact type match, so subclasses are skipped.
			if(typeof(TestException) == error.GetType())
			{
				TestException exc = error as TestException;
				description = exc.Description;
			}
		}
	}

	protected override void log_summary()
	{
		if (Result == null)
		{
		}
	}
}
