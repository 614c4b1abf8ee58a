/*
 * Holds one cached object with its eTag and last-referenced value; every property is freely
 * settable.
 */
using System;

namespace ZenlaDex.Framework.Rest.Linq.Cache
{
    public class CachedItem
    {
        public long LastReferenced { get; set; }

        public string eTag { get; set; }

        public Object Data { get; set; }

        public CachedItem()
        {
        }
    }
}
