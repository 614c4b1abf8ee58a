using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.XPath;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;


namespace ZenlaDex.Framework
{
    /// <summary>
    /// Operates on a collection of worklist metadata states.
    /// </summary>
    public class PriorityGroupingCountStates : List<PriorityGroupingCountState>
    {
        #region Methods
        /// <summary>
        /// Merges with another collection of states.
        /// </summary>
        public void MergeList(PriorityGroupingCountStates mergeList)
        {
            // A null list is a no-op; an empty list adds nothing either.
            if (mergeList != null)
            {
                // Assess elements from our states that aren't in the 'new' metadata and add them
                foreach (PriorityGroupingCountState mergeState in mergeList)
                {
                    // A state matches when its rule's RuleRef equals the incoming one; every
                    // matching state in this list is merged, not only the first.
                    bool add = true;
                    foreach (PriorityGroupingCountState state in this)
                    {
                        if (state.Rule.RuleRef.Equals(mergeState.Rule.RuleRef))
                        {
                            // Matched rules never get a second entry, so each RuleRef keeps the
                            // entries it already has.
                            add = false;
                            // Merge the new stated OldStudies with the existing state and add new ones
                            state.Studies = mergeState.Studies.Union(state.Studies).ToList();
                        }
                    }
                    // Unmatched states are added as copies: the rule is cloned and the study list
                    // is a new list, so later edits to mergeList do not reach this collection.
                    if (add)
                    {
                        PriorityGroupingCountState newState = new PriorityGroupingCountState((WorklistPriorityGroupingRule)mergeState.Rule.Clone(), new List<PacsStudy>(mergeState.Studies));
                        this.Add(newState);
                    }

                    
                }
            }

        }

        /// <summary>
        /// Sum of study counts across all groups; a study sitting in two groups is counted twice.
        /// For example, groups holding 3 and 2 studies give 5.
        /// </summary>
        public int TotalCount
        {
            get {
                int count = 0;

                foreach (PriorityGroupingCountState state in this)
                {
                    count += state.Studies.Count;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets the string representation of this instance.
        /// </summary>
        public override string ToString()
        {
            // Heading, then one line per group such as " - Urgent (4)". Each line ends in CRLF, so
            // the text always ends with a line break.
            string display = LanguageResources.LR.GetString("LR_PRIORITY_GROUPING") + "\r\n\r\n";

            foreach (PriorityGroupingCountState state in this)
            {
                display += " - " + state.Rule.Name + " (" + state.Studies.Count + ")" + "\r\n";
            }
            return display;
        }
        #endregion
    }
}
