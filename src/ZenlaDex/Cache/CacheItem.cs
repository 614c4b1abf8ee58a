namespace ZenlaDex.Cache
{
    /// <summary>
    /// A cached value with what the cache keeps about it: its expirations, priority, the caller's
    /// metadata and the callbacks for its removal or reload.
    /// </summary>
    public class CacheItem
    {
        internal CacheItem(string key, ICacheItemExpiration[] expirations, CacheItemPriority priority, ICustomMetadata customMetadata,
                           CacheItemRemovedCallback removedCallback, CacheItemReloadCallback reloadCallback)
        {
            Key = key;
            Expirations = expirations ?? new ICacheItemExpiration[0];
            Priority = priority;
            CustomMetadata = customMetadata;
            RemovedCallback = removedCallback;
            ReloadCallback = reloadCallback;
        }

        public string Key { get; private set; }

        /// <summary>
        /// The value as the cache storage held it when the item was read.
        /// </summary>
        public object Value { get; internal set; }

        public ICustomMetadata CustomMetadata { get; private set; }

        public CacheItemPriority Priority { get; private set; }

        internal ICacheItemExpiration[] Expirations { get; private set; }

        internal CacheItemRemovedCallback RemovedCallback { get; private set; }

        internal CacheItemReloadCallback ReloadCallback { get; private set; }
    }
}
