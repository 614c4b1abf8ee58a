/*
 * Rewrites symbolic date constraints in query criteria text into concrete date ranges, and
 * sometimes time ranges. ProcessDateConstraints finds each column-equals-quoted-constraint with a
 * regular expression. It hands every match to the subclass's ConvertDateConstraints, and the
 * returned text replaces that match. Subclasses turn the constraint part into a DateRange through
 * the shared BuildDateRange, which resolves relative keywords against the comparison date passed
 * in by the caller. The DICOM subclass writes that range as date/time range strings for the study
 * date and patient birth date columns.
 */
using System;
using System.Reflection;
using log4net;
using System.Text.RegularExpressions;
using ZenlaDex.Data;


namespace ZenlaDex.Pacs.Data
{
    public abstract class DateConstraintParserAbstract
    {
        /// <summary>
        /// The logger is named after DateConstraintParserAbstract, and because it is static and
        /// protected the subclass logs under that same name.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// When true, every double quote in the whole rewritten text becomes a single quote,
        /// including quotes in unrelated criteria and those the DICOM subclass writes around its
        /// ranges.
        /// </summary>
        public bool SwapDoubleForSingleQuotes;

        public string ProcessDateConstraints(string criteriaText, DateTime dateToCompare)
        {
            log.DebugFormat("{1}: Parsing the criteria '{0}'.", criteriaText, "ProcessDateConstraints");
            // Matches text such as study.study_date = "LAST^3^DAYS": a table.column name ending in
            // _date or _date_time, an equals sign with optional single spaces, and a constraint
            // wrapped in a matching pair of quotes through the quote backreference. The constraint
            // group holds LAST^3^DAYS without the quotes.
            const string constraintPattern = "(?<colname>([0-9a-z_]+\\.[0-9a-z_]*_date(_time)?))"
                                             + "(?<operator> ?= ?)"
                                             + "(?<quote>['\"])"
                                             + "(?<constraint>(DATE\\^(TODAY|YESTERDAY|TOMORROW|[0-9]{8})"
                                             + @"|RANGE\^[0-9]{8}\^[0-9]{8}"
                                             + @"|(OLDER|LAST|WITHIN)\^[0-9]+\^(HOURS|DAYS|WEEKS|MONTHS|YEARS)))\k<quote>";
            // IgnoreCase also lets lowercase keywords such as "date^today" match, so
            // BuildDateRange upper-cases the keyword, unit and DATE value pieces before comparing
            // them.
            Regex constraintParser = new Regex(constraintPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Replace calls the delegate once per non-overlapping match, left to right, and keeps
            // unmatched text as it is. Every constraint in one call is resolved against the same
            // dateToCompare.
            criteriaText = constraintParser.Replace(
                criteriaText,
                delegate(Match match) { return ConvertDateConstraints(match, dateToCompare); });

            // The swap runs after replacement, so quotes produced by ConvertDateConstraints are
            // swapped as well.
            if (SwapDoubleForSingleQuotes)
            {
                criteriaText = criteriaText.Replace("\"", "'");
            }
            return criteriaText;
        }

        /// <summary>
        /// Receives the whole match, with its colname and constraint groups. Returns the text that
        /// replaces the entire match, column name and quotes included.
        /// </summary>
        protected abstract string ConvertDateConstraints(Match thisConstraint, DateTime dateToCompare);

        /// <summary>
        /// Splits the constraint on '^' and sets whichever bounds the keyword defines. Bounds left
        /// at DateTime.MinValue or MaxValue mean that side is open. Granularity stays DAY unless
        /// the unit is HOURS.
        /// </summary>
        protected DateRange BuildDateRange(string thisConstraint, DateTime dateToCompare)
        {
            DateTime rangeStart = DateTime.MinValue;
            DateTime rangeEnd = DateTime.MaxValue;
            DateRangeGranularity granularity = DateRangeGranularity.DAY;

            // For example, "LAST^3^DAYS" gives ["LAST", "3", "DAYS"]. The index accesses below
            // rely on the piece counts the regex guarantees for each keyword.
            string[] constraintPieces = thisConstraint.Split(new[] {'^'});
            switch (constraintPieces[0].ToUpper())
            {
                case "DATE":
                    switch (constraintPieces[1].ToUpper())
                    {
                        case "TODAY":
                            // TODAY, YESTERDAY and TOMORROW give a one-day range whose start and
                            // end are the same midnight.
                            rangeStart = dateToCompare.Date;
                            rangeEnd = rangeStart;
                            break;
                        case "YESTERDAY":
                            rangeStart = dateToCompare.Date.AddDays(-1);
                            rangeEnd = dateToCompare.Date.AddDays(-1);
                            break;
                        case "TOMORROW":
                            rangeStart = dateToCompare.Date.AddDays(1);
                            rangeEnd = dateToCompare.Date.AddDays(1);
                            break;
                        default:
                            // An explicit eight-digit value is parsed once for each bound, which
                            // gives a single-day range.
                            rangeStart = DateTimeConverter.ParseDicomDate(constraintPieces[1]);
                            rangeEnd = DateTimeConverter.ParseDicomDate(constraintPieces[1]);
                            break;
                    }
                    break;
                case "RANGE":
                    // Swaps the two values if needed so that start is never after end. For
                    // eight-digit dates of equal length, string order matches date order.
                    // RANGE^20200105^20200101 yields start 20200101 and end 20200105, and equal
                    // values take the else branch with the same result.
                    if (String.Compare(constraintPieces[1], constraintPieces[2]) < 0)
                    {
                        rangeStart = DateTimeConverter.ParseDicomDate(constraintPieces[1]);
                        rangeEnd = DateTimeConverter.ParseDicomDate(constraintPieces[2]);
                    }
                    else
                    {
                        rangeStart = DateTimeConverter.ParseDicomDate(constraintPieces[2]);
                        rangeEnd = DateTimeConverter.ParseDicomDate(constraintPieces[1]);
                    }
                    break;
                // OLDER sets only the end bound, and start stays MinValue. With comparison time
                // 15:30 on day D, OLDER^2^DAYS ends at midnight of D-2.
                case "OLDER":
                    switch (constraintPieces[2].ToUpper())
                    {
                        case "HOURS":
                            // HOURS keeps the time of day instead of truncating with .Date, so
                            // granularity becomes SECOND to tell the subclass to write times as
                            // well.
                            rangeEnd = dateToCompare.AddHours(-Convert.ToInt32(constraintPieces[1]));
                            granularity = DateRangeGranularity.SECOND;
                            break;
                        case "DAYS":
                            rangeEnd = dateToCompare.Date.AddDays(-Convert.ToInt32(constraintPieces[1]));
                            break;
                        case "WEEKS":
                            // Weeks are converted to days, so 3 WEEKS steps back 21 days.
                            rangeEnd = dateToCompare.Date.AddDays(-Convert.ToInt32(constraintPieces[1]) * 7);
                            break;
                        case "MONTHS":
                            rangeEnd = dateToCompare.Date.AddMonths(-Convert.ToInt32(constraintPieces[1]));
                            break;
                        case "YEARS":
                            rangeEnd = dateToCompare.Date.AddYears(-Convert.ToInt32(constraintPieces[1]));
                            break;
                    }
                    break;
                // LAST sets only the start bound, and end stays MaxValue. LAST^3^DAYS at 15:30 on
                // day D starts at midnight of D-3.
                case "LAST":
                    switch (constraintPieces[2].ToUpper())
                    {
                        case "HOURS":
                            rangeStart = dateToCompare.AddHours(-Convert.ToInt32(constraintPieces[1]));
                            granularity = DateRangeGranularity.SECOND;
                            break;
                        case "DAYS":
                            rangeStart = dateToCompare.Date.AddDays(-Convert.ToInt32(constraintPieces[1]));
                            break;
                        case "WEEKS":
                            rangeStart = dateToCompare.Date.AddDays(-Convert.ToInt32(constraintPieces[1]) * 7);
                            break;
                        case "MONTHS":
                            rangeStart = dateToCompare.Date.AddMonths(-Convert.ToInt32(constraintPieces[1]));
                            break;
                        case "YEARS":
                            rangeStart = dateToCompare.Date.AddYears(-Convert.ToInt32(constraintPieces[1]));
                            break;
                    }
                    break;
                case "WITHIN":
                    // Convert.ToInt32 throws OverflowException for a digit run too large for
                    // Int32.
                    int offset = Convert.ToInt32(constraintPieces[1]);
                    switch (constraintPieces[2].ToUpper())
                    {
                        case "HOURS":
                            // The range is symmetric around the comparison time: WITHIN^2^HOURS at
                            // 15:30 gives 13:30 to 17:30.
                            rangeStart = dateToCompare.AddHours(-offset);
                            rangeEnd = dateToCompare.AddHours(offset);
                            granularity = DateRangeGranularity.SECOND;
                            break;
                        case "DAYS":
                            rangeStart = dateToCompare.Date.AddDays(-offset);
                            rangeEnd = dateToCompare.Date.AddDays(offset);
                            break;
                        case "WEEKS":
                            rangeStart = dateToCompare.Date.AddDays(-offset * 7);
                            rangeEnd = dateToCompare.Date.AddDays(offset * 7);
                            break;
                        case "MONTHS":
                            rangeStart = dateToCompare.Date.AddMonths(-offset);
                            rangeEnd = dateToCompare.Date.AddMonths(offset);
                            break;
                        case "YEARS":
                            rangeStart = dateToCompare.Date.AddYears(-offset);
                            rangeEnd = dateToCompare.Date.AddYears(offset);
                            break;
                    }
                    break;
            }

            log.DebugFormat("{4}: Converted date constraint of '{0}' to date range '{1}' to '{2}' with a granularity of '{3}'.",
                            thisConstraint, rangeStart.ToString(), rangeEnd.ToString(), granularity.ToString(), "BuildDateRange");

            return new DateRange(rangeStart, rangeEnd, granularity);
        }
    }

