using System;

namespace ZenlaDex.ResourcePool
{
    /// <summary>
    /// Base of the resource pool exceptions; PoolName names the pool concerned, where known.
    /// </summary>
    [Serializable]
    public class ResourcePoolException : ApplicationException
    {
        public ResourcePoolException(string message)
            : base(message)
        {
        }

        public string PoolName { get; protected set; }
    }
}
