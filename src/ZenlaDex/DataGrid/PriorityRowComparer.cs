/*
 * Orders grid rows by the text in the study priority column, mapping each known label to a rank
 * and subtracting the ranks. The labels come from language resources, so only text matching the
 * current language's strings ranks above zero.
 */
using System;
using System.Collections;
using System.Text;

using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.DataGrid
{
    public class PriorityRowComparer : BaseComparer, IComparer
    {
        private readonly String StatString = LR.GetString("LR_STAT_WORKLIST_NOTIFIER") + "!";
        private readonly String MediumString = LR.GetString("LR_MEDIUM");
        private readonly String LowString = LR.GetString("LR_LOW");

        /// <summary>
        /// Rank values; a larger rank sorts later in ascending order.
        /// </summary>
        private const int STAT = 4;
        private const int HIGH = 3;
        private const int MED = 2;
        private const int LOW = 1;
        private const int EMPTY = 0;
        private const int INVALID = -1;

        private readonly WrappedDataGrid grid;

        public PriorityRowComparer(WrappedDataGrid grid)
            : base(grid)
        {
            this.grid = grid;
        }

        #region IComparer Members

        public override int Compare(C1.Win.C1FlexGrid.Row x, C1.Win.C1FlexGrid.Row y)
        {
            object objX = this.grid.GetData(x.Index, "study.study_priority_id");
            object objY = this.grid.GetData(y.Index, "study.study_priority_id");

            // A value that is not a string reaches AssignInteger as null and ranks as EMPTY.
            int intX = this.AssignInteger(objX as string);
            int intY = this.AssignInteger(objY as string);

            // Ranks are small, so the difference cannot overflow; for a medium row against a low
            // row it is 2 - 1 = 1.
            int result = intX - intY;

            if (this.Order == C1.Win.C1FlexGrid.SortFlags.Descending)
            {
                result = result * -1; 
            }

            return result;
        }

        /// <summary>
        /// Returns EMPTY for null and for any text other than the stat, medium or low labels.
        /// </summary>
        private int AssignInteger(string priority)
        {
            if (priority == null)
                return EMPTY;

            int temp = INVALID;

            // The stat label includes the trailing "!" added when the field was built.
            if (priority == this.StatString)
            {
                temp = HIGH;
            }
            else if (priority == this.MediumString)
            {
                temp = MED;
            }
            else if (priority == this.LowString)
            {
                temp = LOW;
            }
            else
            {
                temp = EMPTY;
            }

            return temp;
        }

        #endregion
    }
}
