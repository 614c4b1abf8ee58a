/*
 * Keeps a process-wide dictionary that maps worklist references to list UIDs. Its keys are a
 * prefix plus the number, such as ListRef_42 or ScheduledListRef_42, so a scheduled and a plain
 * reference with the same number do not collide. The AddToCache overloads fill it and overwrite
 * existing keys. Get looks up forward, GetRef searches backward, and ClearAll empties it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenlaDex.Framework;

using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Helper class for storing and retrieving ListRef/ScheduledListRef <--> ListUid mappings
    /// </summary>
    public static class WorklistCache
    {
        private static readonly IDictionary<string, string> cache = new Dictionary<string, string>();

        private const string ListRefPrefix = "ListRef_";
        private const string ScheduledListRefPrefix = "ScheduledListRef_";

        public static void AddToCache(WorkListMetaDataData metaData)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            if (metaData.WorkListMetaData == null)
            {
                throw new ArgumentException("WorklistMetaDataRow is null");
            }

            foreach (var row in metaData.WorkListMetaData)
            {
                // The indexer replaces an existing UID for a repeated ListRef rather than
                // throwing.
                cache[ListRefPrefix + row.ListRef] = row.ListUid;
            }
        }

        public static void AddToCache(WorkListMetaData metaData)
        {
            if (metaData == null)
            {
                throw new ArgumentNullException("metaData");
            }

            foreach (var row in metaData.ScheduledWorkListDetails.ScheduledList)
            {
                // Uses the scheduled prefix, so these entries never replace those written by the
                // overload above.
                cache[ScheduledListRefPrefix + row.ScheduledListRef] = row.ScheduledListUid;
            }
        }

        public static void AddToCache(long listRef, string listUid, bool isScheduled)
        {
            if (listUid == null)
            {
                throw new ArgumentNullException("listUid");
            }

            if (isScheduled)
            {
                cache[ScheduledListRefPrefix + listRef] = listUid;
            }
            else
            {
                cache[ListRefPrefix + listRef] = listUid;
            }
        }

        public static string Get(long listRef, bool isScheduled)
        {
            string key;
            if (isScheduled)
            {
                key = ScheduledListRefPrefix + listRef;
            }
            else
            {
                key = ListRefPrefix + listRef;
            }
            if (cache.ContainsKey(key))
            {
                return cache[key];
            }
            // A miss falls back to the number as text: listRef 42 with nothing cached returns 42
            // as a string, in the same form a cached UID could take.
            return listRef.ToString();
        }

        public static string Get(string detailedRef)
        {
            if (string.IsNullOrEmpty(detailedRef))
            {
                throw new ArgumentNullException("detailedRef");
            }
            if (!(detailedRef.Contains(ListRefPrefix) || detailedRef.Contains(ScheduledListRefPrefix)))
            {
                throw new FormatException("detailedRef is not in the correct format");
            }

            // Since ScheduledListRef_ contains ListRef_, the scheduled test decides the branch.
            // For example, ScheduledListRef_7 yields 7 with isScheduled true.
            bool isScheduled = detailedRef.Contains(ScheduledListRefPrefix);
            // Convert.ToInt64 throws if anything other than the number remains once the prefix is
            // removed.
            long listRef = Convert.ToInt64(isScheduled ? detailedRef.Replace(ScheduledListRefPrefix, "") : detailedRef.Replace(ListRefPrefix, ""));
            return WorklistCache.Get(listRef, isScheduled);
        }

        public static long GetRef(string listUid)
        {
            if (string.IsNullOrEmpty(listUid))
            {
                throw new ArgumentNullException("listUid");
            }

            if (cache.Any(c => c.Value == listUid))
            {
                // The scheduled prefix is stripped before the plain one; the other order would
                // leave Scheduled7 for ScheduledListRef_7. If several keys share the UID, the
                // first in enumeration wins, and whether that entry was scheduled is lost.
                return Convert.ToInt64(cache.Where(c => c.Value == listUid).First().Key.Replace(ScheduledListRefPrefix, "").Replace(ListRefPrefix, ""));
            }
            // -1 marks a UID that no entry holds.
            return -1;
        }

        public static void ClearAll()
        {
            cache.Clear();
        }
    }
}
