/*
 * Event data for creating a worklist. It carries the regular and scheduled worklist metadata, plus
 * a success flag and the new list's reference, all through settable properties.
 */
using System;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ListArea
{
    public class CreateWorklistEventArgs : EventArgs
    {
        private WorkListMetaDataData worklistMetaData;
        private ScheduledWorkListLibraryMetaDataData scheduledWorklistMetaData;
        private bool result;
        private long newListRef;

        public WorkListMetaDataData WorklistMetaData
        {
            get { return worklistMetaData; }
            set { worklistMetaData = value; }
        }

        public ScheduledWorkListLibraryMetaDataData ScheduledWorklistMetaData
        {
            get { return scheduledWorklistMetaData; }
            set { scheduledWorklistMetaData = value; }
        }

        /// <summary>
        /// Result and NewListRef default to false and 0 until a handler assigns them.
        /// </summary>
        public bool Result
        {
            get { return result; }
            set { result = value; }
        }
        public long NewListRef
        {
            get { return newListRef; }
            set { newListRef = value; }
        }
    }
}
