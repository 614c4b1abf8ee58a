/*
 * Same add signature as the reloadable variant, but it takes a removal callback instead.
 */
namespace ZenlaDex.Cache
{
    internal delegate void AddDataHandler(string key, ICacheItemExpiration[] expirations, CacheItemPriority priority, ICustomMetadata customMetadata,
                                        CacheItemRemovedCallback onRemoveCallback);
}
