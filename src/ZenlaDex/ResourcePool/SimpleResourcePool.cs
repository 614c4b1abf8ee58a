/*
 * Keeps a pool of reusable resources that the IResourceStrategy creates, bounded by the
 * ResourcePolicy's Minimum and Maximum. Acquire takes the pool's lock and asks GetResource for an
 * idle or new resource, waiting on the monitor while every slot is in use. Release and
 * ReleaseError later return the resource or replace it, then wake the waiters. The idle stack, the
 * active count and the active flag are shared state, and they are changed only under lock(this).
 * After Shutdown, Run and Acquire throw, and returned resources are closed rather than kept.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;

using log4net;

namespace ZenlaDex.ResourcePool {

 	 internal class SimpleResourcePool : IResourcePool {
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ResourcePool.SimpleResourcePool");
		private ResourcePolicy	policy;
		/// <summary>
		/// Idle resources are kept here with the most recently released one on top, so that one is
		/// handed out first.
		/// </summary>
		private readonly Stack availableResources;
		/// <summary>
		/// Counts resources handed out by GetResource and not yet returned through Release or
		/// ReleaseError; GetResource checks this count against policy.Maximum.
		/// </summary>
		private int				activeResourceCount;
		private bool active;

		/// <summary>
		/// Constructor with supplied name, strategy and policy
		/// </summary>
		/// <param name="name_"></param>
		/// <param name="strategy_"></param>
		/// <param name="policy_"></param>
		public SimpleResourcePool( string name_,
			IResourceStrategy strategy_,
			ResourcePolicy policy_)
		
		{
			Strategy = strategy_;
			policy = policy_;
			Name = name_;
			// An empty name falls back to the policy's name, so the pool can be named by its
			// policy alone.
			if(Name == string.Empty && policy.Name != string.Empty)
			{
				Name = policy.Name;
			}
			availableResources = new Stack(policy.Minimum);

			active = true;
		}

		/// <summary>
		/// Policy property
		/// </summary>
		public ResourcePolicy Policy
		{
			get{return policy; }
			set 
			{
				lock(this) {
					policy = value;
				}
			}
		}
		
		/// <summary>
		/// IResourceStrategy property
		/// </summary>
		public IResourceStrategy Strategy {get; private set;}

		/// <summary>
		/// Name property
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Run method.
		/// </summary>
		/// <param name="op"></param>
		/// <returns></returns>
		public WaitHandle Run(ResourceOperation op)
		{
			if(!active)
			{
				log.Error(string.Format("Run - Specified resource pool {0} is not active",
					Name));
				throw new ResourcePoolNotActiveException(Name);
			}
			IPooledResource resource = Acquire();
			if(resource == null)
			{
				throw new ApplicationException("Cannot obtain resource");
			}
			// The pool does not return the resource here; the wait handle comes straight from the
			// resource's own Run.
			WaitHandle waithandle = resource.Run(op, true);
			return waithandle;
		}


		/// <summary>
		/// Acquire, Mutext locking method 
		/// </summary>
		/// <returns></returns>
		public IPooledResource Acquire()
		{
			if(!active)
			{
				log.Error(string.Format("Acquire - Specified resource pool {0} is not active",
					Name));
				throw new ResourcePoolNotActiveException(Name);
			}
			long initialClockValue = ResourcePoolPerformanceCounters.HighResolutionTicks;
			IPooledResource resource;
			lock(this) 
			{
				resource = GetResource();
				// Monitor.Wait gives up the lock so that Release or ReleaseError can enter. The
				// loop checks again after each wake-up because PulseAll wakes every waiter, and
				// only one of them may get the freed slot.
				while(resource == null)
				{
					log.Debug("Acquire: Resource was null - they must be all used up.  Wait and fetch another");
					Monitor.Wait(this);
					resource = GetResource();
				}				
			}

			// The counters are written after the lock is left, and the recorded wait time covers
			// any time spent blocked above.
			ResourcePoolPerformanceCounters pc = ResourcePoolPerformanceCounters.Singleton(Strategy.PerformanceCounterCategory(), Name);
				pc.CurrentActiveConnections = activeResourceCount;
				pc.CurrentInactiveConnections = availableResources.Count;
				pc.CurrentMaximumConnections = policy.Maximum;
			pc.CountAcquire();
			long finalClockValue = ResourcePoolPerformanceCounters.HighResolutionTicks;
			pc.RecordAcquireWaitTime(finalClockValue - initialClockValue);
			return resource;		
		}

		/// <summary>
		/// Release resources on pool .
		/// </summary>
		/// <param name="resource"></param>
		public void Release(IPooledResource resource) 
		{
			if(resource == null) { return; }
			lock(this) 
			{
				--activeResourceCount;
				// This keeps the idle stack at no more than policy.Minimum. For example, with
				// Minimum 2 and two idle resources, a third released resource is shut down instead
				// of being stacked.
				if(active && availableResources.Count < policy.Minimum)
				{
					resource.LastUsed = DateTime.Now;
					availableResources.Push(resource);
					if(availableResources.Count == 0)
					{
						throw new ApplicationException("Release: availableResources was empty");
					}
				}
				else 
				{
					resource.Shutdown();
				}
				// This wakes all waiters, both for a resource pushed onto the stack and for an
				// active slot freed by a shutdown.
				Monitor.PulseAll(this);
			}
			ResourcePoolPerformanceCounters pc = ResourcePoolPerformanceCounters.Singleton(Strategy.PerformanceCounterCategory(), Name);
				pc.CountRelease();
				pc.CurrentActiveConnections = activeResourceCount;
				pc.CurrentInactiveConnections = availableResources.Count;
				pc.CurrentMaximumConnections = policy.Maximum;	
		}


		/// <summary>
		/// Release resource on error .
		/// </summary>
		/// <param name="resource"></param>
		public void ReleaseError(IPooledResource resource)
		{
			if(resource == null) { return; }
			if (log.IsDebugEnabled) 
			{
				log.Debug(string.Format("ReleaseError resource {1} on pool {0}", Name, resource.Id));
			}
			lock(this) 
			{
				--activeResourceCount;
				resource.Shutdown();
				// A failed resource is always closed, and a fresh one is made only while the idle
				// stack is below Minimum.
				if(availableResources.Count < policy.Minimum) 
				{
					IPooledResource newResource = Strategy.NewResource(this);
					if(newResource != null) 
					{
						availableResources.Push(newResource);
						if(availableResources.Count == 0)
						{
							throw new ApplicationException("ReleaseError: availableResources is empty");
						}
					}
				}
				// A new idle resource or the freed active slot can serve one waiter, so a single
				// Pulse is enough.
				Monitor.Pulse(this);
			}
		}

		/// <summary>
		/// Shutdown.
		/// </summary>
		/// <param name="waitForInactive_"></param>
		public void Shutdown(bool waitForInactive_)
		{
			lock(this)
			{
				// Clearing the flag under the lock makes later Acquire and Run calls throw, and it
				// makes Release close returned resources instead of stacking them.
				active = false;
				while(availableResources.Count > 0)
				{
					IPooledResource resource = (IPooledResource)availableResources.Pop();
					resource.Shutdown();
				}
			}
		}

		/// <summary>
		/// Get a resource from the pool - either expand the pool and retieve a new one, or
		/// recycle a stale resource.   Does not block waiting for new resources.
		/// </summary>
		/// <returns></returns>
		internal IPooledResource GetResource() 
		{
			IPooledResource res = null;
			if(availableResources.Count > 0) 
			{
				res = (IPooledResource)availableResources.Pop();
				if(res == null)
				{
					throw new ApplicationException("availableResources.Pop() returned null");
				}
				// Suppose a resource was last used six minutes ago and IdleConnectionLimit is five
				// minutes. It is then past expiry, so it is shut down and replaced by a new one
				// before being handed out.
				DateTime expirationDate = res.LastUsed.Add(policy.IdleConnectionLimit);
				if(DateTime.Now > expirationDate) 
				{
					if (log.IsDebugEnabled) 
					{
						log.Debug("GetResource: Found an expired resource; recycling it on pool " + Name);
					}
					res.Shutdown();
					res = Strategy.NewResource(this);
					if(res == null)
					{
						throw new ApplicationException("strategy.NewResource returned null after removing a stale connection");
					}
				}
			} 
			else if (activeResourceCount < policy.Maximum)
			{
				res = Strategy.NewResource(this);
				if(res == null) 
				{
					throw new ApplicationException("strategy.NewResource returned null");
				}
			} 
			else 
			{
				log.DebugFormat("GetResource: Already using {0} of {1} resources", activeResourceCount, policy.Maximum);
			}
			// The active count goes up only when a resource is actually handed out, so a null
			// result leaves the count unchanged.
			if(res != null)
			{
				activeResourceCount += 1;
			}
			return res;
		}
	}
}
