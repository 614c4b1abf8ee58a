/*
 * Carries the data for one day of the display: its date and day-of-month number, a horizontal
 * position, the buttons placed on it, and whether it is a holiday along with the holiday's
 * details.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ZenlaDex;
using ZenlaDex.WorkListSelector;
using ZenlaDex.LanguageResources;


namespace ZenlaDex.Pacs.Ronds
{
    public class RondDay
    {
        private int dayNumber;  //this is the number of the day in the month
        private int left;
        private DateTime date;
        /// <summary>
        /// Starts as an empty list rather than null.
        /// </summary>
        private ArrayList buttons = new ArrayList();
        private bool isHoliday;
        /// <summary>
        /// Holds the default struct (null name, DateTime.MinValue) unless assigned; nothing here
        /// keeps it consistent with IsHoliday.
        /// </summary>
        private HolidayStruct holidayInfo;


        public int DayNumber
        {
            get { return dayNumber; }
            set { dayNumber = value; }
        }

        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public ArrayList Buttons
        {
            get { return buttons; }
            set { buttons = value; }
        }

        public bool IsHoliday
        {
            get { return isHoliday; }
            set { isHoliday = value; }
        }

        public HolidayStruct HolidayInfo
        {
            get { return holidayInfo; }
            set { holidayInfo = value; }
        }
    }
}
