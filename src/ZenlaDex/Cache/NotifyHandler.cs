/*
 * Signature taking one cache key, the same shape as IScavengingAlgorithm.Notify.
 */
namespace ZenlaDex.Cache
{
    internal delegate void NotifyHandler(string key);
}
