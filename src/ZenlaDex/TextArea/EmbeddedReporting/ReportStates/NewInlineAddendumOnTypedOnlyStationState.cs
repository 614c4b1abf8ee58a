/*
 * Adds nothing to AbstractNewInlineAddendumState; entry, exit and every event handler come from
 * the base class.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    using Infrastructure;

    public class NewInlineAddendumOnTypedOnlyStationState : AbstractNewInlineAddendumState
    {
        public NewInlineAddendumOnTypedOnlyStationState(AbstractContext context)
            : base(context)
        {
        }
    }
}
