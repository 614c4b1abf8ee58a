using System;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// The process-wide cache that callers use; GetCacheManager returns the one instance.
    /// </summary>
    public class CacheManager
    {
        private static readonly CacheManager instance = new CacheManager(new CacheService(new MemoryCacheStorage()));
        private readonly CacheService service;

        private CacheManager(CacheService service)
        {
            this.service = service;
        }

        public static CacheManager GetCacheManager()
        {
            return instance;
        }

        /// <summary>
        /// The storage holding the cached values; lock it while changing a value in place.
        /// </summary>
        public static ICacheStorage CacheStorage
        {
            get { return instance.service.Storage; }
        }

        public object this[string key]
        {
            get { return GetData(key); }
        }

        public void Add(string key, object value)
        {
            service.Add(key, value, null, CacheItemPriority.Normal, null, null, null);
        }

        public void Add(string key, object value, ICacheItemExpiration[] expirations, CacheItemPriority priority, CacheItemRemovedCallback onRemoveCallback)
        {
            service.Add(key, value, expirations, priority, null, onRemoveCallback, null);
        }

        public void Add(string key, object value, ICacheItemExpiration[] expirations, CacheItemPriority priority, ICustomMetadata customMetadata, CacheItemRemovedCallback onRemoveCallback)
        {
            service.Add(key, value, expirations, priority, customMetadata, onRemoveCallback, null);
        }

        /// <summary>
        /// Adds a value that the callback loads again when it expires, instead of it being removed.
        /// </summary>
        public void AddReloadable(string key, object value, ICacheItemExpiration[] expirations, CacheItemPriority priority, CacheItemReloadCallback onReloadCallback)
        {
            service.Add(key, value, expirations, priority, null, null, onReloadCallback);
        }

        /// <summary>
        /// Returns the cached value, or null when the key has none.
        /// </summary>
        public object GetData(string key)
        {
            CacheItem item = service.GetItem(key);
            return item == null ? null : item.Value;
        }

        /// <summary>
        /// Returns the cached value; when there is none, loads it, caches what was loaded and returns it.
        /// </summary>
        public T GetData<T>(string key, Func<T> load)
        {
            object data = GetData(key);
            if (data is T)
            {
                return (T)data;
            }
            T loaded = load();
            if (loaded != null)
            {
                Add(key, loaded);
            }
            return loaded;
        }

        public CacheItem GetItem(string key)
        {
            return service.GetItem(key);
        }

        public void Remove(string key)
        {
            service.Remove(key);
        }

        public void Flush()
        {
            service.Flush();
        }
    }
}
