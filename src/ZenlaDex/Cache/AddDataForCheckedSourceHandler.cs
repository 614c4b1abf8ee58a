/*
 * Signature for adding a keyed cache entry with a priority, a change-check callback and a reload
 * callback.
 */
namespace ZenlaDex.Cache
{
    internal delegate void AddDataForCheckedSourceHandler(string key, CacheItemPriority priority,
                                        CacheItemHasLdapDataChanged sourceChangedCallback,
                                        CacheItemReloadCallback onReloadCallback);
}
