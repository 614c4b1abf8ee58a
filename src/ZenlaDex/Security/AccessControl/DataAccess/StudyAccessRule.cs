/*
 * Decides whether a study satisfies an access rule stored as XML. The XML is deserialized lazily
 * into QueryContentData and cached until RuleXml or RuleXmlString is replaced. Evaluate ANDs the
 * rule's query groups and ORs the criteria within each group. Each criterion goes to
 * EvaluateCriteria, which reads one study column and compares it through an evaluator chosen by
 * operator type. Debug tracing is gated by a process-wide setting read once from the app
 * configuration.
 */
using System;
using System.Reflection;
using System.Configuration;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Security.AccessControl.Data;
using ZenlaDex.Xml.Serialization;
using System.Xml.Serialization;
using System.Xml;
using log4net;


namespace ZenlaDex.Security.AccessControl.DataAccess
{
    public class StudyAccessRule : IRule
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private enum DebugEvaluationProcess { NotSet, True, False };
        /// <summary>
        /// Cached deserialized form of ruleXml; null means not yet deserialized or invalidated by a
        /// new rule.
        /// </summary>
        private QueryContentData contentData;
        private XmlNode ruleXml;
        /// <summary>
        /// Shared by every instance and filled on first use by IsDebugStudyRuleEvaluationOn, so a
        /// later change to the setting is not seen in this process.
        /// </summary>
        private static DebugEvaluationProcess debugEvaluationProcess = DebugEvaluationProcess.NotSet;

        public XmlNode RuleXml
        {
            get { return ruleXml; }
            set
            {
                ruleXml = value;
                // Clearing the cache forces the next Evaluate or QueryContentData read to
                // deserialize the new XML instead of reusing the old rule.
                contentData = null;
            }
        }

        [XmlIgnore]
        public string RuleXmlString
        {
            get { return ruleXml.OuterXml; }
            set
            {
                XmlDocument ruleXmlDoc = new XmlDocument();
                ruleXmlDoc.LoadXml(value);
                // Only a root element named QueryContentData is kept; if the document has none,
                // RuleXml becomes null and Evaluate then returns false.
                RuleXml = ruleXmlDoc.SelectSingleNode("QueryContentData");
            }
        }

        [XmlIgnore]
        public QueryContentData QueryContentData
        {
            get
            {
                // Deserializes on first read; if deserialization yields null, the getter returns
                // null and tries again on each later read.
                if (ReferenceEquals(contentData, null))
                {
                    DeserializeContentData();
                }
                return contentData;
            }
        }

        private bool DeserializeContentData()
        {
            var qcdXmlSerializer = new UTF8XmlSerializer(typeof(QueryContentData));
            // Requires ruleXml to be set; Evaluate checks for null before calling this.
            contentData = (QueryContentData)qcdXmlSerializer.Deserialize(ruleXml.OuterXml);

            if (ReferenceEquals(contentData, null))
            {
                log.Error("DeserializeContentData: QueryContentData could not be deserialized, returning false as a default");
                return false;
            }
            return true;
        }

        public bool Evaluate(IContext context)
        {
            // Only IStudy contexts provide GetValueForColumn, so any other context, including
            // null, raises an ArgumentException instead of being denied.
            IStudy study = context as IStudy;
            if (ReferenceEquals(study, null))
            {
                string message = "Evaluate: incorrect security context. This rule checks study access and must be passed a type of IStudy";
                if (log.IsDebugEnabled)
                {
                    log.Debug("Evaluate: " + message);
                }
                throw new ArgumentException(message, "context");
            }

            if (ReferenceEquals(ruleXml, null))
            {
                log.Error("Evaluate: No serialized QueryContentData found, returning false as a default");
                return false;
            }

            // Reuses the cached content when present; otherwise it deserializes now, and a failure
            // denies by returning false.
            if (ReferenceEquals(contentData, null) && !DeserializeContentData())
            {
                log.Error("Evaluate: QueryContentData could not be deserialized, returning false as a default");
                return false;
            }

            // With no query groups the loop never runs and the study is allowed.
            bool result = true;        // the element is valid until proven otherwise
            bool currentResult;
            bool innerResult;

            // rule must be followed 
            foreach (QueryData queryData in contentData.queryData)
            {
                // Each group starts unsatisfied and becomes true at its first matching criterion,
                // so a group with no criteria fails the whole rule. Example: groups [A or B] and
                // [C], with A false, B true and C false, give true for the first group and false
                // for the second, so the rule returns false.
                currentResult = false;
                foreach (QueryItemData criteria in queryData.queryItemData)
                {     
                    // test current condition
                    innerResult = EvaluateCriteria(study, criteria);

                    if (IsDebugStudyRuleEvaluationOn() && log.IsDebugEnabled)
                    {
                        log.Debug(string.Format("{0} Evaluation returned {1}", "Evaluate: ", innerResult));
                    }

                    if (innerResult)
                    {
                        currentResult = true;
                        // Once one criterion matches, the rest of the group is skipped.
                        break;
                    }
                }
                // at this point none of the conditions have been met
                if (!currentResult)
                {
                    result = false;
                    // One failed group settles the rule, so later groups are not evaluated.
                    break;
                }
            }
    
            if (IsDebugStudyRuleEvaluationOn() && log.IsDebugEnabled)
            {
                log.Debug(string.Format("{0} Overall condition determined to be {1}", "Evaluate: ", result));
            }
            return result;
        }

