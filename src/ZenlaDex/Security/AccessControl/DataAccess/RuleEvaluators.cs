/*
 * Holds one shared evaluator per operator type and hands it out by lookup. Each evaluator gets a
 * study value and a rule parameter as strings and returns whether the rule matches. The table is
 * filled once by the static constructor. Several evaluators reuse others by looking them up again
 * through GetEvaluator instead of copying their logic. The nested helper turns age strings into
 * day counts and date descriptors into DateTime values. The user-context evaluator also reads the
 * identity on the current thread's principal.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using ZenlaDex.Data;
using ZenlaDex.Security.Principal;
using ZenlaDex.WorkListConstraints;
using log4net;

namespace ZenlaDex.Security.AccessControl.DataAccess
{
    /// <summary>
    /// Respresents the list of rule evaluators that are supported by ZenlaDex.Core.
    /// </summary>
    public class RuleEvaluators
    {
        #region Private static constants
        /// <summary>
        /// Only the user-context evaluator writes to this log, at debug level, to trace key
        /// lookups.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Keyed by OperatorTypes values and holding IRuleEvaluator instances. It is written only
        /// in the static constructor and only read after that.
        /// </summary>
        private static readonly Hashtable ruleEvaluators;
        #endregion
        #region Constructors
        /// <summary>
        /// The class is used only through its static lookup, so it can't be created from outside.
        /// </summary>
        private RuleEvaluators()
        {
        }

        /// <summary>
        /// The runtime runs this before the first static member is used, so the table is complete
        /// before any lookup. This includes the lookups that the delegating evaluators make from
        /// inside EvaluateRule. None of the evaluators keeps fields, so one instance serves every
        /// call.
        /// </summary>
        static RuleEvaluators()
        {
            ruleEvaluators = new Hashtable();

            ruleEvaluators[OperatorTypes.ageAtLeast] = new AgeAtLeastRuleEvaluator();
            ruleEvaluators[OperatorTypes.ageAtMost] = new AgeAtMostRuleEvaluator();
            ruleEvaluators[OperatorTypes.ageBetween] = new AgeBetweenRuleEvaluator();
            // ageIs is served by its own class, but that class just forwards to the ageBetween
            // entry, so both operators behave the same.
            ruleEvaluators[OperatorTypes.ageIs] = new AgeIsRuleEvaluator();
            ruleEvaluators[OperatorTypes.anyAge] = new AnyAgeRuleEvaluator();
            ruleEvaluators[OperatorTypes.anyDate] = new AnyDateRuleEvaluator();
            ruleEvaluators[OperatorTypes.contains] = new ContainsRuleEvaluator();
            ruleEvaluators[OperatorTypes.dateBetween] = new DateBetweenRuleEvaluator();
            ruleEvaluators[OperatorTypes.dateExactMatch] = new DateExactMatchRuleEvaluator();
            ruleEvaluators[OperatorTypes.dateWithinLast] = new DateWithinLastRuleEvaluator();
            ruleEvaluators[OperatorTypes.dateOlderThan] = new DateOlderThanRuleEvaluator();
            // dateToday and dateYesterday both forward to the dateExactMatch entry. Which day they
            // match is decided by the rule parameter they receive, not by the operator.
            ruleEvaluators[OperatorTypes.dateToday] = new DateTodayRuleEvaluator();
            ruleEvaluators[OperatorTypes.dateYesterday] = new DateYesterdayRuleEvaluator();
            ruleEvaluators[OperatorTypes.doesNotContain] = new DoesNotContainEvaluator();
            ruleEvaluators[OperatorTypes.doesNotExist] = new DoesNotExistEvaluator();
            ruleEvaluators[OperatorTypes.endsWith] = new EndsWithRuleEvaluator();
            ruleEvaluators[OperatorTypes.isEmpty] = new IsEmptyEvaluator();
            ruleEvaluators[OperatorTypes.isNotOperator] = new IsNotRuleEvaluator();
            ruleEvaluators[OperatorTypes.isOperator] = new IsRuleEvaluator();
            ruleEvaluators[OperatorTypes.startsWith] = new StartsWithRuleEvaluator();
            // userContextContains compares the study value with the current identity's extended
            // attributes rather than with a literal from the rule.
            ruleEvaluators[OperatorTypes.userContextContains] = new UserContextRuleEvaluator();
            ruleEvaluators[OperatorTypes.HasConflicts] = new HasConflictsRuleEvaluator();
            ruleEvaluators[OperatorTypes.DoesNotHaveConflicts] = new DoesNotHaveConflictsRuleEvaluator();
        }
        #endregion

        /// <summary>
        /// The Hashtable indexer returns null for a key that was never added, so an unregistered
        /// operator yields null here and not an exception.
        /// </summary>
        public static IRuleEvaluator GetEvaluator(OperatorTypes operatorType)
        {
            return (IRuleEvaluator)ruleEvaluators[operatorType];
        }

        #region AgeAtLeastRuleEvaluator
        /// <summary>
        /// Compares the study age, turned into days by ParseAge, with the rule number taken as is
        /// through Convert.ToInt32. For example, study "2y" becomes 730. Rule "700-800" is cut to
        /// "700", and 730 &gt;= 700 gives true. A null study value gives false. A rule that is not
        /// a number throws FormatException.
        /// </summary>
        private class AgeAtLeastRuleEvaluator : IRuleEvaluator
        {

            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return false;
                
                // strip off the range part, if any
                if (-1 != ruleParam.IndexOf('-')) ruleParam = ruleParam.Split('-')[0];

                int studyAge = RuleEvaluatorsHelper.ParseAge(studyParam);
                int ruleAge = Convert.ToInt32(ruleParam);
                return studyAge >= ruleAge;
            }
        }
        #endregion

        #region AgeAtMostRuleEvaluator
        /// <summary>
        /// Parses the same way as AgeAtLeast, including keeping only the text before the first '-'.
        /// It then tests studyAge &lt;= ruleAge. For example, study "4w" becomes 28 and rule "30"
        /// gives true.
        /// </summary>
        private class AgeAtMostRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return false;

                // strip off the range part, if any
                if (-1 != ruleParam.IndexOf('-')) ruleParam = ruleParam.Split('-')[0];

                int studyAge = RuleEvaluatorsHelper.ParseAge(studyParam);
                int ruleAge = Convert.ToInt32(ruleParam);
                return studyAge <= ruleAge;
            }
        }
        #endregion

        #region AgeBetweenRuleEvaluator
        /// <summary>
        /// Needs a rule of the form "low-high", and both bounds are inclusive. Without a '-',
        /// lowUp[1] is out of range and throws. For example, study "1y" becomes 365, and rule
        /// "300-400" gives 300 &lt;= 365 &lt;= 400, which is true.
        /// </summary>
        private class AgeBetweenRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return false;

                string[] lowUp = ruleParam.Split('-');

                int studyAge = RuleEvaluatorsHelper.ParseAge(studyParam);
                int ruleAgeLow = Convert.ToInt32(lowUp[0]);
                int ruleAgeUp = Convert.ToInt32(lowUp[1]);
                return (ruleAgeLow <= studyAge) && (studyAge <= ruleAgeUp);
            }
        }
        #endregion

        #region AgeIsRuleEvaluator
        /// <summary>
        /// Forwards to the ageBetween evaluator, so the rule must be a range here too. A single age
        /// is written as "n-n".
        /// </summary>
        private class AgeIsRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                IRuleEvaluator evaluator = RuleEvaluators.GetEvaluator(OperatorTypes.ageBetween);
                return evaluator.EvaluateRule(studyParam, ruleParam);
            }
        }
        #endregion

        #region AnyAgeRuleEvaluator
        /// <summary>
        /// Matches every study value, null included, and ignores the rule.
        /// </summary>
        private class AnyAgeRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                return true;
            }
        }
        #endregion

        #region AnyDateRuleEvaluator
        /// <summary>
        /// Like the any-age evaluator, this returns true whatever the study value or rule.
        /// </summary>
        private class AnyDateRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                return true;
            }
        }
        #endregion

        #region ContainsRuleEvaluator
        /// <summary>
        /// Treats '*' as a wildcard. Outer asterisks are dropped, and inner ones split the rule
        /// into parts that must appear in order without overlapping. Searches use the current
        /// culture. For example, study "CHEST PA LAT" with rule "*CHEST*LAT*" is trimmed to
        /// "CHEST*LAT". CHEST is found at 0, the search moves on to 5, and LAT is found at 9, so
        /// the result is true. With "LAT*CHEST", LAT is found at 9 and CHEST is not found after 12,
        /// so the result is false.
        /// </summary>
        private class ContainsRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return false;

                ruleParam = ruleParam.Trim('*'); // strip the leading and ending asterisks
                if (ruleParam.IndexOf('*') != -1)
                {
                    string[] parts = ruleParam.Split('*');
                    int index = 0;
                    foreach (string part in parts)
                    {
                        // Empty parts, which come from "**", are skipped, so they neither move the
                        // search position nor fail the match.
                        if (part.Length > 0)
                        {
                            if (-1 == (index = studyParam.IndexOf(part, index, StringComparison.CurrentCulture)))
                                return false;
                            index += part.Length;
                        }
                    }
                    return true;
                }
                else
                {
                    // With no inner wildcard this is a plain substring test. A rule made only of
                    // asterisks trims to an empty string, and IndexOf finds an empty string at 0,
                    // so the result is true.
                    return (-1 != (studyParam.IndexOf(ruleParam, StringComparison.CurrentCulture)));
                }
            }
        }
        #endregion
    
        #region DateBetweenRuleEvaluator
        /// <summary>
        /// The rule must be "RANGE^start^end", and both ends are inclusive. A null, empty or
        /// whitespace study value gives false before any parsing.
        /// </summary>
        private class DateBetweenRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (string.IsNullOrWhiteSpace(studyParam)) return false;

                DateTime[] date = RuleEvaluatorsHelper.ParseDateTimeRange(ruleParam);
                DateTime dateToCompare = RuleEvaluatorsHelper.ParseDateTime(studyParam);
                // The bounds are used in the order given. The study date must be on or after
                // date[0] and on or before date[1].
                return (DateTime.Compare(date[0], dateToCompare) <= 0) && (DateTime.Compare(date[1], dateToCompare) >= 0);
            }
        }
        #endregion
        #region DateExactMatchRuleEvaluator
        /// <summary>
        /// Compares full DateTime values, time included. "DATE^TODAY" parses to midnight, and an
        /// eight-digit study date also parses to midnight, so the two compare equal on the same
        /// day.
        /// </summary>
        private class DateExactMatchRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (string.IsNullOrWhiteSpace(studyParam)) return false;

                DateTime date = RuleEvaluatorsHelper.ParseDateTime(ruleParam);
                DateTime dateToCompare = RuleEvaluatorsHelper.ParseDateTime(studyParam);
                return (DateTime.Compare(dateToCompare, date) == 0);
            }
        }
        #endregion

        #region DateOlderThanRuleEvaluator
        /// <summary>
        /// Matches when the study date is at or before the cutoff from the rule. For example,
        /// "OLDER^2^WEEKS" gives today minus 14 days, so a study from 20 days ago matches.
        /// </summary>
        private class DateOlderThanRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (string.IsNullOrWhiteSpace(studyParam)) return false;

                DateTime date = RuleEvaluatorsHelper.ParseDateTime(ruleParam);
                DateTime dateToCompare = RuleEvaluatorsHelper.ParseDateTime(studyParam);
                return (DateTime.Compare(dateToCompare, date) <= 0);
            }
        }
        #endregion

        #region DateTodayRuleEvaluator
        /// <summary>
        /// Forwards to the exact-match evaluator. It matches today only when the rule parameter is
        /// a descriptor such as "DATE^TODAY".
        /// </summary>
        private class DateTodayRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                IRuleEvaluator evaluator = RuleEvaluators.GetEvaluator(OperatorTypes.dateExactMatch);
                return evaluator.EvaluateRule(studyParam, ruleParam);
            }
        }
        #endregion

        #region DateWithinLastRuleEvaluator
        /// <summary>
        /// Matches when the study date is at or after the cutoff. For example, "LAST^3^DAYS" gives
        /// today minus 3 days at midnight, so studies from that day on match.
        /// </summary>
        private class DateWithinLastRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (string.IsNullOrWhiteSpace(studyParam)) return false;

                DateTime date = RuleEvaluatorsHelper.ParseDateTime(ruleParam);
                DateTime dateToCompare = RuleEvaluatorsHelper.ParseDateTime(studyParam);
                return (DateTime.Compare(dateToCompare, date) >= 0);
            }
        }
        #endregion

        #region DateYesterdayRuleEvaluator
        /// <summary>
        /// Works the same way as the today evaluator. The rule parameter, for example
        /// "DATE^YESTERDAY", decides which day matches.
        /// </summary>
        private class DateYesterdayRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                IRuleEvaluator evaluator = RuleEvaluators.GetEvaluator(OperatorTypes.dateExactMatch);
                return evaluator.EvaluateRule(studyParam, ruleParam);
            }
        }
        #endregion
           
        #region DoesNotContainEvaluator
        /// <summary>
        /// Because of this guard a null study value gives false, even though negating the contains
        /// result alone would give true.
        /// </summary>
        private class DoesNotContainEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if(ReferenceEquals(studyParam, null)) return false;
                IRuleEvaluator evaluator = RuleEvaluators.GetEvaluator(OperatorTypes.contains);
                return !evaluator.EvaluateRule(studyParam, ruleParam);
            }
        }
        #endregion

        #region DoesNotExistEvaluator
        /// <summary>
        /// True when the study value is null, empty or only whitespace. The rule parameter is not
        /// used.
        /// </summary>
        private class DoesNotExistEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                return string.IsNullOrWhiteSpace(studyParam);
            }
        }
        #endregion

        #region EndsWithRuleEvaluator
        /// <summary>
        /// When the rule ends with '*', the last part need not be at the end of the study value.
        /// </summary>
        private class EndsWithRuleEvaluator : IRuleEvaluator
        {
            /// <summary>
            /// Parts before the last one are found in order anywhere in the study value, so the
            /// start is not anchored. For example, study "ABDOMEN CT" with rule "ABD*CT": ABD is
            /// found at 0 and the search moves to 3. The remainder "OMEN CT" ends with "CT", so the
            /// result is true.
            /// </summary>
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return false;
                // This is read before the trim, because Trim('*') removes the trailing asterisk
                // that it looks for.
                bool endsWithAsterisk = ruleParam.EndsWith("*");
                ruleParam = ruleParam.Trim('*'); // strip trailing and leading asterisks
                if (ruleParam.IndexOf('*') != -1)
                {
                    string[] parts = ruleParam.Split('*');
                    int index = 0;
                    for (int i = 0; i < parts.Length - 1; i++)
                    {
                        string part = parts[i];
                        if (part.Length > 0)
                        {
                            if (-1 == (index = studyParam.IndexOf(part, index, StringComparison.CurrentCulture)))
                                return false;
                            index += part.Length;
                        }
                    }
                    // With a trailing '*', the last part only has to occur after the earlier
                    // parts, not at the end.
                    if (endsWithAsterisk)
                    {
                        return (-1 != (studyParam.IndexOf(parts[parts.Length - 1], index, StringComparison.CurrentCulture)));
                    }
                    else
                    {
                        // The last part is tested against what is left after the earlier matches,
                        // so it can't overlap them.
                        string partToTest = studyParam.Substring(index, studyParam.Length - index);
                        return partToTest.EndsWith(parts[parts.Length - 1]);
                    }
                }
                else
                {
                    // With no inner wildcard, a trailing '*' turns the rule into a plain substring
                    // test.
                    if (endsWithAsterisk)
                    {
                        return (-1 != (studyParam.IndexOf(ruleParam, StringComparison.CurrentCulture)));
                    }
                    else
                    {
                        return studyParam.EndsWith(ruleParam);
                    }
                }
            }
        }
        #endregion

        #region IsEmptyEvaluator
        /// <summary>
        /// Null, empty and whitespace-only values all count as empty. The rule parameter is
        /// ignored.
        /// </summary>
        private class IsEmptyEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return true;
                return studyParam.Trim().Length == 0;
            }
        }
        #endregion

        #region IsNotRuleEvaluator
        /// <summary>
        /// string.Equals(string) is ordinal and case-sensitive, so "ct" and "CT" count as
        /// different. A null study value gives false, not true.
        /// </summary>
        private class IsNotRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return false;
                return !(studyParam.Equals(ruleParam));
            }
        }
        #endregion

        #region IsRuleEvaluator
        private class IsRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                // An exact, ordinal, case-sensitive match. A null study value never matches.
                return !ReferenceEquals(studyParam, null) && studyParam.Equals(ruleParam); 
            }
        }
        #endregion

        #region StartsWithRuleEvaluator
        /// <summary>
        /// When the rule begins with '*', the first part may appear anywhere in the study value.
        /// </summary>
        private class StartsWithRuleEvaluator : IRuleEvaluator
        {
            /// <summary>
            /// Parts after the first must follow it in order but may be separated by anything. For
            /// example, study "MR BRAIN" with rule "MR*AIN": MR is anchored at the start, the
            /// search moves to 2, and AIN is found at 5, so the result is true. With "*BR*N" the
            /// first part may be found anywhere.
            /// </summary>
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return false;
                // This is read before the trim, because Trim('*') removes the leading asterisk
                // that it looks for.
                bool startsWithAsterisk = ruleParam.StartsWith("*");
                ruleParam = ruleParam.Trim('*'); // strip the leading and trailing asterisks
                if (ruleParam.IndexOf('*') != -1)
                {
                    string[] parts = ruleParam.Split('*');
                    int index = 0;
                    if (startsWithAsterisk)
                    {
                        // we want any part of the study param to contain the first part
                        // of the rule param
                        index = studyParam.IndexOf(parts[0], index, StringComparison.CurrentCulture);
                    }
                    else
                    {
                        // we want to "anchor" the first part of the rule param to
                        // the beginning of the study param
                        if (!studyParam.StartsWith(parts[0]))
                        {
                            // The value -1 marks a failed anchor so that the shared check below
                            // rejects it, the same way as a failed search.
                            index = -1;
                        }
                    }
                    if (-1 == index)
                        return false;
                    // Moves past the first part so that later parts are searched only after it.
                    index += parts[0].Length;
                    for (int i = 1; i < parts.Length; i++)
                    {
                        string part = parts[i];
                        if (part.Length > 0)
                        {
                            if (-1 == (index = studyParam.IndexOf(part, index, StringComparison.CurrentCulture)))
                                return false;
                            index += part.Length;
                        }
                    }
                    return true;
                }
                else
                {
                    // With no inner wildcard, a leading '*' turns the rule into a plain substring
                    // test.
                    if (startsWithAsterisk)
                    {
                        return (-1 != (studyParam.IndexOf(ruleParam, StringComparison.CurrentCulture)));
                    }
                    else
                    {
                        return studyParam.StartsWith(ruleParam);
                    }
                }
            }
        }
        #endregion
        
        #region UserContextRuleEvaluator 
        /// <summary>
        /// The rule parameter names a key in the identity's extended attributes, and that value is
        /// a comma-separated list. For example, if key "SITE" holds "A, B" and the study value is
        /// "B", the trimmed entry "B" matches and the result is true. Entries are compared exactly
        /// after trimming.
        /// </summary>
        private class UserContextRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (ReferenceEquals(studyParam, null)) return false;
                // This cast throws if the thread principal's identity is not an IQuatenexIdentity.
                IQuatenexIdentity identity = (IQuatenexIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
                // The name is upper-cased before both the lookup and the read, so only keys stored
                // in upper case are found.
                if (identity.Extended.ContainsKey(ruleParam.ToUpper()))
                {
                    log.Debug("EvaluateRule: study=" + studyParam + ", rule=" + ruleParam);
                    // The stored value is cast to string, so a non-string value throws
                    // InvalidCastException here.
                    string valueList = (string)identity.Extended[ruleParam.ToUpper()];
                    string[] valueArray = valueList.Split(',');
                    foreach (string value in valueArray)
                    {
                        if (value.Trim().Equals(studyParam))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    // When the key is missing, every available key is logged to help explain why
                    // nothing matched.
                    log.Debug("EvaluateRule: study=" + studyParam + ", rule=" + ruleParam + " not found");
                    foreach (string key in identity.Extended.Keys)
                    {
                        log.Debug("EvaluateRule: context key=" + key);
                    }
                }
                return false;
            }
        }
        #endregion

        #region HasConflictsRuleEvaluator
        /// <summary>
        /// The study value is a conflict count. Null or empty gives false, and text that is not a
        /// number throws FormatException.
        /// </summary>
        private class HasConflictsRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (string.IsNullOrEmpty(studyParam)) return false;
                int studyConflictCount = Convert.ToInt32(studyParam);
                return studyConflictCount > 0;
            }
        }
        #endregion

        /// <summary>
        /// The inverse of HasConflicts, except that a missing count is taken as no conflicts and
        /// gives true.
        /// </summary>
        private class DoesNotHaveConflictsRuleEvaluator : IRuleEvaluator
        {
            public bool EvaluateRule(string studyParam, string ruleParam)
            {
                if (string.IsNullOrEmpty(studyParam)) return true;
                int studyConflictCount = Convert.ToInt32(studyParam);
                return studyConflictCount == 0;
            }
        }
        /// <summary>
        /// Turns rule and study strings into day counts or DateTime values for the evaluators
        /// above. Every parse that fails throws ArgumentException or a conversion exception; none
        /// returns a default.
        /// </summary>
        private class RuleEvaluatorsHelper
        {
            #region Private static constants
            /// <summary>
            /// TODAY and YESTERDAY share the "DATE^" prefix, so ParseDateTime checks them before
            /// the generic DATE^ case.
            /// </summary>
            private const string DICOM_DATE_TODAY = @"DATE^TODAY";
            private const string DICOM_DATE = @"DATE^";
            private const string DICOM_DATE_YESTERDAY = @"DATE^YESTERDAY";
            private const string DICOM_DATE_OLDER = @"OLDER^";
            private const string DICOM_DATE_LAST = @"LAST^";
            private const string DICOM_DATE_RANGE = @"RANGE^";
            #endregion
            #region Private static readonly variables
            /// <summary>
            /// The unit names are upper-cased enum names, for example "DAYS". A rule unit matches
            /// only in exactly that form.
            /// </summary>
            private static readonly string DAYS = DateUnit.Days.ToString().ToUpper();
            private static readonly string HOURS = DateUnit.Hours.ToString().ToUpper();
            private static readonly string MONTHS = DateUnit.Months.ToString().ToUpper();
            private static readonly string WEEKS = DateUnit.Weeks.ToString().ToUpper();
            private static readonly string YEARS = DateUnit.Years.ToString().ToUpper();
            private static readonly Regex postV3DatePattern = new Regex(@"^\d{8}$", RegexOptions.Compiled);
            private static readonly Regex preV3DatePattern = new Regex(@"^\d{4}\.\d{2}\.\d{2}$", RegexOptions.Compiled);
            /// <summary>
            /// This also matches eight-digit strings, which are handled first by the yyyyMMdd check
            /// because of the order of the tests.
            /// </summary>
            private static readonly Regex epochDatePattern = new Regex(@"^\d*$", RegexOptions.Compiled);
            /// <summary>
            /// Allows an optional leading minus sign before the digits.
            /// </summary>
            private static readonly Regex numericAgePattern = new Regex("^-{0,1}\\d*$", RegexOptions.Compiled);
            /// <summary>
            /// The unit patterns take one to three digits followed by a unit letter, in either
            /// case.
            /// </summary>
            private static readonly Regex ageInYearsPattern = new Regex(@"^\d{1,3}y$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            private static readonly Regex ageInDaysPattern = new Regex(@"^\d{1,3}d$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            private static readonly Regex ageInMonthsPattern = new Regex(@"^\d{1,3}m$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            private static readonly Regex ageInWeeksPattern = new Regex(@"^\d{1,3}w$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            #endregion

            /// <summary>
            /// Returns a day count. Years count as 365 days, months as 30 and weeks as 7, and a
            /// bare number is taken as days already. For example, "3m" gives 90 and "012Y" gives
            /// 4380. Callers screen out null first.
            /// </summary>
            public static int ParseAge(string age)
            {
                if (ageInYearsPattern.Match(age).Success)
                    return Convert.ToInt32(age.Substring(0, age.Length - 1)) * 365;

                if (ageInDaysPattern.Match(age).Success)
                    return Convert.ToInt32(age.Substring(0, age.Length - 1));

                if (ageInMonthsPattern.Match(age).Success)
                    return Convert.ToInt32(age.Substring(0, age.Length - 1)) * 30;

                if (ageInWeeksPattern.Match(age).Success)
                    return Convert.ToInt32(age.Substring(0, age.Length - 1)) * 7;

                if (numericAgePattern.Match(age).Success)
                    return Convert.ToInt32(age);

                throw new ArgumentException("Invalid age format: " + age, "age");
            }

            /// <summary>
            /// Each side of "RANGE^a^b" is a single token between the '^' marks and is parsed on
            /// its own by ParseDateTime. So "RANGE^DATE^TODAY" splits into "DATE" and "TODAY", and
            /// parsing "DATE" throws.
            /// </summary>
            public static DateTime[] ParseDateTimeRange(string date)
            {
                if (date.StartsWith(DICOM_DATE_RANGE))
                {
                    String[] parsedDates = date.Split(new char[] { '^' });
                    DateTime[] retValue = new DateTime[] { ParseDateTime(parsedDates[1]), ParseDateTime(parsedDates[2]) };
                    return retValue;
                }
                throw new ArgumentException("Invalid DICOM date format: " + date, "date");
            }

            /// <summary>
            /// The checks run in order: today, yesterday, relative descriptors, then a literal date
            /// with an optional "DATE^" prefix in three formats.
            /// </summary>
            public static DateTime ParseDateTime(string dateDescriptor)
            {
                if (dateDescriptor.StartsWith(DICOM_DATE_TODAY))
                {
                    return DateTime.Today; 
                } 
                if (dateDescriptor.StartsWith(DICOM_DATE_YESTERDAY))
                {
                    DateTime today = DateTime.Today;
                    return today.AddDays(-1);
                } 
                // OLDER and LAST give the same cutoff. The calling evaluator decides whether dates
                // before or after it match. HOURS counts back from the current time and every
                // other unit from midnight today. For example, "LAST^2^WEEKS" gives
                // Today.AddDays(-14).
                if (dateDescriptor.StartsWith(DICOM_DATE_OLDER) || dateDescriptor.StartsWith(DICOM_DATE_LAST))
                {
                    String[] parsedDates = dateDescriptor.Split(new char[] { '^' });
                    int amountOfTime = Convert.ToInt32(parsedDates[1]);
                    if (parsedDates[2] == DAYS)
                    {
                        DateTime today = DateTime.Today;
                        return today.AddDays(-1 * amountOfTime);
                    } 
                    if (parsedDates[2] == HOURS)
                    {
                        DateTime now = DateTime.Now;
                        return now.AddHours(-1 * amountOfTime);
                    }						
                    if (parsedDates[2] == MONTHS)
                    {
                        DateTime today = DateTime.Today;
                        return today.AddMonths(-1 * amountOfTime);
                    }						
                    if (parsedDates[2] == WEEKS)
                    {
                        DateTime today = DateTime.Today;
                        return today.AddDays(-1 * amountOfTime * 7);
                    }
                    if (parsedDates[2] == YEARS)
                    {
                        DateTime today = DateTime.Today;
                        return today.AddYears(-1 * amountOfTime);
                    }
                    // A relative descriptor whose unit is none of the five names is rejected.
                    throw new ArgumentException("Invalid DICOM date format: " + dateDescriptor, "dateDescriptor");
                }
                
                // The "DATE^" prefix is stripped, and any other text is parsed whole.
                string dateString = dateDescriptor;
                if (dateDescriptor.StartsWith(DICOM_DATE))
                {
                    string[] parsedDates = dateDescriptor.Split(new char[] { '^' });
                    dateString = parsedDates[1];
                }

                // Eight digits are read as yyyyMMdd. Four digits, two and two separated by dots
                // are read as yyyy.MM.dd.
                if (postV3DatePattern.Match(dateString).Success)
                    return DateTime.ParseExact(dateString, "yyyyMMdd", null); 
                
                if (preV3DatePattern.Match(dateString).Success)
                    return DateTime.ParseExact(dateString, "yyyy.MM.dd", null); 
                
                // A value beyond the Int32 range throws OverflowException in Convert.ToInt32. The
                // result is cut to its date part, so it compares equal to midnight-based dates.
                if (epochDatePattern.Match(dateString).Success)
                    return DateTimeConverter.ConvertEpochToDateTime(Convert.ToInt32(dateString)).Date;

                throw new ArgumentException("Unable to parse invalid date format: " + dateDescriptor, "dateDescriptor");
            }
        }

    }
}
