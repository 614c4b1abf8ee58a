/*
 * Event data for exporting worklists. The base type holds a worklist type plus parallel arrays of
 * list references and role DNs. The scheduled variant fixes the type to Scheduled and adds a
 * matching array of dates. Single-value constructors wrap each value in a one-element array, so
 * handlers read arrays whichever constructor was used.
 */
using System;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.WorkListSelector
{
    public class ExportWorklistEventArgs : EventArgs
    {
        private WorkListTypes worklistType;
        public WorkListTypes WorklistType
        {
            get { return worklistType; }
            set { worklistType = value; }
        }

        private long[] listRef;
        public long[] ListRef
        {
            get { return listRef; }
            set { listRef = value; }
        }

        private string[] worklistRoleDn;
        public string[] WorklistRoleDn
        {
            get { return worklistRoleDn; }
            set { worklistRoleDn = value; }
        }

        /// <summary>
        /// The arrays are stored as passed, and their lengths are not checked against each other.
        /// </summary>
        public ExportWorklistEventArgs(WorkListTypes worklistType, long[] listRef, string[] worklistRoleDn)
        {
            this.worklistType = worklistType;
            this.listRef = listRef;
            this.worklistRoleDn = worklistRoleDn;
        }

        /// <summary>
        /// For example, a listRef of 42 and a role of "r" give ListRef {42} and WorklistRoleDn
        /// {"r"}.
        /// </summary>
        public ExportWorklistEventArgs(WorkListTypes worklistType, long listRef, string worklistRoleDn)
        {
            this.worklistType = worklistType;
            this.listRef = new long[1];
            this.listRef[0] = listRef;
            this.worklistRoleDn = new string[1];
            this.worklistRoleDn[0] = worklistRoleDn;
        }
    }

    public class ExportScheduledWorklistEventArgs : ExportWorklistEventArgs
    {
        private DateTime[] worklistDate;
        public DateTime[] WorklistDate
        {
            get { return worklistDate; }
            set { worklistDate = value; }
        }

        public ExportScheduledWorklistEventArgs(long[] listRef, string[] worklistRoleDn, DateTime[] worklistDate)
            : base(WorkListTypes.Scheduled, listRef, worklistRoleDn)
        {
            this.worklistDate = worklistDate;
        }

        /// <summary>
        /// Chains to the base single-value constructor with WorkListTypes.Scheduled, then wraps the
        /// date in a one-element array the same way.
        /// </summary>
        public ExportScheduledWorklistEventArgs(long listRef, string worklistRoleDn, DateTime worklistDate)
            : base(WorkListTypes.Scheduled, listRef, worklistRoleDn)
        {
            this.worklistDate = new DateTime[1];
            this.worklistDate[0] = worklistDate;
        }
    }
}
