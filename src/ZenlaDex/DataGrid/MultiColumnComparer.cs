/*
 * Sorts C1FlexGrid rows on a prioritized list of sort columns, comparing column by column until
 * one differs. For each column, PerformCompare picks a strategy by exact column name. Priority
 * columns use custom orderings, date and time columns use DateTimeComparer and may pull in their
 * partner column, and patient link and all other columns compare raw cell values. Each strategy
 * applies that sort column's own direction, so the columns in one sort can run in different
 * directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Client.Core.Data;
using C1.Win.C1FlexGrid;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.DataGrid
{
    public class MultiColumnComparer : BaseComparer
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (MultiColumnComparer));
        /// <summary>
        /// Supplies the ordered columns to compare and the membership test used to decide whether a
        /// date or time partner column is added.
        /// </summary>
        private readonly SortColumns sortColumns;

        public MultiColumnComparer(WrappedDataGrid grid, SortColumns sortColumns)
            : base(grid)
        {
            this.sortColumns = sortColumns;
        }

        private int PerformCompare(SortColumns.SortColumn sortColumn, Row x, Row y)
        {
            const string sortColStudyPriority = "study.study_priority_id";

            const string sortColStudyDate = "StudyDate";
            const string sortColStudyDateAlt = "study.StudyDate";
            const string sortColStudyDateAlt1 = "study.study_date";
            const string sortColReadDate = "report.interpretation_transcribed_date";
            const string sortColStudyDateAlt2 = "report.study_date";

            const string sortColStudyTime = "StudyTime";
            const string sortColStudyTimeAlt = "study.StudyTime";
            const string sortColStudyTimeAlt1 = "study.study_time";
            const string sortColReadTime = "report.interpretation_transcribed_time";
            const string sortColStudyTimeAlt2 = "report.study_time";

            const string sortColProtectedExpires = "study.date_time_protected_expires";

            const string sortColAgeAtStudy = "study_location_view.age_at_study";
            const string sortColDictationPriority = "ris.dictation_priority";
            const string sortColStudyPriorityRis = "ris.study_priority";
            const string sortColPatientLink = "client_fill_in.patient_link";

            var columnName = sortColumn.Name;
            var order = sortColumn.Order;

            // need to special case this and anything else that has a non-string-type

            if(columnName == sortColStudyPriority)
            {
                // Study priority goes to a CustomOrderComparer built from
                // PacsStudy.StudyPriorityOrder. The value is read from the row's work-list item
                // attributes through SingleColumnValueComparer, not from the grid cell.
                var columnComparer = new ZenlaDex.Framework.CustomOrderComparer(PacsStudy.StudyPriorityOrder);
                var colComparer = new SingleColumnValueComparer(Grid, sortColStudyPriority, columnComparer) { Order = order };
                return colComparer.Compare(x, y);
            }

            if(columnName == sortColStudyDate ||
               columnName == sortColStudyDateAlt ||
               columnName == sortColStudyDateAlt1 ||
               columnName == sortColReadDate ||
               columnName == sortColStudyDateAlt2)
            {
                // Derives the matching time column name: StudyDate becomes StudyTime,
                // study.study_date becomes study.study_time, and
                // report.interpretation_transcribed_date becomes
                // report.interpretation_transcribed_time.
                string columnNameTime = columnName.Replace("Date", "Time").Replace("_date", "_time");
                // The time column joins as a tiebreaker only if the grid has it and it is not
                // itself a sort column. If it is a sort column, it is compared on its own turn in
                // the list.
                if (Grid.HasColumn(columnNameTime) && !sortColumns.Exists(columnNameTime))
                {
                    var comparers = new List<IComparer>
                                        {
                                            new DateTimeComparer(Grid, columnName) {Order = order},
                                            new DateTimeComparer(Grid, columnNameTime) {Order = order}
                                        };

                    var compComparer = new ZenlaDex.Framework.CompoundComparer(comparers);

                    return compComparer.Compare(x, y);
                }

                var colComparer = new DateTimeComparer(Grid, columnName) {Order = order};
                return colComparer.Compare(x, y);
            }

            if(columnName == sortColStudyTime ||
                columnName == sortColStudyTimeAlt ||
                    columnName == sortColStudyTimeAlt1 ||
                        columnName == sortColReadTime ||
                            columnName == sortColStudyTimeAlt2)
            {
                // Applies the reverse mapping so that sorting by time still orders by date first.
                // For example, study.StudyTime is paired with study.StudyDate, which is placed
                // ahead of it in the compound list.
                string columnNameDate = columnName.Replace("Time", "Date").Replace("_time", "_date");
                if (Grid.HasColumn(columnNameDate) && !sortColumns.Exists(columnNameDate))
                {
                    var comparers = new List<IComparer>
                                        {
                                            new DateTimeComparer(Grid, columnNameDate) {Order = order},
                                            new DateTimeComparer(Grid, columnName) {Order = order}
                                        };

                    var compComparer = new CompoundComparer(comparers);

                    return compComparer.Compare(x, y);
                }

                var colComparer = new DateTimeComparer(Grid, columnName) {Order = order};
                return colComparer.Compare(x, y);
            }
            
            // Protected expiry and age at study use dedicated comparers built from the grid alone,
            // so they take no column name.
            if(columnName == sortColProtectedExpires)
            {
                var colComparer = new ProtectedDateComparer(Grid) { Order = order };
                return colComparer.Compare(x, y);
            }

            if(columnName == sortColAgeAtStudy)
            {
                var colComparer = new PatientAgeComparer(Grid) { Order = order };
                return colComparer.Compare(x, y);
            }

            if(columnName == sortColDictationPriority)
            {
                // Dictation priority compares as plain strings taken from the work-list item
                // attributes, not from the grid cells.
                var colComparer = new SingleColumnValueComparer(Grid, sortColDictationPriority, Comparer<string>.Default) { Order = order };
                return colComparer.Compare(x, y);
            }

            if (columnName == sortColStudyPriorityRis)
            {
                var columnComparer = new ZenlaDex.Framework.CustomOrderComparer(PacsStudy.RisStudyPriorityOrder);
                var colComparer = new SingleColumnValueComparer(Grid, sortColStudyPriorityRis, columnComparer) { Order = order };
                return colComparer.Compare(x, y);
            }

            if(columnName == sortColPatientLink)
            {
                return PatientLinkCompare(sortColumn, x, y);
            }

            return DefaultCompare(sortColumn, x, y);
        }

        /// <summary>
        /// Reads cell values by column name and compares them with the default object comparer,
        /// where null sorts before any value in ascending order. An exception, such as a missing
        /// column or values of incompatible types, is logged and the rows count as equal for this
        /// column, which lets the next sort column decide.
        /// </summary>
        private static int DefaultCompare(SortColumns.SortColumn sortColumn, Row x, Row y)
        {
            try
            {
                object object1 = x[sortColumn.Name];
                object object2 = y[sortColumn.Name];

                int result = Comparer<object>.Default.Compare(object1, object2);

                if(sortColumn.Order == SortFlags.Descending)
                    result = result * -1;

                return result;
            }
            catch(Exception e)
            {
                log.Error("There was a problem comparing. Probably a missing column.", e);
                return 0;
            }
        }

        private static int PatientLinkCompare(SortColumns.SortColumn sortColumn, Row x, Row y)
        {
            try
            {
                object object1 = x[sortColumn.Name];
                object object2 = y[sortColumn.Name];

                // Empty links get 999 when ascending and 0 when descending. For int links between
                // 0 and 999, this sorts them after filled ones either way. Ascending, 5 vs null
                // compares 5 with 999 and gives a negative result. Descending compares 5 with 0,
                // which is positive and is negated to negative.
                if(object2 == null)
                {
                    if(sortColumn.Order == SortFlags.Descending)
                        object2 = 0;
                    else
                        object2 = 999;
                }

                if(object1 == null)
                {
                    if(sortColumn.Order == SortFlags.Descending)
                        object1 = 0;
                    else
                        object1 = 999;
                }
                
                int result = Comparer<object>.Default.Compare(object1, object2);

                if(sortColumn.Order == SortFlags.Descending)
                    result = result * -1;

                return result;
            }
            catch(Exception e)
            {
                log.Error("There was a problem comparing. Problably a missing column.", e);
                return 0;
            }
        }

        public override int Compare(Row x, Row y)
        {
            // Returns the first non-zero column result. With no sort columns, or with all columns
            // equal, the rows compare as 0.
            var result = 0;
            foreach(SortColumns.SortColumn sortColumn in sortColumns.Columns)
            {
                result = PerformCompare(sortColumn, x, y);

                if(result != 0)
                    break;
            }

            return result;
        }
    }
}
