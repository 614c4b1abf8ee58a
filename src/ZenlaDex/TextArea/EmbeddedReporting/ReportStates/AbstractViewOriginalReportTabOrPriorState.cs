using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Base of the states that show the original report tab or a prior report over the report being worked
    /// on. DeepHistoryState is the state to return to when the addendum tab is shown again.
    /// </summary>
    public abstract class AbstractViewOriginalReportTabOrPriorState : StudyState
    {
        protected AbstractViewOriginalReportTabOrPriorState(AbstractContext context) : base(context)
        {
        }

        public AbstractApplicationState DeepHistoryState { get; set; }

        /// <summary>Returns to the state the original report or prior view was opened from.</summary>
        public void DoTransitionToDeepHistoryState()
        {
            abstractContext.CurrentState = DeepHistoryState;
        }

        public override void ShowOriginalReportTab(ShowOriginalReportTabEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.OriginalReportTabController.ShowOriginalReportTab();
        }

        public override void ShowAddendumTab(ShowAddendumTabEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.OriginalReportTabController.ShowAddendumTab();
        }
    }
}
