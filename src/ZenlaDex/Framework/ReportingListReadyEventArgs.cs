/*
 * Carries a single writable Ready flag for the ReportingListReady event.
 */
namespace ZenlaDex.Framework {
    public class ReportingListReadyEventArgs : ApplicationEventArgs {
        public ReportingListReadyEventArgs(bool ready)
            : base("ReportingListReady")
        {
            Ready = ready;
        }

        public bool Ready { get; set; }
    }
}
