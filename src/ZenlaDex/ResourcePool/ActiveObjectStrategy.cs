using System.Threading;

namespace ZenlaDex.ResourcePool
{
	/// <summary>
	/// Strategy whose resources are worker threads (ActiveResource) in a DefaultResourcePool.
	/// </summary>
	internal class ActiveObjectStrategy : IResourceStrategy
	{
		private int nextId;

		public IResourcePool NewPool(string name, ResourcePolicy policy)
		{
			return new DefaultResourcePool(name, this, policy);
		}

		public IPooledResource NewResource(IResourcePool pool)
		{
			// The id is appended to the pool name to name the worker thread.
			return new ActiveResource(pool, this, Interlocked.Increment(ref nextId).ToString());
		}

		public string PerformanceCounterCategory()
		{
			return "ZenlaDex Active Object Pool";
		}
	}
}
