/*
 * Orders worklist priority grouping rules by the text their ToString returns, using the default
 * string comparer.
 */
using System;
using System.Collections.Generic;
using log4net;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework
{
    public class PriorityGroupingRuleComparer : IComparer<WorklistPriorityGroupingRule>
    {

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.CreateWorklists.PriorityGrouping.PriorityGroupingRuleComparer");

        public PriorityGroupingRuleComparer()
        {

        }

        public int Compare(WorklistPriorityGroupingRule x, WorklistPriorityGroupingRule y)
        {
            try
            {
                int result = 0;
                // A null on either side compares as equal, and any exception is logged and also
                // gives 0, so such pairs are treated as equal in a sort.
                if (x != null && y != null)
                {
                    result = Comparer<string>.Default.Compare(x.ToString(), y.ToString());
                }
                return result;
            }
            catch (Exception e)
            {
                log.Error("There was a problem comparing.", e);
                return 0;
            }
        }
    }

}
