using System;
using System.Collections;
using System.Reflection;
using log4net;

namespace ZenlaDex.ResourcePool
{
    /// <summary>
    /// Class ResourcePoolFactory.
    /// </summary>
    public sealed class ResourcePoolFactory 
    {
        /// <summary>
        /// The logger is named after the declaring type, so its level is set under this class's
        /// full name.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Single calls on the wrapper are thread-safe on their own; the multi-step sequences below
        /// also lock on pools.SyncRoot so they run as one unit against each other.
        /// </summary>
        private static readonly Hashtable pools = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Creates the pool.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="strategy">The strategy.</param>
        /// <param name="policy">The policy.</param>
        /// <returns>IResourcePool.</returns>
        public static IResourcePool CreatePool(string name, IResourceStrategy strategy, ResourcePolicy policy)
        {
            if (log.IsDebugEnabled) log.Debug(string.Format("CreatePool {0}", name));
            // The pool is built before the name is checked, so on a duplicate name the new pool is
            // neither registered nor returned.
            IResourcePool pool = strategy.NewPool(name, policy);
            try
            {
                // Hashtable.Add throws ArgumentException when the key is already present, which is
                // how a duplicate name is detected here.
                pools.Add(name, pool);
            }
            catch (ArgumentException)
            {
                log.Info(string.Format("CreatePool for pool {0} failed, pool already exists", name));
                pool.Shutdown(shuttingDown:true);
                throw new ResourcePoolExistsException(name);
            }
            return pool;
        }

        /// <summary>
        /// Replaces the existing pool of the same name with a new instance.
        /// </summary>
        /// <param name="newPool"></param>
        /// <returns>existing instance of resource pool</returns>
        public static IResourcePool ReplacePool(IResourcePool newPool)
        {
            if (log.IsDebugEnabled) log.Debug("Replacing pool '" + newPool.Name + "' with new instance");
            IResourcePool pool;
            lock (pools.SyncRoot)
            {
                // GetPool throws ResourcePoolDoesNotExistException when no pool has this name, so
                // ReplacePool never registers a first pool; the nested lock is fine because
                // Monitor locks are re-entrant.
                pool = GetPool(newPool.Name);
                pools.Remove(newPool.Name);
                pools.Add(newPool.Name, newPool);
            }
            // The old instance is returned without being shut down; the caller decides what to do
            // with it.
            return pool;
        }

        /// <summary>
        /// Destroys the pool.
        /// </summary>
        /// <param name="name">The name.</param>
        public static void DestroyPool(string name)
        {
            if (log.IsDebugEnabled) log.Debug(string.Format("DestroyPool {0}", name));
            IResourcePool pool = null;

            // The entry is removed under the lock, but Shutdown runs after the lock is released so
            // a slow shutdown does not block the registry; an unknown name does nothing.
            lock (pools.SyncRoot)
            {
                if (pools.Contains(name))
                {
                    pool = (IResourcePool)pools[name];
                    pools.Remove(name);
                }
            }

            if (pool != null)
            {
                pool.Shutdown(shuttingDown:true);
            }
        }

        /// <summary>
        /// Gets the pool.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>IResourcePool.</returns>
        /// <exception cref="ResourcePoolDoesNotExistException"></exception>
        public static IResourcePool GetPool(string name)
        {
            lock (pools.SyncRoot)
            {
                if (!pools.Contains(name))
                {
                    log.Error(string.Format("getpool failed, pool {0} does not exist", name));
                    throw new ResourcePoolDoesNotExistException(name);
                }
                return (IResourcePool)pools[name];
            }
        }

        /// <summary>
        /// Pools the exists.
        /// </summary>
        /// <param name="poolName">Name of the pool.</param>
        /// <returns><c>true</c> if pool exists, <c>false</c> otherwise.</returns>
        public static bool PoolExists(string poolName)
        {
            // A single Contains call on the synchronized wrapper, so no extra lock is taken.
            return pools.Contains(poolName);
        }

        /// <summary>
        /// Gets the pool names.
        /// </summary>
        /// <returns>System.String[].</returns>
        public static string[] GetPoolNames()
        {
            lock (pools.SyncRoot)
            {
                // Count and CopyTo run under the same lock so the array size matches the keys
                // copied.
                var c = new string[pools.Count];
                pools.Keys.CopyTo(c, 0);
                return c;
            }
        }

        /// <summary>
        /// Actives the object strategy.
        /// </summary>
        /// <returns>IResourceStrategy.</returns>
        public static IResourceStrategy ActiveObjectStrategy()
        {
            // Each call returns a new strategy instance.
            return new ActiveObjectStrategy();
        }
    }
}
