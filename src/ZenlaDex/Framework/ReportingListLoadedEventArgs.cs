/*
 * Wraps an ArrayList for the ReportingListLoaded event and holds it by reference.
 */
using System.Collections;

namespace ZenlaDex.Framework
{
    public class ReportingListLoadedEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// The constructor replaces this empty list, so a null argument leaves ReportingList null.
        /// </summary>
        private ArrayList reportingList = new ArrayList();

        public ReportingListLoadedEventArgs(ArrayList reportingList)
            : base("ReportingListLoaded")
        {
            this.reportingList = reportingList;
        }

        public ArrayList ReportingList
        {
            get { return reportingList; }
            set { reportingList = value; }
        }
    }
}