        private bool EvaluateCriteria(IStudy study, QueryItemData criteria)
        {
            try
            {
                // The column key is the class and the attribute joined by a dot, the format
                // GetValueForColumn expects.
                string studyValue = study.GetValueForColumn(criteria.attributeClass + "." + criteria.attributeName);
                if (ReferenceEquals(studyValue, null))
                {
                    if (IsDebugStudyRuleEvaluationOn() && log.IsDebugEnabled)
                    {
                        log.Debug(string.Format("EvaluateCriteria: Column '{0}' was not returned by the selected worklist adapter. Unable to apply rule. Returning true.",
                            criteria.attributeClass + "." + criteria.attributeName));
                    }
                    // A column the study cannot supply does not restrict access: the criterion
                    // counts as met.
                    return true;
                }

                // Before comparison, the study value is put to uppercase when the criteria is not case sensitive
                if (!criteria.caseSensitive)
                {
                    // Only the study value is uppercased here; the rule value is compared as
                    // stored.
                    studyValue = studyValue.ToUpper();
                }

                // it's no use comparing the special character returned by dicom
                studyValue = studyValue.Trim('^');

                // The evaluator depends only on the operator type and is reused for every value of
                // a multi-value criterion.
                IRuleEvaluator evaluator = RuleEvaluators.GetEvaluator(criteria.operatorType);
                if (criteria.ContainsExpandableMacros())
                {
                    // Expanded values are tried in order and the first match returns true; an
                    // empty array falls through the loop and returns false.
                    string[] values = criteria.GetMultiValues();
                    if (!ReferenceEquals(values, null))
                    {
                        // loop through all values and return true if any match
                        for (int i = 0; i < values.Length; i++)
                        {

                            // it's no use comparing the special character returned by dicom
                            string currentCriteriaValue = values[i].Trim('^');

                            if (IsDebugStudyRuleEvaluationOn() && log.IsDebugEnabled)
                            {
                                DebugEvaluation(study, criteria, studyValue, currentCriteriaValue);
                            }
                            if (evaluator.EvaluateRule(studyValue, currentCriteriaValue))

                            {
                                return true;
                            }
                        }
                        return false;
                    }
                    else
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug(string.Format("EvaluateCriteria: No values found for macro '{0}', returning false by default", criteria.GetValue()));
                        }
                        // A macro that yields no values denies rather than allows.
                        return false;
                    }
                }
                else
                {
                    // it's no use comparing the special character returned by dicom
                    string currentCriteriaValue = criteria.GetValue().Trim('^');

                    if (IsDebugStudyRuleEvaluationOn() && log.IsDebugEnabled)
                    {
                        DebugEvaluation(study, criteria, studyValue, currentCriteriaValue);
                    }
                    // Example: study value ^SMITH^ with caseSensitive false becomes SMITH, which
                    // is then compared with the trimmed rule value by the chosen evaluator.
                    return evaluator.EvaluateRule(studyValue, currentCriteriaValue);
                }
            }
            catch (Exception e)
            {
                // Any failure in lookup or comparison denies by default; an
                // EvaluationExceptionValue setting of true, in any letter case, makes failures
                // allow instead.
                log.Error("EvaluateCriteria: Test failed due to an exception", e);
                bool result = false;

                try
                {
                    String exceptionValue = ConfigurationManager.AppSettings["EvaluationExceptionValue"];
                    if (string.Compare(exceptionValue, "true", true) == 0)
                    {
                        result = true;
                    }
                }
                catch (Exception)
                {
                }
                // If the setting cannot be read, the false default stands.
                return result;
            }
        }

        private void DebugEvaluation(IStudy study, QueryItemData criteria, string currentStudyValue, string currentCriteriaValue)
        {
            // Prefers the study UID, falls back to StudyRef, and labels the study unknown when
            // both are null or empty; the label is used only in the debug message.
            string uid = study.GetValueForColumn("study.study_uid");
            if (ReferenceEquals(uid, null) || uid.Length == 0)
            {
                string studyRef = study.GetValueForColumn("StudyRef");
                if (ReferenceEquals(studyRef, null) || studyRef.Length == 0)
                {
                    uid = "(Unknown Identifier)";
                }
                else
                {
                    uid = "(Study Ref = '" + studyRef + "')";
                }
            }
            else
            {
                uid = "(UID = '" + uid + "')";
            }

            log.Debug(string.Format("EvaluateCriteria: Test study {0} for value '{1}' against rule value '{2}' using operator '{3}' for column '{4}'",
                uid, currentStudyValue, currentCriteriaValue, criteria.operatorType.ToString(), criteria.attributeClass + "." + criteria.attributeName));
        }

        private static bool IsDebugStudyRuleEvaluationOn()
        {
            // Read once; a missing value or a failed read both leave tracing off for the rest of
            // the process.
            if (debugEvaluationProcess == DebugEvaluationProcess.NotSet)
            {
                try
                {
                    String debugValue = ConfigurationManager.AppSettings["DebugStudyRuleEvaluation"];
                    if (string.Compare(debugValue, "true", true) == 0)
                    {
                        debugEvaluationProcess = DebugEvaluationProcess.True;
                    }
                    else
                    {
                        debugEvaluationProcess = DebugEvaluationProcess.False;
                    }
                }
                catch(Exception)
                {
                    debugEvaluationProcess = DebugEvaluationProcess.False;
                }
            }
            return debugEvaluationProcess == DebugEvaluationProcess.True;
        }
    }
}
