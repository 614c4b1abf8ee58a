using System;
using log4net;
using System.Collections;
using System.Threading;

namespace ZenlaDex.ResourcePool
{
	/// <summary>
	/// Pool of IPooledResource objects guarded by the object's own monitor. Every resource it hands
	/// out sits in exactly one of the inactive, pending or active collections, and their combined
	/// count is held to policy.Maximum.
	/// </summary>
	internal class DefaultResourcePool : IResourcePool
	{
		private IResourceStrategy strategy;
		private ResourcePolicy policy;
		private Stack inactiveResources;
		private Stack pendingResources;
		private ArrayList activeResources;
		private ArrayList waitingThreads;

		private ManualResetEvent releaseInterlock;

		private bool active;

		private String name;

		public DefaultResourcePool(String name_, IResourceStrategy strategy_, ResourcePolicy policy_)
		{
			strategy = strategy_;
			policy = policy_;
			name = name_;
			// An empty name falls back to the policy's name. A null name is kept as null.
			if (name == String.Empty && policy.Name != String.Empty)
			{
				name = policy.Name;
			}

			inactiveResources = new Stack(policy.Minimum);
			activeResources = new ArrayList();
			pendingResources = new Stack();
			waitingThreads = new ArrayList();

			// Starts signalled, so Acquire does not wait until a Release has handed a resource
			// straight to a waiting thread.
			releaseInterlock = new ManualResetEvent(true);

			active = true;
		}

		public ResourcePolicy Policy
		{
			get {return (policy);}
			set {policy = value;}
		}

		public IResourceStrategy Strategy
		{
			get {return (strategy);}
		}

		public String Name
		{
			get {return (name);}
		}

		public WaitHandle Run(ResourceOperation op)
		{
			if (!active)
			{
				log.Error(String.Format("Run - Specified resource pool {0} is not active", Name));
				throw new ResourcePoolNotActiveException(Name);
			}

			IPooledResource resource = null;
			WaitHandle wh = null;
			resource = Acquire();
			wh = resource.Run(op, true);
			return wh;
		}

		public IPooledResource Acquire()
		{
			if (!active)
			{
				log.Error(String.Format("Acquire - Specified resource pool {0} is not active", Name));
				throw new ResourcePoolNotActiveException(Name);
			}

			long ticksAtStart = ResourcePoolPerformanceCounters.HighResolutionTicks;
			IPooledResource resource = null;
			Monitor.Enter(this);
			// When waitForInactive is called from release,
			// it needs to be unblocked before this call will return.

			while (false == this.releaseInterlock.WaitOne(0, false))
			{
				Monitor.Exit(this);
				Thread.Sleep(0);
				Monitor.Enter(this);
			}

			try
			{
				resource = GetResource();

				if (resource != null)
				{
					activeResources.Add(resource);
				}
				else
				{
					ManualResetEvent waitHandle = new ManualResetEvent(false);
					waitingThreads.Add(waitHandle);

					// A timeout of -1 means wait forever. This is used when the policy timeout is
					// TimeSpan.MaxValue.
					int timeout = -1;

					if (policy.AcquireResourceTimeout != TimeSpan.MaxValue)
					{
						TimeSpan time = policy.AcquireResourceTimeout;
						// Convert.ToInt32 throws OverflowException for a finite timeout above
						// about 24.8 days (Int32.MaxValue milliseconds).
						timeout = Convert.ToInt32(time.TotalMilliseconds);
					}

					// Hack: change to WaitOne? No, because if we throw a 
					// timeout exception from here, we are no longer in the
					// thread list.

					Monitor.Exit(this);
					// The monitor must be released while waiting, because Release needs it to hand
					// over a resource and signal this handle.
					bool timedOut = !waitHandle.WaitOne(timeout, false);
					Monitor.Enter(this);
					// signal the resetter that we're ready to proceed
					this.releaseInterlock.Set();

					// Release may signal the handle just after the wait times out. Counting that
					// as success keeps the pushed pending resource from being stranded.
					if (timedOut && waitHandle.WaitOne(0, false))
					{
						timedOut = false;
					}

					// If the wait is aborted due to timeout or interruption
					// via thread abort, etc, release the monitor
					if (!timedOut)
					{
						// Each signalled waiter was matched by exactly one push onto
						// pendingResources in Release or ReleaseError.
						if (pendingResources.Count < 1)
						{
							log.Error(String.Format("Fatal error on pool {0}: Acquire: fatal error, pending resource count should be greater than one but is not", Name));
							throw new ResourcePoolException("Acquire: fatal error, pending resource count should be greater than one but is not");
						}
						resource = (IPooledResource) pendingResources.Pop();
						activeResources.Add(resource);
					}
					else
					{
						// Release may already have removed this handle before the timeout was
						// noticed. In that case nothing is left to remove.
						int idx = waitingThreads.IndexOf(waitHandle);
						if (idx >= 0)
						{
							waitingThreads.RemoveAt(idx);
						}

						log.Error(String.Format("Acquire on pool {0} timed out after {1}ms", Name, policy.AcquireResourceTimeout.TotalMilliseconds));
						throw new ResourcePoolAcquireTimeoutException(name, policy.AcquireResourceTimeout);
					}
				}
			}
			finally
			{
				ResourcePoolPerformanceCounters pc =
					ResourcePoolPerformanceCounters.Singleton(strategy.PerformanceCounterCategory(), name);
				pc.CurrentActiveConnections = activeResources.Count;
				pc.CurrentInactiveConnections = inactiveResources.Count;
				pc.CurrentWaitingToAcquire = waitingThreads.Count;
				pc.CurrentMaximumConnections = policy.Maximum;

				// A null resource here means the acquire timed out or threw. Both are counted as
				// an acquire timeout.
				if (resource == null)
				{
					pc.CountAcquireTimeout();
				}
				else
				{
					pc.CountAcquire();
					long ticksInPool = ResourcePoolPerformanceCounters.HighResolutionTicks;
					pc.RecordAcquireWaitTime(ticksInPool - ticksAtStart);
				}

				Monitor.Exit(this);
			}

			return (resource);
		}

