/*
 * Defines the catalogue of comparison operators used to build work-list query constraints. A
 * static constructor fills one Hashtable with a single shared QueryOperator per OperatorTypes key.
 * Each entry pairs an SQL fragment with the MatchType it serves and, for date and age choices, a
 * DateModes value. GetAvailableOperatorsForQuery lists the choices for a column's MatchType, and
 * GetSelectedOperatorForConstraint maps a stored operator and value back to one of those entries.
 * The BuildSQL overloads hand query text generation to QueryContentData.BuildQuery.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Schema;
using System.Linq;

namespace ZenlaDex.WorkListConstraints
{
    public class QueryOperator
    {
        /// <summary>
        /// For the LIKE entries this holds a whole quoted pattern with the &lt;0&gt; marker rather
        /// than a bare operator; for the date and age entries it is "=".
        /// </summary>
        public string SqlOperator
        {
            get
            {
                return sqlOperator;
            }

            set
            {
                sqlOperator = value;
            }
        }

        public MatchType OperatorMatchType { get; set; }

        /// <summary>
        /// Set only on the four LIKE entries, whose SqlOperator embeds the &lt;0&gt; marker inside
        /// the quoted pattern.
        /// </summary>
        public bool ValueInserted { get; set; }

        public string LRConstant
        {
            get
            {
                return lrConstant;
            }

            set
            {
                lrConstant = value;
            }
        }

        /// <summary>
        /// Every constructor overwrites sqlOperator; lrConstant stays "" unless LRConstant is set.
        /// </summary>
        private string sqlOperator = "=";
        private string lrConstant = "";

        public OperatorTypes OperatorType { get; set; }

        /// <summary>
        /// Stays at DateModes.Any, the zero value, for entries built without a date mode.
        /// </summary>
        public DateModes DateMode { get; set; }

        public QueryOperator(string sql, OperatorTypes opType)
        {
            sqlOperator = sql;
            OperatorType = opType;
        }

        /// <summary>
        /// The constructor overloads differ only in how many of operator type, match type and date
        /// mode they set; any left out keep their defaults.
        /// </summary>
        public QueryOperator(string sql, OperatorTypes opType, MatchType matchType)
        {
            sqlOperator = sql;
            OperatorType = opType;
            OperatorMatchType = matchType;
        }

        public QueryOperator(string sql, OperatorTypes opType, MatchType matchType, DateModes dm)
        {
            sqlOperator = sql;
            OperatorType = opType;
            OperatorMatchType = matchType;
            DateMode = dm;
        }


        /// <summary>
        /// Each key holds one instance shared by every caller. Changing a property on an operator
        /// returned by any method here changes it for every later lookup, and OperatorList hands
        /// out this same table.
        /// </summary>
        private static readonly Hashtable operatorList;

        public static Hashtable OperatorList
        {
            get
            {
                return operatorList;
            }
        }

        #region Static Constructor
        /// <summary>
        /// Adds 23 entries with Hashtable.Add, which throws on a repeated key. Giving two entries
        /// the same OperatorTypes key would make type initialization fail and leave the class
        /// unusable.
        /// </summary>
        static QueryOperator()
        {
            operatorList = new Hashtable();

            // Operators
            QueryOperator op = new QueryOperator("=", OperatorTypes.isOperator, MatchType.ExactMatch);
            operatorList.Add(OperatorTypes.isOperator, op);

            op = new QueryOperator("<>", OperatorTypes.isNotOperator, MatchType.ExactMatch);
            operatorList.Add(OperatorTypes.isNotOperator, op);

            // Contains and its negation share MatchType.Contains and are always offered together
            // below.
            op = new QueryOperator("LIKE \"%<0>%\"", OperatorTypes.contains, MatchType.Contains);
            op.ValueInserted = true;
            operatorList.Add(OperatorTypes.contains, op);

            op = new QueryOperator("NOT LIKE \"%<0>%\"", OperatorTypes.doesNotContain, MatchType.Contains);
            op.ValueInserted = true;
            operatorList.Add(OperatorTypes.doesNotContain, op);

            op = new QueryOperator("LIKE \"<0>%\"", OperatorTypes.startsWith, MatchType.StartsEnds);
            op.ValueInserted = true;
            operatorList.Add(OperatorTypes.startsWith, op);

            op = new QueryOperator("LIKE \"%<0>\"", OperatorTypes.endsWith, MatchType.StartsEnds);
            op.ValueInserted = true;
            operatorList.Add(OperatorTypes.endsWith, op);

            op = new QueryOperator("IS NULL", OperatorTypes.doesNotExist, MatchType.ExactMatch);
            operatorList.Add(OperatorTypes.doesNotExist, op);


            op = new QueryOperator("LTRIM(RTRIM( <0> )) = \"\"", OperatorTypes.isEmpty, MatchType.ExactMatch);
            operatorList.Add(OperatorTypes.isEmpty, op);

            // Every date and age entry uses "=" with MatchType.Date; only the DateModes value
            // tells them apart.
            op = new QueryOperator("=", OperatorTypes.anyDate, MatchType.Date, DateModes.Any);
            operatorList.Add(OperatorTypes.anyDate, op);

            op = new QueryOperator("=", OperatorTypes.dateExactMatch, MatchType.Date, DateModes.DateIs);
            operatorList.Add(OperatorTypes.dateExactMatch, op);

            op = new QueryOperator("=", OperatorTypes.dateToday, MatchType.Date, DateModes.Today);
            operatorList.Add(OperatorTypes.dateToday, op);

            op = new QueryOperator("=", OperatorTypes.dateYesterday, MatchType.Date, DateModes.Yesterday);
            operatorList.Add(OperatorTypes.dateYesterday, op);

            op = new QueryOperator("=", OperatorTypes.dateWithinLast, MatchType.Date, DateModes.WithinTheLast);
            operatorList.Add(OperatorTypes.dateWithinLast, op);

            op = new QueryOperator("=", OperatorTypes.dateOlderThan, MatchType.Date, DateModes.OlderThan);
            operatorList.Add(OperatorTypes.dateOlderThan, op);

            op = new QueryOperator("=", OperatorTypes.dateBetween, MatchType.Date, DateModes.DateRange);
            operatorList.Add(OperatorTypes.dateBetween, op);

            op = new QueryOperator("=", OperatorTypes.ageIs, MatchType.Date, DateModes.AgeIs);
            operatorList.Add(OperatorTypes.ageIs, op);

            op = new QueryOperator("=", OperatorTypes.ageBetween, MatchType.Date, DateModes.AgeRange);
            operatorList.Add(OperatorTypes.ageBetween, op);

            op = new QueryOperator("=", OperatorTypes.ageAtLeast, MatchType.Date, DateModes.AgeAtLeast);
            operatorList.Add(OperatorTypes.ageAtLeast, op);

            op = new QueryOperator("=", OperatorTypes.ageAtMost, MatchType.Date, DateModes.AgeAtMost);
            operatorList.Add(OperatorTypes.ageAtMost, op);

            //Age Date - Duplicates
            op = new QueryOperator("=", OperatorTypes.anyAge, MatchType.Date, DateModes.Any);
            operatorList.Add(OperatorTypes.anyAge, op);

            op = new QueryOperator("> 0", OperatorTypes.yes, MatchType.YesNo);
            operatorList.Add(OperatorTypes.yes, op);

            op = new QueryOperator("= 0", OperatorTypes.no, MatchType.YesNo);
            operatorList.Add(OperatorTypes.no, op);

            op = new QueryOperator("contains user context", OperatorTypes.userContextContains, MatchType.UserContextContains);
            operatorList.Add(OperatorTypes.userContextContains, op);
        }
        #endregion

        /// <summary>
        /// Checks Contains first, so a key with no entry yields null. The other methods here index
        /// directly, but only with keys the static constructor adds.
        /// </summary>
        public static QueryOperator GetOperator(OperatorTypes opType)
        {
            QueryOperator qo = null;

            if (operatorList.Contains(opType))
            {
                qo = operatorList[opType] as QueryOperator;
            }
            return qo;
        }

        /// <summary>
        /// Returns a new ArrayList on each call, in the order the entries are added, holding the
        /// shared catalogue instances. Example: StartsEnds gives is, starts with and ends with.
        /// </summary>
        public static ArrayList GetAvailableOperatorsForQuery(MatchType matchType, string attributeName)
        {
            ArrayList opsList = new ArrayList();

            switch (matchType)
            {
                case MatchType.ExactMatch:
                case MatchType.ExactMatchNoCase:
                    opsList.Add(operatorList[OperatorTypes.isOperator]);
                    opsList.Add(operatorList[OperatorTypes.isNotOperator]);
                    break;

                case MatchType.Contains:
                case MatchType.ContainsNoCase:
                    opsList.Add(operatorList[OperatorTypes.contains]);
                    opsList.Add(operatorList[OperatorTypes.doesNotContain]);
                    break;

                case MatchType.Date:
                    // Matches only the bare, case-sensitive column name. The qualified form
                    // "patient.patient_birth_date" falls to the else branch and gets today,
                    // yesterday and similar options instead of age ones.
                    if (attributeName == "patient_birth_date")
                    {
                        opsList.Add(operatorList[OperatorTypes.anyDate]);
                        opsList.Add(operatorList[OperatorTypes.dateExactMatch]);
                        opsList.Add(operatorList[OperatorTypes.ageIs]);
                        opsList.Add(operatorList[OperatorTypes.ageAtMost]);
                        opsList.Add(operatorList[OperatorTypes.ageAtLeast]);
                        opsList.Add(operatorList[OperatorTypes.ageBetween]);
                        opsList.Add(operatorList[OperatorTypes.dateBetween]);
                    }
                    else
                    {
                        opsList.Add(operatorList[OperatorTypes.anyDate]);
                        opsList.Add(operatorList[OperatorTypes.dateExactMatch]);
                        opsList.Add(operatorList[OperatorTypes.dateToday]);
                        opsList.Add(operatorList[OperatorTypes.dateYesterday]);
                        opsList.Add(operatorList[OperatorTypes.dateOlderThan]);
                        opsList.Add(operatorList[OperatorTypes.dateWithinLast]);
                        opsList.Add(operatorList[OperatorTypes.dateBetween]);
                    }
                    break;

                // The Age list starts with anyAge rather than anyDate; both carry DateModes.Any.
                case MatchType.Age:
                    opsList.Add(operatorList[OperatorTypes.anyAge]);
                    opsList.Add(operatorList[OperatorTypes.ageIs]);
                    opsList.Add(operatorList[OperatorTypes.ageAtMost]);
                    opsList.Add(operatorList[OperatorTypes.ageAtLeast]);
                    opsList.Add(operatorList[OperatorTypes.ageBetween]);
                    break;

                case MatchType.StartsEnds:
                case MatchType.StartsEndsNoCase:
                    opsList.Add(operatorList[OperatorTypes.isOperator]);
                    opsList.Add(operatorList[OperatorTypes.startsWith]);
                    opsList.Add(operatorList[OperatorTypes.endsWith]);
                    break;

                case MatchType.StartsContainsEnds:
                case MatchType.StartsContainsEndsNoCase:
                    opsList.Add(operatorList[OperatorTypes.startsWith]);
                    opsList.Add(operatorList[OperatorTypes.endsWith]);
                    opsList.Add(operatorList[OperatorTypes.contains]);
                    opsList.Add(operatorList[OperatorTypes.doesNotContain]);
                    break;

                case MatchType.ExactMatchContains:
                    opsList.Add(operatorList[OperatorTypes.isOperator]);
                    opsList.Add(operatorList[OperatorTypes.isNotOperator]);
                    opsList.Add(operatorList[OperatorTypes.contains]);
                    opsList.Add(operatorList[OperatorTypes.doesNotContain]);
                    break;

                case MatchType.YesNo:
                    opsList.Add(operatorList[OperatorTypes.yes]);
                    opsList.Add(operatorList[OperatorTypes.no]);
                    break;

                case MatchType.ExactMatchContainsIsEmpty:
                    opsList.Add(operatorList[OperatorTypes.isOperator]);
                    opsList.Add(operatorList[OperatorTypes.isEmpty]);
                    opsList.Add(operatorList[OperatorTypes.contains]);
                    break;

                case MatchType.UserContextContains:
                    opsList.Add(operatorList[OperatorTypes.userContextContains]);
                    break;

                // Any MatchType not named above gets contains and doesNotContain.
                default:
                    opsList.Add(operatorList[OperatorTypes.contains]);
                    opsList.Add(operatorList[OperatorTypes.doesNotContain]);
                    break;
            }

            return opsList;
        }

        /// <summary>
        /// Picks which catalogue entry a stored constraint used. Operators are compared as exact
        /// strings, so a lower-case "like" does not match "LIKE". attrValue must be non-null in
        /// every branch that reads its Length or calls IndexOf on it.
        /// </summary>
        public static QueryOperator GetSelectedOperatorForConstraint(MatchType matchType,
                                                                     string attrOperator,
                                                                     string attrValue)
        {
            switch (matchType)
            {
                case MatchType.ExactMatch:
                case MatchType.ExactMatchNoCase:
                    // Any operator other than "<>", null included, is treated as "=".
                    if (attrOperator == "<>")
                    {
                        return operatorList[OperatorTypes.isNotOperator] as QueryOperator;
                    }
                    else
                    {
                        return operatorList[OperatorTypes.isOperator] as QueryOperator;
                    }
					
                case MatchType.ExactMatchContains:
                    // Only "NOT LIKE", "LIKE" and "<>" are recognised; any other operator selects
                    // isOperator.
                    if (attrOperator == "NOT LIKE")
                    {
                        return operatorList[OperatorTypes.doesNotContain] as QueryOperator;
                    }
                    else if (attrOperator == "LIKE")
                    {
                        return operatorList[OperatorTypes.contains] as QueryOperator;
                    }
                    else if (attrOperator == "<>")
                    {
                        return operatorList[OperatorTypes.isNotOperator] as QueryOperator;
                    }
                    else
                    {
                        return operatorList[OperatorTypes.isOperator] as QueryOperator;
                    }

                case MatchType.Contains:
                case MatchType.ContainsNoCase:
                    if (attrOperator == "NOT LIKE")
                    {
                        return operatorList[OperatorTypes.doesNotContain] as QueryOperator;
                    }
                    else
                    {
                        return operatorList[OperatorTypes.contains] as QueryOperator;
                    }

                case MatchType.Date:
                    // Only the value decides here and attrOperator is ignored. An empty value, or
                    // one with no recognised prefix, selects dateExactMatch; "LAST^7" selects
                    // dateWithinLast because the prefix sits at index 0.
                    if (attrValue.Length == 0)
                    {
                        return operatorList[OperatorTypes.dateExactMatch] as QueryOperator;
                    }
                    else if (attrValue.IndexOf("DATE^TODAY") == 0)
                    {
                        return operatorList[OperatorTypes.dateToday] as QueryOperator;
                    }
                    else if (attrValue.IndexOf("DATE^YESTERDAY") == 0)
                    {
                        return operatorList[OperatorTypes.dateYesterday] as QueryOperator;
                    }
                    else if (attrValue.IndexOf("OLDER^") == 0)
                    {
                        return operatorList[OperatorTypes.dateOlderThan] as QueryOperator;
                    }
                    else if (attrValue.IndexOf("LAST^") == 0)
                    {
                        return operatorList[OperatorTypes.dateWithinLast] as QueryOperator;
                    }
                    else if (attrValue.IndexOf("RANGE^") == 0)
                    {
                        return operatorList[OperatorTypes.dateBetween] as QueryOperator;
                    }
                    else
                    {
                        return operatorList[OperatorTypes.dateExactMatch] as QueryOperator;
                    }

                case MatchType.Age:
                    // Any operator other than "=", ">=" or "<=", null included, selects
                    // ageBetween.
                    if (attrOperator == "=")
                    {
                        return operatorList[OperatorTypes.ageIs] as QueryOperator;
                    }
                    else if (attrOperator == ">=")
                    {
                        return operatorList[OperatorTypes.ageAtLeast] as QueryOperator;
                    }
                    else if (attrOperator == "<=")
                    {
                        return operatorList[OperatorTypes.ageAtMost] as QueryOperator;
                    }
                    else
                    {
                        return operatorList[OperatorTypes.ageBetween] as QueryOperator;
                    }

                case MatchType.StartsEnds:
                case MatchType.StartsEndsNoCase:
                    // The position of the first % decides. "%abc" is endsWith, "abc%" and also
                    // "a%b" are startsWith, and "abc" with no % is isOperator.
                    if (attrValue.IndexOf("%") == 0)
                    {
                        return operatorList[OperatorTypes.endsWith] as QueryOperator;
                    }
                    else if (attrValue.IndexOf("%") > 0)
                    {
                        return operatorList[OperatorTypes.startsWith] as QueryOperator;
                    }
                    else
                    {
                        return operatorList[OperatorTypes.isOperator] as QueryOperator;
                    }

                case MatchType.StartsContainsEnds:
                case MatchType.StartsContainsEndsNoCase:
                    if (attrOperator == "NOT LIKE")
                    {
                        return operatorList[OperatorTypes.doesNotContain] as QueryOperator;
                    }
                    else if (attrValue.IndexOf("%") == 0)
                    {
                        // value starts with %
                        if (attrValue.IndexOf("%", attrValue.IndexOf("%") + 1) == (attrValue.Length - 1))
                        {
                            return operatorList[OperatorTypes.contains] as QueryOperator;
                        }
                        else
                        {
                            // value is of form %string
                            return operatorList[OperatorTypes.endsWith] as QueryOperator;
                        }
                    }
                    else
                    {
                        // value is of form string%
                        return operatorList[OperatorTypes.startsWith] as QueryOperator;
                    }

                case MatchType.YesNo:
                    // A stored "= 0" (or "=" with value 0) is no; anything else maps to yes.
                    if ((attrOperator == "= 0") || ((attrOperator == "=") && (attrValue == "0")))
                    {
                        return operatorList[OperatorTypes.no] as QueryOperator;
                    }
                    return operatorList[OperatorTypes.yes] as QueryOperator;

                case MatchType.ExactMatchContainsIsEmpty:
                    // LIKE with an empty value means isEmpty, as does "=" with an empty value. "="
                    // with "abc", and any other operator such as "<>" or "NOT LIKE", selects
                    // isOperator.
                    if (attrOperator == "LIKE")
                    {
                        if (attrValue.Length > 0)
                        {
                            return operatorList[OperatorTypes.contains] as QueryOperator;
                        }
                        else
                        {
                            return operatorList[OperatorTypes.isEmpty] as QueryOperator;
                        }
                    }
                    else if ((attrOperator == "=") && (attrValue.Length <= 0))
                    {
                        return operatorList[OperatorTypes.isEmpty] as QueryOperator;
                    }
                    else
                    {
                        return operatorList[OperatorTypes.isOperator] as QueryOperator;
                    }

                case MatchType.UserContextContains:
                    // Always returns the single userContextContains entry, whatever the operator
                    // and value.
                    return operatorList[OperatorTypes.userContextContains] as QueryOperator;

                default:
                    // Match types not named above map to isOperator.
                    return operatorList[OperatorTypes.isOperator] as QueryOperator;                    
            }
        }

        /// <summary>
        /// Passes false for mustBeConstrained and discards the out flag, returning only the query
        /// text.
        /// </summary>
        public static string BuildSQL(QueryContentData contentData)
        {
            bool constraintsMet;

            return contentData.BuildQuery(false, out constraintsMet);
        }

        /// <summary>
        /// Forwards both arguments; meetsConstraints is whatever QueryContentData.BuildQuery sets.
        /// </summary>
        public static string BuildSQL(QueryContentData contentData, bool mustBeConstrained, out bool meetsConstraints)
        {
            return contentData.BuildQuery(mustBeConstrained, out meetsConstraints);
        }
    }

    /// <summary>
    /// The implicit values run from Any = 0 to AgeAtMost = 10, so the explicit 11 to 15 continue
    /// the sequence. Inserting a member before AgeAtMost would shift it to 11, where it would
    /// silently share a value with AgeIsNot, since C# allows duplicate enum values.
    /// </summary>
    public enum DateModes
    {
        Any,
        DateIs,
        Today,
        Yesterday,
        WithinTheLast,
        OlderThan,
        DateRange,
        AgeIs,
        AgeRange,
        AgeAtLeast,
        AgeAtMost,

        // Modes no member above means
        AgeIsNot = 11,
        AgeIsGreaterThan = 12,
        AgeIsBefore = 13,
        AgeIsAfter = 14,
        Last = 15
    }
}
