/*
 * Data-free event arguments that pass the full class name to the base class.
 */
namespace ZenlaDex.Framework
{
    public class SyncPacsToReportingListEventArgs : ApplicationEventArgs
    {
        public SyncPacsToReportingListEventArgs()
            : base("SyncPacsToReportingListEventArgs")
        {
        }
    }
}
