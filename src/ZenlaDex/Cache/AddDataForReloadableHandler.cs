/*
 * Signature for adding a keyed cache entry with expirations, priority, custom metadata and a
 * reload callback.
 */
namespace ZenlaDex.Cache
{
    internal delegate void AddDataForReloadableHandler(string key, ICacheItemExpiration[] expirations, CacheItemPriority priority, ICustomMetadata customMetadata,
                                        CacheItemReloadCallback onReloadCallback);
}
