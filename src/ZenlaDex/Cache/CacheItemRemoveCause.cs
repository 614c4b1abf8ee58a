/*
 * Reasons a cache item left the cache, as passed to CacheItemRemovedCallback.
 */
namespace ZenlaDex.Cache
{
    public enum CacheItemRemoveCause
    {
        Expired = 0,
        Removed = 1,
        Scavenged = 2
    }
}
