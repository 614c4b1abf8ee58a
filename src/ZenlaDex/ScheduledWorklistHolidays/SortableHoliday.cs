/*
 * Pairs a holiday's date with the check box that shows it, so holidays can be sorted by date while
 * each stays tied to its control.
 */
#region Namespace

using System.Windows.Forms;

#endregion

namespace ZenlaDex.ScheduledWorklistHolidays
{
	internal class SortableHoliday
	{
		#region Public Properties

		public CheckBox HolidayCheckBox
		{
			get { return holidayCheckBox; }
			set { holidayCheckBox = value; }
		}

		public System.DateTime HolidayDate
		{
			get { return holidayDate; }
			set { holidayDate = value; }
		}

		#endregion

		#region Private Data Members

		private CheckBox holidayCheckBox;
		private System.DateTime holidayDate;

		#endregion

		}
}
