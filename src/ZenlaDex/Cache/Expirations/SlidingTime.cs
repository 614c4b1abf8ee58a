using System;

namespace ZenlaDex.Cache.Expirations
{
#pragma warning disable 67	// Change is never raised: the time is checked on each access
    /// <summary>
    /// Expires the item when it has not been used for the given time; each use starts the time
    /// again.
    /// </summary>
    [Serializable]
    public class SlidingTime : ICacheItemExpiration
    {
        private readonly TimeSpan itemSlidingExpiration;
        private DateTime lastUsed;

        public SlidingTime(TimeSpan slidingExpiration)
        {
            itemSlidingExpiration = slidingExpiration;
            lastUsed = DateTime.Now;
        }

        public event ItemDependencyChangeEventHandler Change;

        public bool HasExpired()
        {
            return DateTime.Now - lastUsed >= itemSlidingExpiration;
        }

        public void Notify()
        {
            lastUsed = DateTime.Now;
        }

        public void Key(string keyVal)
        {
        }
    }
#pragma warning restore 67
}
