using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;

namespace ZenlaDex.ResourcePool
{
	/// <summary>
	/// Usage figures of one pool, one instance per category and pool name. The figures are kept in
	/// the process; the gauges hold the last value set and the counts only grow.
	/// </summary>
	internal class ResourcePoolPerformanceCounters
	{
		private static readonly Hashtable instances = Hashtable.Synchronized(new Hashtable());
		private long acquireCount;
		private long acquireTimeoutCount;
		private long releaseCount;
		private long acquireWaitTicks;

		/// <summary>
		/// Ticks of the high resolution clock; differences are in Stopwatch.Frequency units.
		/// </summary>
		public static long HighResolutionTicks
		{
			get { return Stopwatch.GetTimestamp(); }
		}

		public static ResourcePoolPerformanceCounters Singleton(string category, string name)
		{
			string key = category + "/" + name;
			lock (instances)
			{
				ResourcePoolPerformanceCounters pc = (ResourcePoolPerformanceCounters)instances[key];
				if (pc == null)
				{
					pc = new ResourcePoolPerformanceCounters();
					instances[key] = pc;
				}
				return pc;
			}
		}

		public int CurrentActiveConnections { get; set; }
		public int CurrentInactiveConnections { get; set; }
		public int CurrentWaitingToAcquire { get; set; }
		public int CurrentMaximumConnections { get; set; }

		public void CountAcquire()
		{
			Interlocked.Increment(ref acquireCount);
		}

		public void CountAcquireTimeout()
		{
			Interlocked.Increment(ref acquireTimeoutCount);
		}

		public void CountRelease()
		{
			Interlocked.Increment(ref releaseCount);
		}

		/// <summary>
		/// Adds the time one acquire waited, in HighResolutionTicks.
		/// </summary>
		public void RecordAcquireWaitTime(long ticks)
		{
			Interlocked.Add(ref acquireWaitTicks, ticks);
		}
	}
}
