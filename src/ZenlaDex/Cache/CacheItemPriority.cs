/*
 * Cache item priorities, with numeric values rising from Low (0) to NotRemovable (3).
 */
namespace ZenlaDex.Cache
{
    public enum CacheItemPriority
    {
        Low = 0,
        Normal = 1,
        High = 2,
        NotRemovable = 3,
    }
}
