/*
 * Translates one matched DICOM date constraint into a parenthesised SQL condition whose literal
 * values sit in double quotes. ConvertDateConstraints is the entry point: it asks the base class
 * to turn the matched "constraint" text into a DateRange, then picks a converter by the lowercased
 * "colname" group. Study dates are split over separate study_date and study_time columns, birth
 * dates are compared by date alone, and any other column gets the formatted date and time joined
 * into one value. An open lower bound is marked by DateTime.MinValue and an open upper bound by
 * DateTime.MaxValue. UseBetweenClause is the only state and changes only how inclusive date spans
 * are written.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using ZenlaDex.Data;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Sql version of DateConstraintParser.  This takes a DICOM style date string such as 20120101-20130101 and converts it
    /// to a meaningful SQL statement.
    /// </summary>
    public class DateConstraintParserSql : DateConstraintParserAbstract
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use between clause when converting date constraints.  
        /// This seems to have generally good performance in SQL Server.  It defaults to using between clause.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if use between clause; otherwise, <c>false</c>.
        /// </value>
        public Boolean UseBetweenClause = true;

        /// <summary>
        /// Because date and time live in separate columns, a bound finer than a day becomes
        /// "earlier date, or the same date with a time on the right side". At DAY granularity the
        /// time column is left out entirely.
        /// </summary>
        private String ConvertStudyDateTimeConstraint(DateRange rangeConstraint)
        {
            String translatedConstraint;

            // No lower bound, so only the upper bound is written. This test runs before the
            // MaxValue test, so a range open at both ends still yields just the "<= RangeEnd" date
            // clause.
            if (rangeConstraint.RangeStart == DateTime.MinValue)
            {
                if (DateRangeGranularity.DAY == rangeConstraint.Granularity)
                {
                    translatedConstraint = String.Format("(study.study_date <="
                        + " \"{0}\")", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd));
                }
                else
                {
                    // Example: a RangeEnd of 2012-01-05 14:30 gives study_date < "20120105", or
                    // study_date = "20120105" with study_time at or before that time.
                    translatedConstraint = String.Format("(study.study_date < \"{0}\""
                        + " or (study.study_date = \"{0}\" and study.study_time <="
                        + " \"{1}\"))", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd), 
                        DateTimeConverter.FormatDicomTime(rangeConstraint.RangeEnd));
                }                
            }
            else if (rangeConstraint.RangeEnd == DateTime.MaxValue)
            {                
                // No upper bound, so this branch mirrors the one above using RangeStart with > and
                // >=.
                if (DateRangeGranularity.DAY == rangeConstraint.Granularity)
                {
                    translatedConstraint = String.Format("(study.study_date >="
                        + " \"{0}\")", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart));
                }
                else
                {
                    translatedConstraint = String.Format("(study.study_date > \"{0}\""
                        + " or (study.study_date = \"{0}\" and study.study_time >="
                        + " \"{1}\"))", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart),
                        DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart));
                }
            }
            else
            {                
                DateTime tempDate = rangeConstraint.RangeStart;
                
                // Start and end share a calendar day, so a single date equality is enough and only
                // the time is bounded.
                if (tempDate.Date == rangeConstraint.RangeEnd.Date)
                {
                    if (DateRangeGranularity.DAY == rangeConstraint.Granularity)
                    {
                        translatedConstraint = String.Format("(study.study_date = "
                            + "\"{0}\")", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart));
                    }
                    else
                    {
                        // Inclusive time window inside the one date. Both times come from the same
                        // day, so no date comparison on either side is needed.
                        translatedConstraint = String.Format("(study.study_date = "
                            + "\"{0}\" and study.study_time >= \"{1}\" and"
                            + " study.study_time <= \"{2}\")", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart),
                            DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart),
                            DateTimeConverter.FormatDicomTime(rangeConstraint.RangeEnd));
                    }
                }
                else
                {                    
                    // At DAY granularity the times are ignored and both dates are inclusive.
                    if (DateRangeGranularity.DAY == rangeConstraint.Granularity)
                    {
                        translatedConstraint = String.Format("(study.study_date >="
                        + " \"{0}\" and study.study_date <= \"{1}\")",
                        DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart),
                        DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd));
                    }
                    else
                    {
                        // This is the day after the start. If the end falls on it, the range
                        // covers exactly two dates and has no whole days in between.
                        DateTime tempRangeEnd = rangeConstraint.RangeStart.Date.AddDays(1);

                        if (tempRangeEnd.Date == rangeConstraint.RangeEnd.Date)
                        {
                            // Two dates: the tail of the start day from its time onward, or the
                            // head of the end day up to its time.
                            translatedConstraint = String.Format("((study.study_date = \"{0}\" and study.study_time >="
                                + " \"{1}\") or (study.study_date = \"{2}\" and study.study_time <= \"{3}\"))",
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart),
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart),
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd),
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeEnd));
                        }
                        else
                        {
                            // Three or more dates: the partial first day, the partial last day,
                            // and every whole day from start+1 to end-1. Example: 20120101 0800 to
                            // 20120104 1700 gives times >= 0800 on 20120101, times <= 1700 on
                            // 20120104, and dates 20120102 through 20120103. Both branches bound
                            // the middle days inclusively and differ only in SQL form.
                            if (UseBetweenClause)
                            {
                                translatedConstraint = String.Format("((study.study_date = \"{0}\" and study.study_time >="
                                + " \"{1}\") or (study.study_date = \"{2}\" and study.study_time <= \"{3}\")" +
                                " or (study.study_date between \"{4}\" and \"{5}\"))",
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart),
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart),
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd),
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeEnd),
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart.AddDays(1)),
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd.AddDays(-1)));
                            }
                            else
                            {
                                translatedConstraint = String.Format("((study.study_date = \"{0}\" and study.study_time >="
                                + " \"{1}\") or (study.study_date = \"{2}\" and study.study_time <= \"{3}\")" +
                                " or (study.study_date >= \"{4}\" and study.study_date <= \"{5}\"))",
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart),
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart),
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd),
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeEnd),
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart.AddDays(1)),
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd.AddDays(-1)));
                            }

                        }                        
                    }
                }
            }
            return  translatedConstraint;
        }

        /// <summary>
        /// Birth dates are matched by date alone. Granularity is never checked, so any time parts
        /// of the range are dropped.
        /// </summary>
        private String ConvertPatientBirthDateConstraint(DateRange rangeConstraint)
        {
            String translatedConstraint;

            // The same-date test comes before the open-bound tests, so a range that starts and
            // ends on one day always becomes an equality.
            if (rangeConstraint.RangeStart.Date == rangeConstraint.RangeEnd.Date)
            {
                translatedConstraint = String.Format("(patient.patient_birth_date"
                    + " = \"{0}\")", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart));
            }
            else
            {
                if (rangeConstraint.RangeStart == DateTime.MinValue)
                {
                    translatedConstraint = String.Format("(patient.patient_birth_date"
                        + " <= \"{0}\")", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd));
                }
                else if (rangeConstraint.RangeEnd == DateTime.MaxValue)
                {
                    translatedConstraint = String.Format("(patient.patient_birth_date"
                        + " >= \"{0}\")", DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart));
                }
                else
                {
                    // BETWEEN and the >= / <= pair are both inclusive, so this flag changes only
                    // how the condition is written, not which rows match.
                    if (UseBetweenClause)
                    {
                        translatedConstraint = String.Format("(patient.patient_birth_date"
                            + " between \"{0}\" and \"{1}\")",
                            DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart),
                            DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd));
                    }
                    else
                    {
                        translatedConstraint = String.Format("(patient.patient_birth_date"
                             + " >= \"{0}\" and patient.patient_birth_date <= \"{1}\")",
                             DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart),
                             DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd));
                    }                    
                }
            }

            return translatedConstraint;
        }

        /// <summary>
        /// Used for any column other than the two known ones. Each bound is the formatted date
        /// immediately followed by the formatted time, compared as one quoted value. The attribute
        /// is inserted exactly as the caller passes it.
        /// </summary>
        private String ConvertDateTimeConstraint(String attribute, DateRange rangeConstraint)
        {
            string translatedConstraint;
            
            if (rangeConstraint.RangeStart == DateTime.MinValue)
            {
                // Open lower bound: only an inclusive upper limit at RangeEnd's date and time.
                translatedConstraint = "(" + attribute + " <= \"" +
                   DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd) +
                   DateTimeConverter.FormatDicomTime(rangeConstraint.RangeEnd) + "\")";
            }
            else if (rangeConstraint.RangeEnd == DateTime.MaxValue)
            {
                // Open upper bound: only an inclusive lower limit at RangeStart's date and time.
                translatedConstraint = "(" + attribute + " >= \"" +
                   DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart) +
                   DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart) + "\")";
            }
            else
            {
                DateTime tempDate = rangeConstraint.RangeStart;
                
                // For a same-day range at DAY granularity the upper bound is the start plus one day,
                // exclusive; below DAY granularity it is the given end, inclusive. Example at DAY
                // granularity: 20120101 0000 gives values up to but not including 20120102 0000.
                if (tempDate.Date == rangeConstraint.RangeEnd.Date)
                {
                    if (DateRangeGranularity.DAY == rangeConstraint.Granularity)
                    {
                        translatedConstraint = "(" + attribute + " >= \"" +
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart) +
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart) + "\"" +
                                " and " + attribute + " < \"" +
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart.AddDays(1)) +
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart.AddDays(1)) + "\")";
                    }
                    else
                    {
                        // Below DAY granularity a same-day range uses the given end time,
                        // inclusive.
                        translatedConstraint = "(" + attribute + " >= \"" +
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart) +
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart) + "\"" +
                                " and " + attribute + " <= \"" +
                                DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd) +
                                DateTimeConverter.FormatDicomTime(rangeConstraint.RangeEnd) + "\")";
                    }
                }
                else
                {
                    // Multi-day range: inclusive at both ends, using the full date and time of
                    // each bound, with no special handling of partial days.
                    translatedConstraint = "(" + attribute + " >= \"" +
                            DateTimeConverter.FormatDicomDate(rangeConstraint.RangeStart) +
                            DateTimeConverter.FormatDicomTime(rangeConstraint.RangeStart) + "\" and " + attribute + " <= \"" +
                            DateTimeConverter.FormatDicomDate(rangeConstraint.RangeEnd) +
                            DateTimeConverter.FormatDicomTime(rangeConstraint.RangeEnd) + "\")";
                }
            }
            return translatedConstraint;
        }        

        /// <summary>
        /// Converts a DICOM style date constraint such as 20120101-20130101 into
        /// a SQL expression.
        /// </summary>
        /// <param name="thisConstraint">The this constraint.</param>
        /// <param name="dateToCompare">The date to compare.</param>
        /// <returns></returns>
        protected override string ConvertDateConstraints(Match thisConstraint, DateTime dateToCompare)
        {            
            // The log instance comes from the base class. Here it records the raw matched text
            // before translation.
            log.Debug(string.Format("{1}: Found {0}.", thisConstraint.Value,MethodBase.GetCurrentMethod().Name));
            
            // The base class builds the range from the "constraint" group, using dateToCompare as
            // its reference date.
            DateRange where = BuildDateRange(thisConstraint.Groups["constraint"].Value, dateToCompare);

            String translatedConstraint;

            // Lowercasing makes the column-name tests below case-insensitive. It also means the
            // generic path writes the lowercased name into the SQL.
            String colName = thisConstraint.Groups["colname"].Value.ToLower();
            
            // Only these exact table-qualified names get special handling; any other column name
            // goes to the combined date-time converter.
            if (colName == "study.study_date") 
            {
                translatedConstraint = ConvertStudyDateTimeConstraint(where);
            }
            else if (colName == "patient.patient_birth_date") 
            {
                translatedConstraint = ConvertPatientBirthDateConstraint(where);
            }
            else 
            {
                translatedConstraint = ConvertDateTimeConstraint(colName, where);
            }

            // Logs the input together with its translation so the generated SQL fragment can be
            // traced back to the constraint it came from.
            log.DebugFormat("{2}: Translated '{0}' into '{1}'.",
                            thisConstraint.Value, translatedConstraint,MethodBase.GetCurrentMethod().Name);

            return translatedConstraint;
        }
    }
}
