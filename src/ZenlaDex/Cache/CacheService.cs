using System.Collections;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// The cache itself: the values sit in the cache storage, what is known about each of them in
    /// a CacheItem. An item is checked for expiry when it is read; an expired item is reloaded
    /// through its reload callback where it has one and removed otherwise.
    /// </summary>
    public class CacheService
    {
        private readonly ICacheStorage storage;
        private readonly Hashtable items = new Hashtable();

        internal CacheService(ICacheStorage storage)
        {
            this.storage = storage;
        }

        internal ICacheStorage Storage
        {
            get { return storage; }
        }

        /// <summary>
        /// Adds the value, replacing any item of the same key.
        /// </summary>
        internal void Add(string key, object value, ICacheItemExpiration[] expirations, CacheItemPriority priority,
                          ICustomMetadata customMetadata, CacheItemRemovedCallback onRemoveCallback, CacheItemReloadCallback onReloadCallback)
        {
            CacheItem item = new CacheItem(key, expirations, priority, customMetadata, onRemoveCallback, onReloadCallback);
            foreach (ICacheItemExpiration expiration in item.Expirations)
            {
                expiration.Key(key);
            }
            lock (this)
            {
                storage.Add(key, value);
                items[key] = item;
            }
        }

        /// <summary>
        /// Returns the item of the key, or null when there is none or it has expired.
        /// </summary>
        internal CacheItem GetItem(string key)
        {
            CacheItem expired;
            lock (this)
            {
                CacheItem item = (CacheItem)items[key];
                if (item == null)
                {
                    return null;
                }
                if (!HasExpired(item) || item.ReloadCallback != null)
                {
                    if (HasExpired(item))
                    {
                        string newAmendment;
                        storage.Update(key, item.ReloadCallback(key, out newAmendment));
                    }
                    foreach (ICacheItemExpiration expiration in item.Expirations)
                    {
                        expiration.Notify();
                    }
                    item.Value = storage.GetData(key);
                    return item;
                }
                items.Remove(key);
                storage.Remove(key);
                expired = item;
            }
            // An item that expired with no way to reload it is gone; its owner is told why.
            if (expired.RemovedCallback != null)
            {
                expired.RemovedCallback(key, CacheItemRemoveCause.Expired);
            }
            return null;
        }

        internal void Remove(string key)
        {
            CacheItem item;
            lock (this)
            {
                item = (CacheItem)items[key];
                items.Remove(key);
                storage.Remove(key);
            }
            if (item != null && item.RemovedCallback != null)
            {
                item.RemovedCallback(key, CacheItemRemoveCause.Removed);
            }
        }

        internal void Flush()
        {
            ArrayList removed;
            lock (this)
            {
                removed = new ArrayList(items.Values);
                items.Clear();
                storage.Flush();
            }
            foreach (CacheItem item in removed)
            {
                if (item.RemovedCallback != null)
                {
                    item.RemovedCallback(item.Key, CacheItemRemoveCause.Removed);
                }
            }
        }

        private static bool HasExpired(CacheItem item)
        {
            foreach (ICacheItemExpiration expiration in item.Expirations)
            {
                if (expiration.HasExpired())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