    /// <summary>
    /// Writes each range as bounds joined by '-', using DateTimeConverter's DICOM formatters, for
    /// two known column names.
    /// </summary>
    public class DateConstraintParserDicom : DateConstraintParserAbstract
    {
        protected override string ConvertDateConstraints(Match thisConstraint, DateTime dateToCompare)
        {
            log.Debug(string.Format("{1}: Found {0}.", thisConstraint.Value, "ConvertDateConstraints"));
            DateRange dateRange = BuildDateRange(thisConstraint.Groups["constraint"].Value, dateToCompare);
            // Starts from the original matched text, so a column name not handled by the switch
            // below passes through unchanged.
            string newConstraint = thisConstraint.Value;

            string dateStart = "";
            string dateEnd = "";
            string timeStart = "";
            string timeEnd = "";

            // An open bound stays an empty string, which yields forms such as "start-" or "-end".
            if (dateRange.RangeStart != DateTime.MinValue)
            {
                dateStart = DateTimeConverter.FormatDicomDate(dateRange.RangeStart);
            }
            if (dateRange.RangeEnd != DateTime.MaxValue)
            {
                dateEnd = DateTimeConverter.FormatDicomDate(dateRange.RangeEnd);
            }
            // Times are produced only for sub-day granularities, and among the ranges
            // BuildDateRange builds, only HOURS units yield one.
            if (DateRangeGranularity.HOUR == dateRange.Granularity ||
                DateRangeGranularity.MINUTE == dateRange.Granularity ||
                DateRangeGranularity.SECOND == dateRange.Granularity)
            {
                if (dateRange.RangeStart != DateTime.MinValue)
                {
                    timeStart = DateTimeConverter.FormatDicomTime(dateRange.RangeStart);
                }
                if (dateRange.RangeEnd != DateTime.MaxValue)
                {
                    timeEnd = DateTimeConverter.FormatDicomTime(dateRange.RangeEnd);
                }
            }

            // Upper-casing the name lets any casing of the column match, while the output always
            // uses lowercase column names.
            switch (thisConstraint.Groups["colname"].Value.ToUpper())
            {
                case "STUDY.STUDY_DATE":
                    if (DateRangeGranularity.HOUR == dateRange.Granularity ||
                        DateRangeGranularity.MINUTE == dateRange.Granularity ||
                        DateRangeGranularity.SECOND == dateRange.Granularity)
                    {
                        // Date and time are constrained as separate ranges joined by "and".
                        // LAST^2^HOURS has an open end, so both ranges take the "start-" form.
                        newConstraint = String.Format("(study.study_date = \"{0}-{1}\" and study.study_time = \"{2}-{3}\")", dateStart, dateEnd, timeStart, timeEnd);
                    }
                    else
                    {
                        // A single day collapses to one value. An open bound makes dateStart and
                        // dateEnd differ, so OLDER and LAST keep the range form.
                        if (dateStart != dateEnd)
                        {
                            newConstraint = String.Format("(study.study_date = \"{0}-{1}\")", dateStart, dateEnd);
                        }
                        else
                        {
                            newConstraint = String.Format("(study.study_date = \"{0}\")", dateStart);
                        }
                    }
                    break;
                // There is no time branch here, so an HOURS constraint on the birth date still
                // yields a date-only range.
                case "PATIENT.PATIENT_BIRTH_DATE":
                    if (dateStart != dateEnd)
                    {
                        newConstraint = String.Format("(patient.patient_birth_date = \"{0}-{1}\")", dateStart, dateEnd);
                    }
                    else
                    {
                        newConstraint = String.Format("(patient.patient_birth_date = \"{0}\")", dateStart);
                    }
                    break;
            }

			log.Debug(string.Format("{2}: Translated '{0}' into '{1}'.", thisConstraint.Value, newConstraint, "ConvertDateConstraints"));
            return newConstraint;
        }
    }
}
