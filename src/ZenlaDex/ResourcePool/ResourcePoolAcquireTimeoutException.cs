using System;

namespace ZenlaDex.ResourcePool
{
    /// <summary>
    /// Thrown when no resource of the pool came free within the policy's acquire timeout.
    /// </summary>
    [Serializable]
    public class ResourcePoolAcquireTimeoutException : ResourcePoolException
    {
        public ResourcePoolAcquireTimeoutException(string pool_, TimeSpan timeout_)
            : base(string.Format("Acquire on pool '{0}' timed out after {1}ms", pool_, timeout_.TotalMilliseconds))
        {
            PoolName = pool_;
        }
    }
}
