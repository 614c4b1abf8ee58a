/*
 * Runs pooled operations one at a time on a dedicated worker thread. Run stores the operation and
 * signals runEvent. The worker wakes, runs the operation, records any exception in Error, then
 * signals the handle Run returned. It can optionally hand itself back to the pool. Shutdown clears
 * active and wakes the thread so it leaves its loop, and WaitForInactive joins it.
 */
using System;
using System.Threading;

namespace ZenlaDex.ResourcePool
{
	internal class ActiveResource : IPooledResource
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ActiveResource));
		private Thread thread;
		private ManualResetEvent runEvent;
		private ResourceOperation operation;
		private bool active;
		private ManualResetEvent runCompleteEvent;
		private IResourcePool pool;
		private bool releaseOnCompletion;
		private object containedObject;
		private Exception operationError;
		private string id;
		private DateTime lastUsed;

		public ActiveResource(IResourcePool pool_, ActiveObjectStrategy strategy_, string id_)
		{
			runEvent = new ManualResetEvent(false);
			// Starts signaled so an idle resource reads as complete until the first Run replaces
			// this event.
			runCompleteEvent = new ManualResetEvent(true);
			thread = new Thread(ThreadProc);
			thread.Name = pool_.Name + id_;
			thread.Priority = pool_.Policy.DefaultThreadPriority;
			active = true;
			thread.Start();
			pool = pool_;
			releaseOnCompletion = false;
			containedObject = null;
			operationError = null;
			id = id_;
			lastUsed = DateTime.Now;
		}

		public void ThreadProc()
		{
			try
			{
				while(active)
				{
					runEvent.WaitOne();
					if(active)
					{
						// Reset before running so that one Run call causes exactly one pass of the
						// loop.
						runEvent.Reset();
						operationError = null;
						try
						{							
							operation(this);
						}
						catch (Exception e)
						{
							operationError = e;
							if (e is ThreadAbortException)
							{
								// Cancelling the abort keeps the worker thread alive for later
								// operations; the exception stays recorded in operationError.
								Thread.ResetAbort();
							}
						}
						runCompleteEvent.Set();

						// Release happens after runCompleteEvent is set, so a waiter is freed
						// first. Aborted operations go to ReleaseError, and all others go to
						// Release.
						if(releaseOnCompletion)
						{
							if (operationError != null && operationError.GetType() == typeof(ThreadAbortException))
							{
								pool.ReleaseError(this);
							}
							else
							{
								pool.Release(this);
							}
						}
					}
				}
			}
			catch(Exception e)
			{
                log.Error("Unhandled exception in ActiveResource ThreadProc",e);
				throw;
			}
		}

		public WaitHandle Run(ResourceOperation op_, bool releaseOnCompletion_)
		{
			// Each run gets a fresh unsignaled handle, which the caller waits on for this
			// operation only.
			runCompleteEvent =  new ManualResetEvent(false);
			operation = op_;
			releaseOnCompletion = releaseOnCompletion_;
			runEvent.Set();
			return runCompleteEvent;
			
		}

		// Summary:
		//		Stop the thread. 
		public void Abort()
		{
			thread.Abort();
		}
		
		public void Start()
		{
		}
		
		// Summary:
		//		Invalidate the active object and allow it to be destructed. 
		public void Shutdown()
		{
			active = false;
			// Wakes the thread blocked in WaitOne so it sees active is false and exits.
			runEvent.Set();
		}

		// Summary:
		//		Wait for a shut down ActiveResource to finish.
		public bool WaitForInactive(TimeSpan timeout)
		{
			// -1 makes Join wait forever for TimeSpan.MaxValue. Other timeouts become
			// milliseconds, and Convert.ToInt32 throws OverflowException past int range.
			int t = -1;
			if(timeout != TimeSpan.MaxValue)
			{
				t = Convert.ToInt32(timeout.TotalMilliseconds);
			}
			return thread.Join(t);
		}
		

		public IResourcePool Pool
		{
			get
			{
				return pool;
			}
		}
		
		public string Id
		{
			get
			{
				return id;
			}
		}
		
		
		public object Object
		{
			get
			{
				return containedObject;
			}
			set
			{
				containedObject = value;
			}
		}

		public Exception Error
		{
			get
			{
				return operationError;
			}
			set
			{
				operationError = value;
			}
		}

		public DateTime LastUsed 
		{
			get 
			{
				return lastUsed;
			}
			set
			{
				lastUsed = value;
			}
		}
	}
}
