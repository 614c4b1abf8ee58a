/*
 * Orders scheduled work lists by a number read from the Order element of each list's criteria XML.
 * When that element is missing or not a whole number, the list's ScheduledListRef is used instead.
 * Lists with blank criteria are left out of the result altogether.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework;
using System.Xml.Linq;

namespace ZenlaDex.AtAGlance
{
    public static class ScheduledWorkListSorter
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.AtAGlance.ScheduledWorklistSorter");

        /// <summary>
        /// Only the first entry of ScheduledList is read, so each work list needs at least one. For
        /// example, a list with Order 5 and another with no Order and ScheduledListRef 3 come back
        /// with the ref-3 list first.
        /// </summary>
        public static List<WorkListMetaData> Sort(List<WorkListMetaData> scheduledWorkLists)
        {
            //All scheduled work lists that have criteria, keyed on their order.
            Dictionary<WorkListMetaData, long> orderings = new Dictionary<WorkListMetaData, long>();
            try
            {
                foreach (WorkListMetaData todayScheduled in scheduledWorkLists)
                {
                    string criteria = todayScheduled.ScheduledWorkListDetails.ScheduledList[0].Criteria;
                    if (!String.IsNullOrWhiteSpace(criteria))
                    {
                        XElement criteriaXml = XElement.Parse(criteria);
                        XElement order = criteriaXml.Descendants("Order").FirstOrDefault();
                        long orderNumber;
                        if (order == null || !long.TryParse(order.Value, out orderNumber))
                        {
                            // Worklists that have no order are ordered by their list reference
                            orderNumber = todayScheduled.ScheduledListRef;
                        }
                        orderings[todayScheduled] = orderNumber;
                    }

                }
            }
            catch (Exception ex)
            {
                // Malformed criteria XML is logged and rethrown, so one bad list fails the whole
                // sort.
                log.Error("Sort: Failed to parse the xml (worklist criteria field)", ex);
                throw;
            }
            //Sort the workList in ascending order.
            return orderings.OrderBy(x => x.Value).Select(x => x.Key).ToList<WorkListMetaData>();
        }
    }
}
