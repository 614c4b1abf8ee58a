/*
 * Application state held while embedded reporting initialises. Enter disables the reporting
 * commands, hides the sign-off, send-back and standard-text controls, and sets InInit; Exit clears
 * InInit. A DisplayStudy received in this state is only stored. SetInitialisationComplete moves to
 * a new InitializedState and replays the stored event there, so a study requested during start-up
 * is shown once initialisation is complete.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class InitialisingState : AbstractApplicationState, ILogable
    {
        public InitialisingState(AbstractContext context) : base(context) {   }

        public EmbeddedReportingContext Context
        {
            get { return (EmbeddedReportingContext)abstractContext; }
        }


        /// <summary>
        /// Holds only the latest DisplayStudy received here, because each new one replaces the
        /// last.
        /// </summary>
        private DisplayStudyEvent exitEvent;
        public override void Enter()
        {
            TypedOrOnlineController.EditReportEnabled = false;
            TypedOrOnlineController.SignReportEnabled = false;
            TypedOrOnlineController.EOLEnabled = false;
            TypedOrOnlineController.SaveReportEnabled = false;
            TypedOrOnlineController.SubmitCorrectionEnabled = false;
            TypedOrOnlineController.SuspendDictationEnabled = false;
            TypedOrOnlineController.CancelReportEnabled = false;
            TypedOrOnlineController.ReportRemarkEnabled = false;
            TypedOrOnlineController.PrintEnabled = false;
            TypedOrOnlineController.ReportViewsEnabled = false;
            TypedOrOnlineController.FontButtonsEnabled = false;
            TypedOrOnlineController.VolumeIndicatorVisible = false;
            TypedOrOnlineController.InInit = true;
            TypedOrOnlineController.HideSignOffButtons();
            TypedOrOnlineController.SendBackButtonVisible = false;
            TypedOrOnlineController.StandardTextVisible = false;
        }

        public override void SetInitialisationComplete(InitialisationCompleteEvent @event)
        {
            LogEvent(@event);
            // This creates a new instance, not a flyweight. The replay must come after the switch
            // so that the event reaches InitializedState.DisplayStudy.
            CurrentState = new InitializedState(Context);
            if (exitEvent != null)
            {
                CurrentState.DisplayStudy(exitEvent);
            }
        }

        public override void DisplayStudy(DisplayStudyEvent @event)
        {
            LogEvent(@event);
            exitEvent = @event;
        }

        public override void Exit()
        {
            TypedOrOnlineController.InInit = false;
        }
    }
}
