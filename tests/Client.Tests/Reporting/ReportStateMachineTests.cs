/*
 * Checks that the embedded reporting context, before initialisation, refuses a sign event by
 * throwing and keeps its state.
 */
using System;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.Reporting
{
    [Collection("Login session")]
    public class ReportStateMachineTests
    {
        [Fact]
        public void AnEventTheCurrentStateDoesNotHandleIsRefusedAndTheStateStays()
        {
            EmbeddedReportingContext context = EmbeddedReportingContext.Instance;
            // Before initialisation the embedded reporting context is uninitialised: no report can be signed.
            var uninitialised = Assert.IsType<UnInitializedState>(context.CurrentState);
            Assert.Throws<StateCanNotHandleEventException>(() => context.CurrentState.SignReport(new SignReportEvent(this, EventArgs.Empty)));
            // Same, not merely the same type: a refused event must leave the very state object in
            // place, not swap in a fresh uninitialised one.
            Assert.Same(uninitialised, context.CurrentState);
        }
    }
}
