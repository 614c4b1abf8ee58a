/*
 * Orders SortableHoliday objects newest first, because it compares y's date against x's, so a sort
 * with this comparer puts later dates ahead of earlier ones.
 */
#region Namespace

using System.Collections;
using System.Windows.Forms;

#endregion

namespace ZenlaDex.ScheduledWorklistHolidays
{
	internal class HolidayComparer : IComparer
	{
		#region Constructors

		public HolidayComparer(ArrayList holidays)
		{
            this.holidays = holidays;
		}

        #endregion

        #region Public Methods

        public int Compare(object x, object y)
        {
            // Both arguments are cast directly, so any item that is not a SortableHoliday makes
            // the comparison throw.
            return this.Compare((SortableHoliday)x, (SortableHoliday)y);
        }

        public int Compare (SortableHoliday x, SortableHoliday y)
        {            
            return y.HolidayDate.CompareTo(x.HolidayDate);
        }
		#endregion



		#region Private Data Members

		private ArrayList holidays;

		#endregion

	}
}
