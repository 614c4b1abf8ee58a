using System;

namespace ZenlaDex.ResourcePool
{
    /// <summary>
    /// Exception class thrown when a pool with specified id already exists
    /// </summary>
    [Serializable]
    public class ResourcePoolExistsException : ResourcePoolException
    {
        /// <summary>
        /// initializes the class
        /// </summary>
        /// <param name="pool_">pool id</param>
        public ResourcePoolExistsException(string pool_)
            : base(string.Format("Duplicate pool name, specified pool '{0}' already exists", pool_)) 
        {
            // PoolName keeps the raw name so handlers need not parse it out of the message.
            PoolName = pool_;
        }
    }

    /// <summary>
    /// Exception class thrown when a pool with specified id does not exist
    /// </summary>
    [Serializable]
    public  class ResourcePoolDoesNotExistException : ResourcePoolException
    {
        /// <summary>
        /// initializes the class
        /// </summary>
        /// <param name="pool_">pool id</param>
        public ResourcePoolDoesNotExistException(string pool_)
            : base(string.Format("Specified pool '{0}' does not exist", pool_))
        {
            PoolName = pool_;
        }
    }


    /// <summary>
    /// Thrown when a registered pool has been marked inactive; PoolName carries the pool's name as
    /// in the other pool exceptions.
    /// </summary>
    [Serializable]
    public class ResourcePoolNotActiveException : ResourcePoolException
    {
        public ResourcePoolNotActiveException(String pool_   )
            : base(string.Format("Resource pool '{0}' is set to inactive and cannot be used", pool_))
        {
            PoolName = pool_;
        }
    }
}
