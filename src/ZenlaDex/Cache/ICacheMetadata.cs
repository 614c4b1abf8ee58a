/*
 * Contracts for per-key cache metadata. Expirations, priority and custom metadata are added under
 * a key, then removed, returned together as a Hashtable, or flushed. The derived contract adds an
 * overload that also takes a removal callback.
 */
using System.Collections;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// Interface for cache metadata
    /// </summary>
    public interface ICacheMetadata
    {
        void Add(string key, ICacheItemExpiration[] expirations, CacheItemPriority priority, ICustomMetadata customMetadata);
        void Remove(string key);
        Hashtable GetMetadata();
        void Flush();
    }

    public interface ICacheMetadataWithCallback : ICacheMetadata
    {
        void Add(string key, ICacheItemExpiration[] expirations, CacheItemPriority priority, ICustomMetadata customMetadata, CacheItemRemovedCallback itemRemovedCallBack);
    }

}