		public void Release(IPooledResource resource)
		{
			if (resource == null)
			{
				return;
			}

			Monitor.Enter(this);

			try
			{
				// we receive a resource, so let's keep it around if we must
				// dispose if the pool size can shrink to the minimum

				if ((active && inactiveResources.Count < policy.Minimum) || 
					(inactiveResources.Count == 0 && waitingThreads.Count > 0))
				{
					inactiveResources.Push(resource);
				}
				else
				{
					resource.Shutdown();
				}

				activeResources.Remove(resource);

				if (waitingThreads.Count > 0)
				{
					ManualResetEvent wait = (ManualResetEvent) waitingThreads[0];
					waitingThreads.RemoveAt(0);

					if (inactiveResources.Count < 1)
					{
						log.Error(String.Format("Release on pool {0}, inactiveResources is empty", Name));
						throw new ResourcePoolException("Release() - inactiveResources is empty");
					}
					// GetResource pops the idle resource just checked for. If none were idle it
					// could create a new one or return null, and the count check above rules that
					// out.
					pendingResources.Push(GetResource());
					// because it's not acquire's responsibility to release
					// waiting threads, all possible waiting threads will have
					// resources in poison state until we Set the wait so this
					// interlock should block
					this.releaseInterlock.Reset();
					wait.Set();
				}
			}
			finally
			{
				ResourcePoolPerformanceCounters pc =
					ResourcePoolPerformanceCounters.Singleton(strategy.PerformanceCounterCategory(), name);
				pc.CountRelease();
				pc.CurrentActiveConnections = activeResources.Count;
				pc.CurrentInactiveConnections = inactiveResources.Count;
				pc.CurrentWaitingToAcquire = waitingThreads.Count;
				pc.CurrentMaximumConnections = policy.Maximum;

				Monitor.Exit(this);
			}
		}

		public void ReleaseError(IPooledResource resource)
		{
			if (resource == null)
			{
				return;
			}

			if (log.IsDebugEnabled)
			{
				log.Debug(String.Format("ReleaseError resource {1} on pool {0}", Name, resource.Id));
			}

			Monitor.Enter(this);

			try
			{
				// A failed resource is never returned to the pool. A fresh one replaces it only
				// while the idle stack is below Minimum.
				resource.Shutdown();

				// We shut down, so create a clean one if we need to
				if (inactiveResources.Count < policy.Minimum)
				{
					IPooledResource newResource = 
						strategy.NewResource(this);

					if (newResource != null)
					{
						inactiveResources.Push(newResource);
					}
				}

				activeResources.Remove(resource);

				if (waitingThreads.Count > 0)
				{
					// If the idle stack is empty, the freed capacity is used to create a resource
					// for the waiter. If none can be made, the waiter stays queued.
					if (inactiveResources.Count < 1)
					{
						IPooledResource replacement = GetResource();
						if (replacement == null)
						{
							log.Error(String.Format("ReleaseError on pool {0}, inactiveResources is empty", Name));
							return;
						}
						inactiveResources.Push(replacement);
					}

					ManualResetEvent wait = (ManualResetEvent) waitingThreads[0];
					waitingThreads.RemoveAt(0);
					pendingResources.Push(inactiveResources.Pop());
					// because it's not acquire's responsibility to release
					// waiting threads, all possible waiting threads will have
					// resources in poison state until we Set the wait so this
					// interlock should block
					this.releaseInterlock.Reset();
					wait.Set();
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void Shutdown(Boolean waitForInactive_)
		{
			// Only idle resources are shut down. Active and pending ones are left to their
			// holders, and waitForInactive_ is not used.
			Monitor.Enter(this);
			try
			{
				active = false;
				while (inactiveResources.Count > 0)
				{
					IPooledResource r = (IPooledResource) inactiveResources.Pop();
					r.Shutdown();
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		internal IPooledResource GetResource()
		{
			// We own the monitor as we come to this method
			IPooledResource res = null;
			// Pending resources count toward Maximum, so a resource being handed to a waiter
			// cannot be created twice.
			int totalResources = activeResources.Count + inactiveResources.Count + pendingResources.Count;

			if (inactiveResources.Count > 0)
			{
				res = (IPooledResource)inactiveResources.Pop();
			}			
			else if (totalResources < policy.Maximum)
			{
				res = strategy.NewResource(this);
			}

			return (res);
		}

		private static readonly ILog log = LogManager.GetLogger(typeof(DefaultResourcePool));
	}
}
