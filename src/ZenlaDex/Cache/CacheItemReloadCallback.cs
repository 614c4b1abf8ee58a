using System;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// Callback used to reload an expired cache item.
    /// </summary>
    /// <param name="key">id of the item to reload</param>
    /// <param name="newAmendment">if provided, will be set as the new amendment</param>
    /// <returns>new value of the item</returns>
    [Serializable]
    public delegate object CacheItemReloadCallback(string key, out string newAmendment);
}
