using System.Collections.Generic;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class encapsulating the state passed to priority count threads
    /// </summary>
    public class PriorityGroupingCountState
    {
        /// <summary>
        /// Rule and the study list are held by reference, so the thread reading this state sees
        /// later changes made to the same list.
        /// </summary>
        public PriorityGroupingCountState(WorklistPriorityGroupingRule rule, List<PacsStudy> studies)
        {
            Rule = rule;
            Studies = studies;
        }

        public WorklistPriorityGroupingRule Rule { get; set; }
        public List<PacsStudy> Studies { get; set; }
    }
}
