/*
 * Wraps an ArrayList for the LoadReportingList event and holds it by reference.
 */
using System.Collections;

namespace ZenlaDex.Framework
{
    public class LoadReportingListEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// The constructor replaces this empty list, so a null argument leaves ReportingList null.
        /// </summary>
        private ArrayList reportingList = new ArrayList();

        public LoadReportingListEventArgs(ArrayList reportingList)
            : base("LoadReportingList") {
            this.reportingList = reportingList;
        }

        public ArrayList ReportingList {
            get { return reportingList; }
            set { reportingList = value; }
        }
    }
}
