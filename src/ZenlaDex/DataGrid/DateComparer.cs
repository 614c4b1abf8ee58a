/*
 * Orders two grid rows by a date held in one of several possible columns, for use as a sort
 * comparer over the grid. Missing, null or unparsable values become the default DateTime, so such
 * rows sort before every real date in ascending order.
 */
using System;
using System.Collections;
using System.Diagnostics;
using C1.Win.C1FlexGrid;
using log4net;
using System.Data;

namespace ZenlaDex.DataGrid
{
    public class DateComparer : BaseComparer, IComparer
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(DateComparer));

        private readonly WrappedDataGrid grid;

        public DateComparer (WrappedDataGrid grid)
            : base(grid)
        {
            this.grid = grid;
        }

        public override int Compare(C1.Win.C1FlexGrid.Row x, C1.Win.C1FlexGrid.Row y)
        {
            // The checks run in sequence and each later match overwrites the earlier one, so
            // report.interpretation_transcribed_date wins if present, then study.StudyDate, then
            // study.study_date, and "StudyDate" is used only when none exists.
            String dateAttrib = "StudyDate";

            if (this.grid.HasColumn("study.study_date"))
            {
                dateAttrib = "study.study_date";
            }

            if (this.grid.HasColumn("study.StudyDate"))
            {
                dateAttrib = "study.StudyDate";
            }

            if (this.grid.HasColumn("report.interpretation_transcribed_date"))
            {
                dateAttrib = "report.interpretation_transcribed_date";
            }

            DateTime xDate = new DateTime();
            DateTime yDate = new DateTime();

            //this should either be a string or date time type
            object objX = this.grid.GetData(x.Index, dateAttrib);
            try 
            {
                if (objX != null)
                {
                    // A non-string, non-DateTime value makes "as String" yield null, so Parse
                    // throws and the catch below leaves xDate at its default.
                    if (objX is DateTime)
                        xDate = (DateTime) objX;
                    else
                        xDate = DateTime.Parse(objX as String);
                }
            }
            catch(Exception exception)
            {
                // A bad value is only logged at debug level; the row still sorts using the default
                // date.
                LOG.Debug("Compare(): Invalid dateformat for objX: " + objX.ToString());
            }

            //this should either be a string or date time type
            object objY = this.grid.GetData(y.Index, dateAttrib);
            try 
            {
                if (objY != null)
                {
                    if(objY is DateTime)
                        yDate = (DateTime) objY;
                    else
                        yDate = DateTime.Parse(objY as String);
                }
            }
            catch (Exception exception)
            {
                LOG.Debug("Compare(): Invalid dateformat for objY: " + objY.ToString());
            }

            int temp = xDate.CompareTo(yDate);

            // Negating turns an ascending result into a descending one, for example 1 becomes -1.
            if (this.Order == SortFlags.Descending)
            {
                temp = temp * -1;
            }
            return temp;
        }                
    }
}
