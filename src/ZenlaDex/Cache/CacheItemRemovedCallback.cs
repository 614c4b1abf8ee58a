using System;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// Callback used to reload the cache item when it has removed.
    /// </summary>
    [Serializable]
    public delegate void CacheItemRemovedCallback(string key, CacheItemRemoveCause cause);
}
