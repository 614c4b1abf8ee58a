using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

using ZenlaDex.WorkListConstraints;

using log4net;

namespace ZenlaDex.WorkListConstraints
{
    /// <summary>
    /// Returns true if the given inputType is a FinderFavourite of any sort.
    /// </summary>
    public static class InputTypeExtensions
    {
        public static bool IsFinderFavourite(this InputType inputType)
        {
            return (inputType == InputType.FinderFavourite) ||
                (inputType == InputType.FinderFavouriteEditable) ||
                (inputType == InputType.FinderFavouriteEditableNoNewValues) ||
                (inputType == InputType.FinderFavouriteEditableWithCurrentUser);
        }

        public static bool IsEnumeratedValueComboBox(this InputType inputType)
        {
            switch (inputType)
            {
                case InputType.ComboBox:
                case InputType.TypeableComboBox:
                case InputType.ComboBoxMasterListEditable:
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// UI tokens that expand to values at constraint-build-time (when we output the constraint data,
    /// and thus mean that the constraint cannot be static, but is generated dynamically).
    /// </summary>
    public class ConstraintTokens
    {
        /// <summary>
        /// This is a magic string token that expands (at constraint-build-time) to the current (logged in) users name.
        /// </summary>
        public static readonly string CurrentUserToken = "${DFN-B75E36AA-D496-4680-B741-85D769EF1C7D}";
    }

    /// <summary>
    /// An EVQL expression composed of comparisions and literals
    /// </summary>
    [XmlInclude(typeof(Identifier))]
    [XmlInclude(typeof(Selection))]
    [XmlInclude(typeof(Comparison))]
    [XmlInclude(typeof(Literal))]
    public abstract class Expression
    {
        /// <summary>
        /// Appends the expression, in EVQL format, to the given StringBuilder.
        /// Since this overrides a protected function, we mark it as a protected function, but since
        /// we may elect to use a different constraint language in the future, well keep the internal 
        /// marker to discourage its use by 3rd-party components.
        /// </summary>
        /// <param name="sb"></param>
        protected internal abstract void AppendTo(StringBuilder sb);

        /// <summary>
        /// Returns a new <c>Literal</c> containing the specified value.
        /// </summary>
        /// <param name="number">The scalar value of the literal.</param>
        /// <returns>A literal constraint value that represents the specified number.</returns>
        public static implicit operator Expression(double number)
        {
            return new Literal(number);
        }

        /// <summary>
        /// Returns a new <c>Identifier</c> containing the specified value.
        /// </summary>
        /// <param name="name">The name of the identifier.</param>
        /// <returns>A new independant-variable constraint value that represents the specified name.</returns>
        public static implicit operator Expression(string name)
        {
            return new Identifier(name);
        }

        /// <summary>
        /// Converts this <c>Expression</c> into its EVQL format.
        /// </summary>
        /// <returns>A <c>String</c> containing the EVQL representation of this expression.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            this.AppendTo(sb);
            return sb.ToString();
        }
    }

    /// <summary>
    /// A binary comparison
    /// </summary>
    public class Comparison : Expression
    {
        public Comparison() {}
        public Comparison(Expression lhs, Expression rhs, BinaryOperator op)
            : base()
        {
            this.Lhs = lhs;
            this.Rhs = rhs;
            this.Operator = op;
        }

        [XmlAttribute]
        public BinaryOperator Operator { get; set; }

        public Expression Rhs { get; set; }
        public Expression Lhs { get; set; }

        protected internal override void AppendTo(StringBuilder sb)
        {
            sb.Append('('); //Parenthesize to avoid ambiguities
            {
                if (this.Lhs == null)
                    sb.Append("<null>");
                else
                    this.Lhs.AppendTo(sb);

                sb.Append(' ');
                sb.Append(this.Operator);
                sb.Append(' ');

                if (this.Rhs == null)
                    sb.Append("<null>");
                else
                    this.Rhs.AppendTo(sb);
            }
            sb.Append(')');
        }
    }

    /// <summary>
    /// A set inclusion comparison
    /// </summary>
    public class Selection : Expression
    {
        public Selection() {}
        public Selection(Identifier lhs, ArrayList rhs)
            : base()
        {
            this.Lhs = lhs;
            this.Rhs = rhs;
        }

        public ArrayList Rhs { get; set; }
        public Identifier Lhs { get; set; }

        protected internal override void AppendTo(StringBuilder sb)
        {
            sb.Append('('); //Parenthesize to avoid ambiguities
            {
                if (this.Lhs == null)
                    sb.Append("<null>");
                else
                    this.Lhs.AppendTo(sb);

                sb.Append(' ');
                sb.Append(BinaryOperator.IN);
                sb.Append(' ');

                if (this.Rhs == null || this.Rhs.Count == 0)
                {
                    sb.Append("<null>");
                }
                else
                {
                    sb.Append('(');
                    foreach (var val in this.Rhs)
                    {
                        if (val is string)
                            sb.AppendFormat("'{0}',", ((string)val).Replace("'", "''"));
                        else
                            sb.AppendFormat("{0},", val);
                    }
                    sb.Remove(sb.Length - 1, 1);
                    sb.Append(')');
                }
            }
            sb.Append(')');
        }
    }

    /// <summary>
    /// This is the object that de-serializes into the query_content value
    /// </summary>
    public class QueryContentData
    {
        [XmlElement("QueryData")]
        public QueryData[] queryData;

        public bool ContainsExpandableMacros()
        {
            if (ReferenceEquals(this.queryData, null))
            {
                return false;
            }

            foreach (var qd in this.queryData)
            {
                if (qd.ContainsExpandableMacros())
                {
                    return true;
                }
            }

            return false;
        }

        private bool CheckForConstraints(QueryItemData[] queryItemData)
        {
            if (ReferenceEquals(queryItemData, null))
            {
                return false;
            }

            var foundConstraint = false;
            foreach (var qid in queryItemData)
            {
                string text;
                switch (qid.attributeName)
                {
                    case ("accession_number"):
                    case ("patient_id"):
                    case ("global_patient_id"):
                        text = qid.valueText.Trim();
                        if ((qid.operatorType == OperatorTypes.isOperator) && (text.Length > 0) &&
                            (text.IndexOf('%') == -1) && (text.IndexOf('?') == -1) && (text.IndexOf('*') == -1))
                        {
                            foundConstraint = true;
                        }
                        else
                        {
                            return false;
                        }

                        break;
                    case ("patient_name"):
                        text = qid.valueText.Trim(new char[] { '*', '%', '?' });
                        if (text.Length > 2)
                        {
                            foundConstraint = true;
                        }
                        else
                        {
                            return false;
                        }

                        break;
                }
            }

            return foundConstraint;
        }

        public string BuildQuery()
        {
            var meetsConstraints = false;
            return this.BuildQuery(false, out meetsConstraints);
        }

        /// <summary>
        /// Converts this query data container into a set of JPQL constraints.
        /// </summary>
        /// <param name="mustBeConstrained">Indicates whether or not this search must specify constraints.</param>
        /// <param name="meetsConstraints">The output that indicates whether or not the query contains constraints.</param>
        /// <returns>A JPQL representation of this query data, and indication of whether the query
        /// conforms to minimum constraint requirements.</returns>
        public string BuildQuery(bool mustBeConstrained, out bool meetsConstraints)
        {
            meetsConstraints = false;
            if (ReferenceEquals(this.queryData, null))
            {
                return string.Empty;
            }

            var sb = new StringBuilder("(");
            var countValidCriteria = 0;
            string queryItem;

            foreach (var queryData in this.queryData)
            {
                queryItem = queryData.BuildQueryConstraint();
                if (mustBeConstrained)
                {
                    meetsConstraints = meetsConstraints || this.CheckForConstraints(queryData.queryItemData);
                }
                else
                {
                    meetsConstraints = true;
                }

                if (queryItem.Length > 0)
                {
                    if (countValidCriteria > 0)
                    {
                        if (queryData.OrSplit)
                        {
                            sb.Append(") OR (");
                        }
                        else
                        {
                            sb.Append(" AND ");
                        }
                    }

                    sb.Append("(");
                    sb.Append(queryItem);
                    sb.Append(")");
                    ++countValidCriteria;
                }
            }

            sb.Append(")");

            if (sb.ToString() == "()")
            {
                return string.Empty;
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// This is an object that holds an individual query item data object.
    /// </summary>
    public class QueryItemData
    {
        public string attributeClass;
        public string attributeName;
        public MatchType matchType;
        public OperatorTypes operatorType;
        public string valueText;
        public DateData dateControlData;
        public InputType attributeInputType;
        public string attributeDataType;
        public string attributeDataFormat;
        public string comboText;
        public GroupedFavouriteItemValue groupedFavoriteItem;
        public FavouriteItemValue favoriteItem;
        public bool caseSensitive;
        public bool IsNegativeSearch;
        private string[] multiValues;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryItemData"/> class.
        /// </summary>
        public QueryItemData()
        {
            this.attributeClass = "";
            this.attributeName = "";
            this.matchType = MatchType.None;
            this.operatorType = OperatorTypes.isOperator;
            this.valueText = "";
            this.attributeInputType = InputType.TextBox;
            this.attributeDataType = "";
            this.attributeDataFormat = "";
            this.comboText = "";
            this.groupedFavoriteItem = null;
            this.favoriteItem = null;
            this.caseSensitive = false;
            this.IsNegativeSearch = false;
        }

        /// <summary>
        /// Formats the string with quotes if the criteria value is a text string.
        /// </summary>
        /// <param name="thisConstraint">Constraint value that may or may not be a text string.</param>
        /// <returns>If the constraint is a string, returns the same string with quotes.</returns>
        private string FormatConstraint(string thisConstraint)
        {
            var newConstraint = thisConstraint;
            if (string.Compare(this.attributeDataType, "STRING", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                newConstraint = "\"" + thisConstraint + "\"";
            }

            return newConstraint;
        }

        /// <summary>
        /// Builds the query constraint.
        /// </summary>
        /// <returns>Constraint that the query backend can execute.</returns>
        public string BuildQueryConstraint()
        {
            var qo = QueryOperator.OperatorList[this.operatorType] as QueryOperator;
            if (ReferenceEquals(qo, null))
            {
                return "";
            }

            string constraint;
            var column = this.attributeClass + "." + this.attributeName;
            if (qo.OperatorType == OperatorTypes.doesNotExist)
            {
                return column + " " + qo.SqlOperator;
            }

            if (qo.OperatorType == OperatorTypes.isEmpty)
            {
                return qo.SqlOperator.Replace("<0>", column);
            }

            if (qo.OperatorType == OperatorTypes.userContextContains)
            {
                return "";
            }

            if (qo.OperatorType == OperatorTypes.yes)
            {
                return column + " > 0";
            }

            if (qo.OperatorType == OperatorTypes.no)
            {
                return column + " is null or " + column + " = 0";
            }

            constraint = "";
            if (this.IsTextBox() || this.attributeInputType.IsEnumeratedValueComboBox() || this.IsFinderFavouriteFreeForm() || this.IsDocumentTitleComboBox() || this.IsKeywordsComboBox())
            {
                string cVal = this.IsTextBox() ? this.valueText : this.comboText;
                string val = cVal.Trim(new char[] { '*', '%', '?' });
                if (val.Length == 0)
                {
                    return "";
                }

                if (this.ConstraintTokenFound())
                {
                    var newConstraint = this.FinalizeConstraint(column, "VALUE", qo);
                    constraint = this.FormatConstraintTokenMacro(newConstraint);
                }
                else if ((string.Compare(column, "study.name_of_physicians_reading_study", false) == 0) && (string.Compare(cVal, "[UNCLAIMED]", false) == 0))
                {
                    constraint = column + " is null or " + column + " = \"\"";
                }
                else
                {
                    if (this.IsNameField(column))
                    {
                        cVal = this.FormatDicomNameForQuery(cVal, qo.OperatorType != OperatorTypes.endsWith);
                    }

                    if (!this.caseSensitive)
                    {
                        cVal = cVal.ToUpper();
                    }

                    constraint = this.FinalizeConstraint(column, cVal, qo);
                }
            }
            else if (this.attributeInputType.IsFinderFavourite() && !this.IsFinderFavouriteFreeForm())
            {
                IFavouriteItemValue cVal = this.groupedFavoriteItem;
                if (ReferenceEquals(cVal, null))
                {
                    cVal = this.favoriteItem;
                }

                if ((string.Compare(column, "study.name_of_physicians_reading_study", false) == 0) && (string.Compare(cVal.Value, "[UNCLAIMED]", false) == 0))
                {
                    constraint = column + " is null or " + column + " = \"\"";
                }
                else
                {
                    var newConstraint = this.FinalizeConstraint(column, cVal.Value, qo);
                    constraint = cVal.GetModifiedSqlConstraintString(newConstraint);
                }
            }
            else if (this.IsDate())
            {
                if (column == "study_location_view.age_at_study")
                {
                    var days = ConstraintUtilities.GetDateValueInDays(this.dateControlData);
                    if (days.Length > 0)
                    {
                        var range = days.Split(new char[] { '-' });
                        if ((this.dateControlData.DateMode == DateModes.AgeIs) || (this.dateControlData.DateMode == DateModes.AgeRange))
                        {
                            constraint = column + " >= " + range[0] + " AND " + column + " <= " + range[1];
                        }
                        else if (this.dateControlData.DateMode == DateModes.AgeAtLeast)
                        {
                            constraint = column + " >= " + range[0];
                        }
                        else if (this.dateControlData.DateMode == DateModes.AgeAtMost)
                        {
                            constraint = column + " <= " + range[0];
                        }
                    }
                }
                else
                {
                    var dicomDate = ConstraintUtilities.GetDicomDate(this.dateControlData);
                    if (dicomDate.Length > 0)
                    {
                        constraint = column + ' ' + qo.SqlOperator + " \"" + dicomDate + '"';
                    }
                }
            }

            return constraint;
        }

        private bool IsKeywordsComboBox()
        {
            return this.attributeInputType == InputType.KeywordsComboBox;
        }

        /// <summary>
        /// Takes the column, criteria value and operator and constructs SQL.
        /// </summary>
        /// <param name="column">Column from the database.</param>
        /// <param name="criteriaValue">Corresponding value the user entered.</param>
        /// <param name="qo">QueryOperator object representing the operator chosen to build the query.</param>
        /// <returns>Constraint SQL for the query backend to execute.</returns>
        private string FinalizeConstraint(string column, string criteriaValue, QueryOperator qo)
        {
            var constraint = "";
            if (criteriaValue.Length > 0)
            {
                if (criteriaValue.IndexOf("\"") != -1)
                {
                    criteriaValue = criteriaValue.Replace("\"", "&#34;");
                }

                if (criteriaValue.IndexOf("*") != -1)
                {
                    criteriaValue = criteriaValue.Replace("*", "%");
                }

                if (qo.ValueInserted)
                {
                    constraint = column + ' ' + qo.SqlOperator.Replace("<0>", criteriaValue);
                }
                else
                {
                    constraint = column + ' ' + qo.SqlOperator + ' ' + this.FormatConstraint(criteriaValue);
                }
            }

            return constraint;
        }

        /// <summary>
        /// This function takes the name in LastName, FirstName, MiddleName MiddleName2 and creates a dicom name of LastName^FirstName^MiddleName^MiddleName2 etc
        /// </summary>
        /// <param name="name">User inputted name of form LastName^FirstName^MiddleName</param>
        /// <param name="appendWildcard">Parameter whether to append wildcard to search criteria.</param>
        /// <returns>Name for an SQL Constraint.</returns>
        /// <example>Last, First Middle becomes Last^First Middle</example>
        private string FormatDicomNameForQuery(string name, bool appendWildcard)
        {
            var sb = new StringBuilder(name.Trim());
            if (name.EndsWith(" "))
            {
                sb.Append("^");
            }

            sb.Replace(", ", "^").Replace(",", "^");
            if (appendWildcard)
            {
                sb.Append("*");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts an SQL constraint to a macro acceptable by the query backend for it to form a name during parsing.
        /// </summary>
        /// <param name="constraint">Constraint of the form "class.attribute operator value".</param>
        /// <returns>If constraint is parsed correctly, constraint in the form "names("class", "attribute", "operator value"). Else an ArgumentException is thrown.</returns>
        private string FormatConstraintTokenMacro(string constraint)
        {
            var sbD = new StringBuilder();
            var regexPattern = new Regex("(?<attribute_class>[^\" ]*)\\.(?<attribute_name>[^\" ]*) (?<op_and_val>.*)");

            var match = regexPattern.Match(constraint);

            if (match.Success)
            {
                var attribute_class = match.Groups["attribute_class"].Value;
                var attribute_name = match.Groups["attribute_name"].Value;
                var op_and_val = match.Groups["op_and_val"].Value;
                op_and_val = op_and_val.Replace("\"", "&#34;");

                sbD.Append("names(\"");
                sbD.Append(attribute_class);
                sbD.Append("\",\"");
                sbD.Append(attribute_name);
                sbD.Append("\",\"");
                sbD.Append(op_and_val);
                sbD.Append("\")");
            }
            else
            {
                throw new System.ArgumentException("The constraint string is not in the correct format.", "constraint");
            }

            return sbD.ToString();
        }

        private bool IsTextBox()
        {
            return (this.attributeInputType == InputType.TextBox);
        }

        private bool IsDocumentTitleComboBox()
        {
            return this.attributeInputType == InputType.DocumentTitleComboBox;
        }

        private bool IsDate()
        {
            return this.attributeInputType == InputType.DateAge;
        }

        private bool IsFinderFavouriteFreeForm()
        {
            return this.attributeInputType.IsFinderFavourite() && ReferenceEquals(this.groupedFavoriteItem, null) && ReferenceEquals(this.favoriteItem, null);
        }

        private bool IsNameField(string column)
        {
            return (this.attributeDataFormat == "dicom_name") ||
                (column == "study.operator_name") ||
                (column == "study.name_of_physicians_reading_study") ||
                (column.StartsWith("patient.patient_name")) ||
                (column.StartsWith("study.performing_physician_name")) ||
                (column.StartsWith("study.requesting_physician")) ||
                (column.StartsWith("study.referring_physician_name"));
        }

        private bool ConstraintTokenFound()
        {
            return this.comboText == ConstraintTokens.CurrentUserToken;
        }

        /// <summary>
        /// Returns true if this Query Item Data container has replace-able macros that may need to be expanded at constraint build-time.
        /// </summary>
        public bool ContainsExpandableMacros()
        {
            return this.ConstraintTokenFound() ||
                (this.attributeInputType.IsFinderFavourite() && !this.IsFinderFavouriteFreeForm() && !ReferenceEquals(this.groupedFavoriteItem, null));
        }

        public void SetMultiValues(string[] newMultiValues)
        {
            var forceNoSuffixMatching = this.IsNameField(this.attributeClass + "." + this.attributeName);
            if (!ReferenceEquals(newMultiValues, null))
            {
                for (var i = 0; i < newMultiValues.Length; ++i)
                {
                    if (forceNoSuffixMatching)
                    {
                        newMultiValues[i] = this.FormatDicomNameForQuery(newMultiValues[i], false);
                    }

                    if (!this.caseSensitive)
                    {
                        newMultiValues[i] = newMultiValues[i].ToUpper();
                    }

                    // DB query will treat % as match all,  * as match single
                    // '*' inputs is intended as a prefix rather than a match as '%'
                    // so undo internal '* to % change
                    newMultiValues[i] = newMultiValues[i].Replace('%', '*');
                }
            }

            this.multiValues = newMultiValues;
        }

        public string[] GetMultiValues()
        {
            return this.multiValues;
        }

        public string GetValue()
        {
            var val = "";
            var column = this.attributeClass + "." + this.attributeName;
            var qo = QueryOperator.OperatorList[this.operatorType] as QueryOperator;
            if (this.IsTextBox() || this.attributeInputType.IsEnumeratedValueComboBox() || this.IsFinderFavouriteFreeForm())
            {
                val = this.IsTextBox() ? this.valueText : this.comboText;
                if (this.IsNameField(column))
                {
                    if (this.ConstraintTokenFound())
                    {
                        var newConstraint = this.FinalizeConstraint(column, "VALUE", qo);
                        val = this.FormatConstraintTokenMacro(newConstraint);
                    }
                    else
                    {
                        val = this.FormatDicomNameForQuery(val, false);
                        if (!this.caseSensitive)
                        {
                            val = val.ToUpper();
                        }
                    }
                }
                else if (!this.caseSensitive)
                {
                    val = val.ToUpper();
                }
            }
            else if (this.attributeInputType.IsFinderFavourite() && !this.IsFinderFavouriteFreeForm())
            {
                if (!ReferenceEquals(this.groupedFavoriteItem, null))
                {
                    var newConstraint = this.FinalizeConstraint(column, this.groupedFavoriteItem.Value, qo);
                    val = this.groupedFavoriteItem.GetModifiedSqlConstraintString(newConstraint);
                }
                else if (!ReferenceEquals(this.favoriteItem, null))
                {
                    val = this.favoriteItem.Value;
                }
            }
            else if (this.IsDate())
            {
                val = column == "study_location_view.age_at_study" ? ConstraintUtilities.GetDateValueInDays(this.dateControlData) : ConstraintUtilities.GetDicomDate(this.dateControlData);
            }

            // DB query will treat % as match all,  * as match single
            // '*' inputs is intended as a prefix rather than a match as '%'
            // so undo internal '* to % change
            return val.Replace('%', '*');
        }
    }

    /// <summary>
    /// This is an object that holds the raw data that makes up one part of a query.  Each QueryGroup can hold multiple QueryData objects.
    /// </summary>
    public class QueryData
    {
        [XmlElement("AttributeMessageIdentifier")]
        public string attributeMessageIdentifier;

        [XmlElement("QueryItem")]
        public QueryItemData[] queryItemData;

        public bool OrSplit;

        public bool ContainsExpandableMacros()
        {
            foreach (var qid in this.queryItemData)
            {
                if (qid.ContainsExpandableMacros())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts the Query Item into JPQL Constraints.
        /// </summary>
        /// <returns>JPQL constraints based on this Query Item.</returns>
        public string BuildQueryConstraint()
        {
            if (ReferenceEquals(this.queryItemData, null))
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            var countValidCriteria = 0;
            string queryItem;
            foreach (var queryData in this.queryItemData)
            {
                queryItem = queryData.BuildQueryConstraint();
                if (queryItem.Length > 0)
                {
                    if (countValidCriteria > 0)
                    {
                        sb.Append(" OR ");
                    }

                    sb.Append("(");
                    sb.Append(queryItem);
                    sb.Append(")");
                    ++countValidCriteria;
                }
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// This is an object encapsulating the values that are in Date controls.
    /// </summary>
    public class DateData
    {
        private DateModes dateMode;
        private DateTime staticDate;
        private DateTime fromDate;
        private DateTime toDate;
        private DateUnit dateUnit;
        private DateUnit fromAgeUnit;
        private DateUnit ageIsUnit;
        private int ageIs;
        private int fromAge;
        private DateUnit toAgeUnit;
        private int toAge;

        /// <summary>
        /// Gets or sets the type of date control (excact date, date range, age is).
        /// </summary>
        /// <value>Enum of DateModes</value>
        public DateModes DateMode
        {
            get
            {
                return this.dateMode;
            }

            set
            {
                this.dateMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the static date.
        /// </summary>
        /// <value>The static date.</value>
        public DateTime StaticDate
        {
            get
            {
                return this.staticDate;
            }

            set
            {
                this.staticDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the static date as a textbox (in case the user inputted a value that could not be parsed).
        /// </summary>
        /// <value>The static date text box value.</value>
        public string StaticDateTextBoxValue { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public DateTime FromDate
        {
            get
            {
                return this.fromDate;
            }

            set
            {
                this.fromDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the fromDateTextBox value.
        /// </summary>
        public string FromDateTextBoxValue { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        public DateTime ToDate
        {
            get
            {
                return this.toDate;
            }

            set
            {
                this.toDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the toDateTextBox value.
        /// </summary>
        public string ToDateTextBoxValue { get; set; }

        /// <summary>
        /// Gets or sets the date unit (Years, Months, Weeks, Days).
        /// </summary>
        /// <value>The enumeration types of the date unit..</value>
        public DateUnit DateUnit
        {
            get
            {
                return this.dateUnit;
            }

            set
            {
                this.dateUnit = value;
            }
        }

        /// <summary>
        /// Gets or sets the from age AGE FROM AGE TO AGE unit.
        /// </summary>
        /// <value>The unit of the age</value>
        public DateUnit FromAgeUnit
        {
            get
            {
                return this.fromAgeUnit;
            }

            set
            {
                this.fromAgeUnit = value;
            }
        }

        /// <summary>
        /// Gets or sets the age is AGE I S age unit.
        /// </summary>
        /// <value>The age unit of the age_is</value>
        public DateUnit AgeIsUnit
        {
            get
            {
                return this.ageIsUnit;
            }

            set
            {
                this.ageIsUnit = value;
            }
        }

        /// <summary>
        /// Gets or sets the age is value.
        /// </summary>
        /// <value>The age is value</value>
        public int AgeIs
        {
            get
            {
                return this.ageIs;
            }

            set
            {
                this.ageIs = value;
            }
        }

        /// <summary>
        /// Gets or sets the age at the start of an age range (AGE FROM _ AGE TO Age).
        /// </summary>
        /// <value>The age of the form in AGE FROM AGE TO AGE</value>
        public int FromAge
        {
            get
            {
                return this.fromAge;
            }

            set
            {
                this.fromAge = value;
            }
        }

        /// <summary>
        /// Gets or sets the age unit of the second box (AGE FROM AGE TO Age_Unit).
        /// </summary>
        /// <value>The age unit.</value>
        public DateUnit ToAgeUnit
        {
            get
            {
                return this.toAgeUnit;
            }

            set
            {
                this.toAgeUnit = value;
            }
        }

        /// <summary>
        /// Gets or sets the age at the end of the  age range (AGE FROM Age TO AGE.
        /// </summary>
        /// <value>The age in AGE FROM Age TO Age</value>
        public int ToAge
        {
            get
            {
                return this.toAge;
            }

            set
            {
                this.toAge = value;
            }
        }

        /// <summary>
        /// Serializes this DateData into an xml string.
        /// </summary>
        /// <returns>An xml string.</returns>
        public string Serialize()
        {
            System.IO.StringWriter stringWriter = null;
            XmlTextWriter xmlTextWriter = null;
            var xml = "";

            try
            {
                stringWriter = new System.IO.StringWriter();
                xmlTextWriter = new XmlTextWriter(stringWriter);
                xmlTextWriter.WriteRaw(InputQualifier.XmlVersion);
                serializer.Serialize(xmlTextWriter, this);
                xml = stringWriter.ToString();
            }
            catch (Exception ex)
            {
                log.Error("Serialize(): Could not serialize DateData " + ex.Message + System.Environment.NewLine + ex.StackTrace);
            }
            finally
            {
                if (stringWriter != null)
                {
                    stringWriter.Close();
                }

                if (xmlTextWriter != null)
                {
                    xmlTextWriter.Close();
                }
            }

            return xml;
        }

        /// <summary>
        /// Converts an xml string back into a DateData object.
        /// </summary>
        /// <param name="date">A xml representation of a DateData object.</param>
        /// <returns>If parse was successful, returns DateData.  Otherwise returns an empty DateData.</returns>
        public static DateData Deserialize(string date)
        {
            System.IO.StringReader stringReader = null;
            if (!string.IsNullOrEmpty(date))
            {
                try
                {
                    stringReader = new System.IO.StringReader(date);
                    return (DateData)serializer.Deserialize(stringReader);
                }
                catch (Exception ex)
                {
                    log.Error("Deserialize(): Could not deserialize DateData " + ex.Message + System.Environment.NewLine + ex.StackTrace);
                }
                finally
                {
                    stringReader.Close();
                }
            }

            return new DateData();
        }

        public override bool Equals(object obj)
        {
            var dateData = obj as DateData;
            if (dateData == null)
            {
                return false;
            }

            return
                dateData.AgeIs == this.AgeIs && dateData.AgeIsUnit == this.AgeIsUnit && dateData.DateMode == this.DateMode &&
                dateData.DateUnit == this.DateUnit && dateData.FromAge == this.FromAge && dateData.FromAgeUnit == this.FromAgeUnit &&
                dateData.FromDate == this.FromDate && dateData.StaticDate == this.StaticDate && dateData.ToAge == this.ToAge &&
                dateData.ToAgeUnit == this.ToAgeUnit && dateData.ToDate == this.ToDate;
        }

        public override int GetHashCode()
        {
            return IdentityUtilities.CombineHashCodes(this.AgeIs, this.AgeIsUnit, this.DateMode, this.DateUnit, this.FromAge, this.FromAgeUnit, this.FromDate, this.StaticDate, this.ToAge, this.ToAgeUnit, this.ToDate);
        }

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(DateData));
        private static readonly ILog log = LogManager.GetLogger(typeof(DateData));
    }
}
