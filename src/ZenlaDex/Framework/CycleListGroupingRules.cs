using System;
using System.Collections.Generic;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Helper class to store a list of rule and be able to conver it to and from xml in
    /// order to easily save it to user preferences.
    /// </summary>
    public class CycleListGroupingRules
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Framework.CycleListGroupingRules");
        
        /// <summary>
        /// Initialised so an instance built with the default constructor, or one whose XML fails to
        /// parse, has an empty list rather than null.
        /// </summary>
        private List<WorklistPriorityGroupingRule> rules = new List<WorklistPriorityGroupingRule>();

        public List<WorklistPriorityGroupingRule> Rules
        {
            get { return rules; }
            set { rules = value; }
        }

        public CycleListGroupingRules() { }

        public CycleListGroupingRules(string xml)
        {
            // A malformed string is logged inside FromXml and leaves the rule list empty instead
            // of throwing.
            FromXml(xml);
        }

        public string ToXml()
        {
            try
            {
                return SerializationHelper.ToXml(this);
            }
            catch (Exception ex)
            {
                log.Error(String.Format("{0}Unable serialize the object to XML.", "ToXml(): "), ex);
            }

            // An empty string on failure makes XElement.Parse in callers throw, so serialisation
            // errors surface there.
            return string.Empty;
        }

        /// <summary>
        /// Set the rules used internally from the input
        /// </summary>
        /// <param name="newRules"></param>
        public void SetRules(List<WorklistPriorityGroupingRule> newRules)
        {
            // Clear empties the old list before the reference is replaced; if the caller passed
            // that same list, it is emptied too. Afterwards this object shares the caller's list
            // instead of copying it.
            Rules.Clear();
            Rules = newRules;
        }

        /// <summary>
        /// If the passed in rule is not already in the list then add it
        /// </summary>
        /// <param name="newRule"></param>
        protected void AddUpdateRule(WorklistPriorityGroupingRule newRule)
        {
            // Contains uses the rule type's own equality, so an updated rule that does not compare
            // equal is added as a second entry rather than replacing the old one.
            if (!Rules.Contains(newRule))
            {
                Rules.Add(newRule);
            }
        }


        /// <summary>
        /// Clears ruleList and fills it with all the rules
        /// </summary>
        /// <param name="ruleList"></param>
        public void GetRules(List<WorklistPriorityGroupingRule> ruleList)
        {
            // The caller's list is cleared and filled with the same rule instances, not copies.
            ruleList.Clear();
            foreach (WorklistPriorityGroupingRule rule in rules)
            {
                ruleList.Add(rule);
            }
        }

        /// <summary>
        /// Get the rule index associated with the rule reference
        /// </summary>
        /// <param name="ruleRef"></param>
        /// <returns></returns>
        protected int GetRuleIndex(long ruleRef)
        {
            // Returns the first match's position, or -1 when no rule has that RuleRef.
            int idx = -1;
            for( int i = 0; i < rules.Count; ++i )
            {
                WorklistPriorityGroupingRule rule = rules[ i ];
                if( rule.RuleRef == ruleRef )
                {
                    idx = i;
                    break;
                }
            }

            return idx;
        }

        /// <summary>
        /// Specifically designed for cycle list rule editor to delete a rule 
        /// </summary>
        /// <param name="rule"></param>
        public void DeleteRule(int rule)
        {
            // The int argument widens to long to match RuleRef; an unknown ref removes nothing.
            int ruleIndex = GetRuleIndex(rule);
            if (ruleIndex > -1 && ruleIndex < rules.Count)
            {
                rules.RemoveAt(ruleIndex);
            }
        }


        /// <summary>
        /// Return true if the ruleRef already exists in the list
        /// </summary>
        /// <param name="ruleRef"></param>
        /// <returns></returns>
        public bool Exists(long ruleRef)
        {
            bool exists = false;
            foreach (WorklistPriorityGroupingRule rule in rules)
            {
                if (rule.RuleRef == ruleRef)
                {
                    exists = true;
                    break;
                }
            }

            return exists;
        }

        #region private
        private void FromXml(string xml)
        {
            try
            {
                CycleListGroupingRules outRules = SerializationHelper.FromXml<CycleListGroupingRules>(xml);
                
                rules.Clear();
                // Copied into the existing list so the field stays non-null even if the
                // deserialised object exposes a different list.
                foreach (WorklistPriorityGroupingRule rule in outRules.Rules)
                    rules.Add(rule);
            }
            catch (Exception ex)
            {
                log.Error(String.Format("{0}Unable deserialize the object from XML", "FromXml(): "), ex);
            }
        }
        #endregion private
    }
}
