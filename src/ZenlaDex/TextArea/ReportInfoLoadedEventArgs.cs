/*
 * Event data that carries a loaded ReportInfo and a Clearance flag, both public mutable fields set
 * by the constructors.
 */
using System;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea
{
    public class ReportInfoLoadedEventArgs : EventArgs
    {
        public ReportInfo ReportInfo;
        public bool Clearance;

        public ReportInfoLoadedEventArgs(ReportInfo reportInfo, bool clearance)
        {
            ReportInfo = reportInfo;
            Clearance = clearance;
        }

        /// <summary>
        /// Chains to the main constructor with Clearance set to false.
        /// </summary>
        public ReportInfoLoadedEventArgs(ReportInfo reportInfo)
            : this(reportInfo, false)
        {
        }
    }
}
