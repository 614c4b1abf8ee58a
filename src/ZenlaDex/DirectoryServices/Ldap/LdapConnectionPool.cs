/*
 * Wraps a generic resource pool to hand out LDAP connections that are already opened and bound to
 * the current server, while tracking the server in use and the last directory partition seen. Most
 * properties either delegate to the inner pool or guard shared fields with a lock on the instance.
 * Acquire opens and binds connections that were never bound, returns failed ones through
 * ReleaseError, and records each connection's partition so DirectoryPartition can answer later.
 * Shutdown stops the failover worker thread before shutting down the inner pool.
 */
using ZenlaDex.Logging;
using ZenlaDex.ResourcePool;
using log4net;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Action = ZenlaDex.Logging.Action;

namespace ZenlaDex.DirectoryServices.Ldap
{
    internal partial class LdapConnectionPool : ILdapConnectionPool
    {
        /// <summary>
        /// Runs once per type, so every instance shares one logger named after this class.
        /// </summary>
        static LdapConnectionPool()
        {
            log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        public override ResourcePolicy Policy
        {
            get
            {
                lock (this)
                {
                    return m_pool.Policy;
                }
            }
            set
            {
                lock (this)
                {
                    m_pool.Policy = value;
                }
            }
        }
        public override IResourceStrategy Strategy
        {
            get
            {
                lock (this)
                {
                    return m_pool.Strategy;
                }
            }
        }
        public override string Name
        {
            get
            {
                // Read without the lock, unlike the neighbouring properties.
                return m_pool.Name;
            }
        }
        public string LastUsedPartition
        {
            get
            {
                lock (this)
                {
                    return m_lastUsedPartition;
                }
            }
            set
            {
                lock (this)
                {
                    m_lastUsedPartition = value;
                }
            }
        }
        public string CurrentServer
        {
            get
            {
                lock (this)
                {
                    return m_currentServer;
                }
            }
            set
            {
                lock (this)
                {
                    m_currentServer = value;
                }
            }
        }
        public bool IsConnectedToPrimary
        {
            get
            {
                // Primary means the first server in the strategy's policy list; with servers A and
                // B and a connection to B, this gives false. The cast throws if the strategy is
                // not an LdapResourceStrategy.
                return (CurrentServer == ((LdapResourceStrategy)Strategy).Policy.Servers[0]);
            }
        }
        public override string DirectoryPartition
        {
            get
            {
                lock (this)
                {
                    // Monitor locks are re-entrant, so the Acquire call below can take this same
                    // lock again on this thread.
                    if (m_lastUsedPartition == string.Empty)
                    {
                        // Need to have an established partition to handle searches cross partitions.  Get connection to establish the partition
                        // and then release
                        IPooledResource connection = Acquire();
                        // Acquire stores the connection's partition in m_lastUsedPartition as a
                        // side effect, which is what gives the return below a value.
                        Release(connection);
                    }
                    return m_lastUsedPartition;
                }
            }
        }

        public override WaitHandle Run(ResourceOperation op)
        {
            return m_pool.Run(op);
        }

        //
        // Acquire connection that has been bound to our credentials
        // Returned connection is expected to be closed and disposed for proper return
        //
        public override IPooledResource Acquire()
        {
            PerformanceLogger.LogLowLevelAction(Action.Begin, "LdapConnectionPool::Acquire");
            // Once the pool is marked failed, callers get null instead of a connection.
            if (m_hasFailed)
            {
                return null;
            }
            IPooledResource poolResource = m_pool.Acquire();
            LdapConnection conn = null;
            try
            {
                conn = (LdapConnection)poolResource.Object;
                // A null handle marks a pooled connection that was never opened; connections
                // already bound skip straight to recording the partition.
                if (conn.Ldap() == null)
                {
                    //
                    // This connection was never bound
                    //
                    Uri uri = new Uri(m_currentServer);
                    conn.OpenUri(uri, conn.Policy.Secure);

                    if (conn.Policy.AuthenticationMethod == AuthMethod.Anonymous)
                    {
                        conn.BindAnonymous();
                    }
                    else if (conn.Policy.AuthenticationMethod != AuthMethod.None)
                    {
                        conn.Bind(conn.Policy.Userid, conn.Policy.Password, conn.Policy.AuthenticationMethod);
                    }
                }
            }
            catch (Exception)
            {
                // The failing connection goes back through ReleaseError rather than Release, and
                // the exception is rethrown unchanged.
                if (poolResource != null) { ReleaseError(poolResource); }
                throw;
            }

            lock (this)
            {
                // Each successful acquire overwrites the partition, so it reflects the most
                // recently acquired connection.
                m_lastUsedPartition = conn.DirectoryPartition;
            }
            // Connections are always returned in a pre-established manner for immediate use
            PerformanceLogger.LogLowLevelAction(Action.End, "LdapConnectionPool::Acquire");
            return poolResource;
        }

        public override void Shutdown(bool waitForInactive)
        {
            // Stopping and joining the worker first keeps it from running while the inner pool
            // shuts down.
            if ((m_failOverWorker != null) && m_failOverWorker.IsAlive)
            {
                m_failOverWorker.Abort();
                m_failOverWorker.Join();
            }
            m_failOverWorker = null;
            m_pool.Shutdown(waitForInactive);
        }

        public void FailBack()
        {
        }
    }
}
