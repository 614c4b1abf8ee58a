namespace ZenlaDex.ResourcePool
{
	/// <summary>
	/// Knows how to make the pool and the resources of one kind of resource.
	/// </summary>
	public interface IResourceStrategy
	{
		IResourcePool NewPool(string name, ResourcePolicy policy);

		IPooledResource NewResource(IResourcePool pool);

		/// <summary>
		/// Name of the performance counter category the pools of this strategy report to.
		/// </summary>
		string PerformanceCounterCategory();
	}
}
