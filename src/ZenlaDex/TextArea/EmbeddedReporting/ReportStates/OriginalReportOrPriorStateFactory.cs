/*
 * Picks which view-original-report-tab state the embedded reporting context moves to next, based
 * on its current state. It also carries over the deep history state when the current state already
 * has one.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public static class OriginalReportOrPriorStateFactory
    {
        #region Public methods

        /// <summary>
        /// Checks run in order. A ViewPriorState leads to ViewOriginalReportTabWhileInPriorState.
        /// An INewOrEditable state that is not already ViewOriginalReportTabWhileInPriorState leads
        /// to ViewOriginalReportTabWhileEditingAddendumState. Anything else gets
        /// ViewOriginalReportTabState.
        /// </summary>
        public static AbstractViewOriginalReportTabOrPriorState GetNextState()
        {
            var currentState = EmbeddedReportingContext.Instance.CurrentState;

            // Stays null unless the current state is already one of these tab states, so entering
            // from any other state clears the history.
            AbstractApplicationState deepHistoryState = null;
            if (currentState is AbstractViewOriginalReportTabOrPriorState)
            {
                deepHistoryState = ((AbstractViewOriginalReportTabOrPriorState)currentState).DeepHistoryState;
            }

            AbstractViewOriginalReportTabOrPriorState newState;
            if (currentState is ViewPriorState)
            {
                newState = FlyweightStateFactory<ViewOriginalReportTabWhileInPriorState>.GetFlyweight(EmbeddedReportingContext.Instance);
            }
            else if ((currentState is INewOrEditable) && !(currentState is ViewOriginalReportTabWhileInPriorState))
            {
                newState = FlyweightStateFactory<ViewOriginalReportTabWhileEditingAddendumState>.GetFlyweight(EmbeddedReportingContext.Instance);
            }
            else
            {
                newState = FlyweightStateFactory<ViewOriginalReportTabState>.GetFlyweight(EmbeddedReportingContext.Instance);
            }
            // The state comes from GetFlyweight, so this is set on every call. Any value left from
            // an earlier use is overwritten, null included.
            newState.DeepHistoryState = deepHistoryState;
            return newState;
        }

        #endregion
    }
}
