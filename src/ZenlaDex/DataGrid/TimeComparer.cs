/*
 * Orders grid rows by a time held in one of several possible columns, for use as a sort comparer.
 * Empty or non-string values keep the default DateTime and so sort first in ascending order.
 */
using System;
using System.Collections;
using C1.Win.C1FlexGrid;
using System.Data;

namespace ZenlaDex.DataGrid
{
    public class TimeComparer : BaseComparer, IComparer
    {
        private readonly WrappedDataGrid grid;

        public TimeComparer(WrappedDataGrid grid)
            : base(grid)
        {
            this.grid = grid;
        }

        public override int Compare(C1.Win.C1FlexGrid.Row x, C1.Win.C1FlexGrid.Row y)
        {
            // The later check overrides the earlier one, so study.StudyTime is preferred over
            // study.study_time, and "StudyTime" is the fallback.
            String dateAttrib = "StudyTime";

            if (this.grid.HasColumn("study.study_time"))
            {
                dateAttrib = "study.study_time";
            }

            if (this.grid.HasColumn("study.StudyTime"))
            {
                dateAttrib = "study.StudyTime";
            }

            DateTime xDate = new DateTime();
            DateTime yDate = new DateTime();

            string objX = this.grid.GetData(x.Index, dateAttrib) as string;
            if (objX != null && objX != "")
            {
                // A time-only string converts to that time on the current date, so two time-only
                // values are compared on the same day.
                xDate = System.Convert.ToDateTime(objX);
            }  
            
            string objY = this.grid.GetData(y.Index, dateAttrib) as string;
            if (objY != null && objY != "")
            {
                yDate = System.Convert.ToDateTime(objY);
            }

            int temp = xDate.CompareTo(yDate);

            // Descending order flips the sign of the comparison.
            if (this.Order == SortFlags.Descending)
            {
                temp = temp * -1;
            }
            return temp;
        }               
    }
}
