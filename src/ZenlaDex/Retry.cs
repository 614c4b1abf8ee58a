using System;
using System.Collections.Generic;
using System.Threading;

namespace ZenlaDex
{
	/// <summary>
	/// This class provides a generic mechanism to retry a passed action with
	/// a given number of retries and a retry period between each retry.
	/// </summary>
	public static class Retry
	{
		/// <summary>
		/// Assignable, so the wait can be replaced without a real thread sleep.
		/// </summary>
		public static Action<TimeSpan> Sleep = interval => Thread.Sleep(interval);

		// action has throw final exception to reflect failure if any

		public static void RetryAction( Action action, IEnumerable<RetryPeriod> periods )
		{
			if( action == null )
					throw new ArgumentNullException( "action" );

			var enumerator = periods.GetEnumerator();
			// With no periods, period stays null and the action is never called.
			var period = enumerator.MoveNext() ? enumerator.Current : null;

			while( period != null )
			{
				var retriesLeft = period.NumberOfRetries;
				do
				{
					try
					{
						action();
						// Reached only when action succeeds
						return;
					}
					catch
					{
						// Example: periods {1s, 2 retries} then {5s, 1 retry} give four calls with
						// waits of 1s, 1s and 5s. The fourth failure is rethrown.
						if( retriesLeft <= 0 )
						{
							if( enumerator.MoveNext() )
							{
								period = enumerator.Current;
								retriesLeft = period.NumberOfRetries;
							}
							else
							{
								throw;
							}
						}
						Sleep( period.Delay );
					}
				} while( retriesLeft-- > 0 );
			}
		}
	}

	public class RetryPeriod
	{
		public RetryPeriod()
		{
			NumberOfRetries = 1;
		}

		public TimeSpan Delay { get; set; }

		public int NumberOfRetries { get; set; }
	}
}
