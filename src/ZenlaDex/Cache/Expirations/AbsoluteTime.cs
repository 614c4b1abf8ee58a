/*
 * Makes a cached item expire once the local clock reaches a fixed time. CacheService calls
 * HasExpired on each read. Notify and Key do nothing, because nothing moves the deadline.
 */
using System;

namespace ZenlaDex.Cache.Expirations
{
#pragma warning disable 67	// Change is never raised: the time is checked on each access
    /// <summary>
    /// Expires the item at a fixed point in time.
    /// </summary>
    [Serializable]
    public class AbsoluteTime : ICacheItemExpiration
    {
        private readonly DateTime absoluteTime;

        public AbsoluteTime(DateTime absoluteTime)
        {
            this.absoluteTime = absoluteTime;
        }

        public event ItemDependencyChangeEventHandler Change;

        public bool HasExpired()
        {
            // The deadline itself counts as expired: at exactly absoluteTime this returns true.
            return DateTime.Now >= absoluteTime;
        }

        public void Notify()
        {
        }

        public void Key(string keyVal)
        {
        }
    }
#pragma warning restore 67
}
