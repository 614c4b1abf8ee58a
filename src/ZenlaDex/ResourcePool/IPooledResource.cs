using System;
using System.Threading;

namespace ZenlaDex.ResourcePool
{
	/// <summary>
	/// One resource held by an IResourcePool; Object is what the pool's user works with.
	/// </summary>
	public interface IPooledResource
	{
		string Id { get; }

		object Object { get; set; }

		DateTime LastUsed { get; set; }

		WaitHandle Run(ResourceOperation op, bool releaseOnCompletion);

		void Shutdown();
	}
}
