/*
 * Adds no behaviour of its own: every event, Enter and Exit come from EditReportState.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    using Infrastructure;

    public class EditReportOnTypedOnlyStationState : EditReportState
    {
        public EditReportOnTypedOnlyStationState(AbstractContext context) : base(context)
        {
        }
    }
}
