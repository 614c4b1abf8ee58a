/*
 * Event data for one imported worklist, held in up to three forms: plain metadata, scheduled
 * library metadata and the resulting worklist object. Each has a public getter and setter over a
 * private field, so handlers can replace any of them after the event is raised.
 */
using System;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Event data for an imported worklist.
    /// </summary>
    public class ImportWorklistEventArgs : EventArgs
    {
        private WorkListMetaDataData worklistImported;
        private ScheduledWorkListLibraryMetaDataData scheduledWorklistImported;
        private WorkListMetaData newWorklist;

        public WorkListMetaDataData WorklistImported
        {
            get { return worklistImported; }
            set { worklistImported = value; }
        }
        
        public ScheduledWorkListLibraryMetaDataData ScheduledWorklistImported
        {
            get { return scheduledWorklistImported; }
            set { scheduledWorklistImported = value; }
        }

        public WorkListMetaData NewWorklist
        {
            get { return newWorklist; }
            set { newWorklist = value; }
        }

        /// <summary>
        /// Stores each argument as given with no checks, so any of the three may be null.
        /// </summary>
        public ImportWorklistEventArgs( WorkListMetaDataData metaData,
                                        ScheduledWorkListLibraryMetaDataData scheduledMetaData,
                                        WorkListMetaData newWorklist )
        {
            this.worklistImported = metaData;
            this.scheduledWorklistImported = scheduledMetaData;
            this.newWorklist = newWorklist;
        }
    }
}
