using System;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// Callback used to reload an expired cache item.
    /// </summary>
    /// <param name="key">id of the expired item</param>
    /// <returns>new value</returns>
    [Serializable]
    [System.Obsolete("use CacbeItemReloadCallback instead", true)]
    public delegate object CacheItemExpiredCallback(string key);
}
