/*
 * Signature that looks up a key and returns the CacheItem for it.
 */
namespace ZenlaDex.Cache
{
    internal delegate CacheItem GetHandler(string key);
}
