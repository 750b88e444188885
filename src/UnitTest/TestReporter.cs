using System;

namespace UnitTest
{
	// Collects the outcome of a test run: each failure is logged, then the summary.
	public abstract class TestReporter
	{
		// The last failure, or null when every test passed.
		public Exception Result { get; private set; }

		public void report_failure(Exception error)
		{
			Result = error;
			log_failure(error);
		}

		public void report_summary()
		{
			log_summary();
		}

		protected abstract void log_failure(Exception error);
		protected abstract void log_summary();
	}
}
