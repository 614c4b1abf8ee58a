using System;
using System.Threading;

namespace ZenlaDex.ResourcePool
{
	/// <summary>
	/// A named pool of IPooledResource objects, created by a strategy under a policy.
	/// </summary>
	public interface IResourcePool
	{
		String Name { get; }

		ResourcePolicy Policy { get; set; }

		IResourceStrategy Strategy { get; }

		/// <summary>
		/// Runs the operation on an acquired resource, which goes back to the pool when it completes.
		/// </summary>
		WaitHandle Run(ResourceOperation op);

		IPooledResource Acquire();

		void Release(IPooledResource resource);

		/// <summary>
		/// Hands back a resource that failed; it is shut down rather than reused.
		/// </summary>
		void ReleaseError(IPooledResource resource);

		void Shutdown(bool shuttingDown);
	}
}
