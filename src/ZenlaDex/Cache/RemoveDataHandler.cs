/*
 * Signature taking one cache key, shaped like ICacheStorage.Remove.
 */
namespace ZenlaDex.Cache
{
    internal delegate void RemoveDataHandler(string key);
}
