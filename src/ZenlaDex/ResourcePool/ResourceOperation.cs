namespace ZenlaDex.ResourcePool
{
	/// <summary>
	/// Work run on a pooled resource.
	/// </summary>
	public delegate void ResourceOperation(IPooledResource resource);
}
