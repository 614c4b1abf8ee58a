/*
 * Base for agents that put a local cache in front of a SOAP proxy call. A subclass sets cacheKey,
 * calls BeforeInvokeProxy to load any cached value and its timestamp, calls the proxy itself with
 * that timestamp and puts the reply in data, then calls AfterInvokeProxy and finally Reset. The
 * per-call state is held in instance fields between these steps. The cache manager is one static
 * instance shared by every agent, so different kinds of data need different keys.
 */
using System;
using System.Reflection;

using log4net;

using ZenlaDex.Cache;
using ZenlaDex.Security;
using ZenlaDex.Web;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Pacs.Web.Services.Proxy.Agent
{
    public abstract class AgentBase
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected QuatenexAuthenticationSoapProxyBase proxy;

        protected string cacheKey;
        protected object dataCached;
        protected object data;
        protected TimestampMetadata timestamp;

        public QuatenexAuthenticationSoapProxyBase Proxy
        {
            get
            {
                return proxy;
            }
            set
            {
                this.proxy = value;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the proxy, so Proxy must be set first when the
        /// parameterless constructor is used.
        /// </summary>
        public string Url
        {
            get
            {
                return this.proxy.Url;
            }
            set
            {
                this.proxy.Url = value;
            }
        }

        protected static CacheManager cacheManager = CacheManager.GetCacheManager();

        public AgentBase()
        {
        }

        public AgentBase(QuatenexAuthenticationSoapProxyBase proxy, string url)
        {
            if (proxy == null) throw new ArgumentNullException("QuatenexAuthenticationSoapProxyBase proxy");

            this.proxy = proxy;
            proxy.Url = url;
        }

        protected virtual void BeforeInvokeProxy()
        {
            string methodName = "BeforeInvokeProxy: ";

            try
            {
                // A miss leaves data null and starts from a fresh timestamp. A hit keeps the
                // cached value in dataCached so it can be used if the server returns nothing.
                if ((data = cacheManager.GetData(cacheKey)) == null)
                {
                    timestamp = new TimestampMetadata();
                }
                else
                {
                    // Only a string survives this cast; any other cached type leaves dataCached
                    // null.
                    dataCached = cacheManager[cacheKey] as string;

                    CacheItem cacheItem = cacheManager.GetItem(cacheKey);
                    timestamp = cacheItem.CustomMetadata as TimestampMetadata;
                }

            }
            catch (Exception ex)
            {
                // A cache failure never stops the call: it goes on with a fresh timestamp, as if
                // nothing were cached.
                log.Warn(methodName + "Error happens while loading local cache. Ignored. Retrieving data from server.", ex);

                timestamp = new TimestampMetadata();
            }
        }

        protected virtual void AfterInvokeProxy()
        {
            string methodName = "AfterInvokeProxy: ";

            try
            {
                // A null reply from the server is replaced by the cached value, which is itself
                // null after a cache miss.
                if (data == null)
                {
                    data = dataCached;
                    log.Debug(methodName + "Use local cached data for cache key: " + cacheKey);
                }
                else
                {
                    // A non-null reply overwrites the entry with an expiry one year from now. The
                    // current timestamp is kept as metadata for the next BeforeInvokeProxy.
                    cacheManager.Add(cacheKey,
                        data,
                        new ICacheItemExpiration[] { new ZenlaDex.Cache.Expirations.AbsoluteTime(DateTime.Now.AddYears(1)) },
                        CacheItemPriority.Normal,
                        timestamp,
                        null
                    );
                    log.Debug(methodName + "Local cache updated for cache key: " + cacheKey);
                }
            }
            catch (Exception ex)
            {
                log.Warn(methodName + "Error happens while storing data to local cache. Ignored.", ex);
            }
        }

        /// <summary>
        /// Subclasses call this from a finally block so each call begins with no key, data or
        /// timestamp.
        /// </summary>
        public virtual void Reset()
        {
            this.cacheKey = null;
            this.data = null;
            this.dataCached = null;
            this.timestamp = null;
        }
    }
}
