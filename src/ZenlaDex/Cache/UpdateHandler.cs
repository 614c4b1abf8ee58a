/*
 * Signature for changing a key's expirations and priority, with no custom metadata.
 */
namespace ZenlaDex.Cache
{
    internal delegate void UpdateHandler(string key, ICacheItemExpiration[] expirations, CacheItemPriority priority);
}
