/*
 * Base for the finish-reporting dialog states. Every state reaches the singleton context through
 * it, and reviewer and abnormal-flag changes are handled here for subclasses that do not override
 * them.
 */
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea
{
    class FinishReportingDialogState : AbstractApplicationState
    {
        public FinishReportingDialogState(FinishReportingDialogContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Returns the singleton whatever context was passed to the constructor.
        /// </summary>
        public FinishReportingDialogContext Context
        {
            get { return FinishReportingDialogContext.Instance; }
        }

        public override void Enter()
        {
            // Available actions are set up before the first state is picked; a sticky setting
            // means an action is already chosen.
            Context.FinishReportingDialogController.SetAvailableActionsState();
            if (Context.FinishReportingDialogController.IsStickySettingPresent)
            {
                Context.CurrentState = new ActionSelectedState(Context);
            }
            else
            {
                Context.CurrentState = new NoActionSelectedState(Context);
            }
        }

        public override void ChangeReviewer(ChangeReviewerArgument @event)
        {
            LogEvent(@event);
            bool change = Context.FinishReportingDialogController.ChangeReviewer(@event.NewReviewerKey);
            // When the controller rejects the new reviewer, the previous selection is put back.
            if (change == false)
            {
                Context.FinishReportingDialogController.ResetReviewer();
            }
        }

        public override void ChangeAbnormalFlag(ChangeAbnormalFlagArgument @event)
        {
            LogEvent(@event);
            Context.FinishReportingDialogController.ChangeAbnormalFlag(@event.NewAbnormalFlagCode);
        }
    }
}
