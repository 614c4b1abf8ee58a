/*
 * Builds and owns a single holiday-schedule view and exposes it and its HolidayData; Initialize
 * must run first, since both properties read the view field.
 */
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ScheduledWorklistHolidays
{
    public class WorklistHolidaysController: BaseController
    {
        private ScheduleWorklistHolidaysView scheduleWorklistHolidaysView;

        public BaseComponentView View
        {
            get {return this.scheduleWorklistHolidaysView;}
        }

        public HolidayData HolidayData
        {
            // Throws NullReferenceException if read before Initialize, because the view field is
            // still null until then.
            get{return this.scheduleWorklistHolidaysView.HolidayData;}
        }

        /// <summary>
        /// Begin the functionality of this control
        /// </summary>
        public override bool Initialize()
        {
            this.scheduleWorklistHolidaysView = new ScheduleWorklistHolidaysView();
            this.scheduleWorklistHolidaysView.Initialize();

            return true;
        }


    }
}
