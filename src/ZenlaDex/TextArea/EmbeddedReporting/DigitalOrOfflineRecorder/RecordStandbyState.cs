/*
 * Represents the recorder's armed-for-recording state. On entry it makes every transport button,
 * the mode toggle and the erase-to-end box usable, sets the record button blinking and the status
 * label to Record. Each overridden handler logs the incoming event through the WaveState base and
 * then passes the action to the controller's matching SM method.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder
{
    using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
    using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
    using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

    using Interactive;


    public class RecordStandbyState : WaveState
    {
        /// <summary>
        /// Initializes a new instance of the RecordStandbyState class.
        /// </summary>
        public RecordStandbyState(AbstractContext context)
            : base(context)
        {
        }


        #region State Members

        public override void Enter()
        {
            // Exit sets this back to false, so the blink lasts only while this state is current.
            Context.DigitalOrOfflineRecorderView.RecordBlinking = true;
            Context.DigitalOrOfflineRecorderView.RecordEnabled = true;
            Context.DigitalOrOfflineRecorderView.RewindEnabled = true;
            Context.DigitalOrOfflineRecorderView.PlayEnabled = true;
            Context.DigitalOrOfflineRecorderView.StopEnabled = true;
            Context.DigitalOrOfflineRecorderView.ForwardEnabled = true;
            Context.DigitalOrOfflineRecorderView.HomeEnabled = true;
            Context.DigitalOrOfflineRecorderView.EndEnabled = true;
            Context.DigitalOrOfflineRecorderView.ToggleModeButtonEnabled = true;
            Context.DigitalOrOfflineRecorderController.StatusLabelState = ControlState.Record;
            Context.DigitalOrOfflineRecorderView.EraseToEndCheckBoxEnabled = true;

            // The mark, delete and undo buttons are left to ManageDeletionButtons here instead of
            // being set directly, unlike RecordingState, which switches all of them off.
            this.ManageDeletionButtons();
        }


        public override void Play(PlayEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMPlay();
        }


        public override void Record(RecordEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMRecord();
        }


        public override void Stop(StopEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMStop();
        }


        public override void FastForward(FastForwardEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMForward();
        }


        public override void Rewind(RewindEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMRewind();
        }


        public override void PostionChanged(PostionChangedEvent @event)
        {
            this.LogEvent(@event);
            // Stopping before moving means a position jump never leaves transport running from the
            // old point; the new position is then taken from the event.
            Context.DigitalOrOfflineRecorderController.SMStop();
            Context.DigitalOrOfflineRecorderController.SMPosition(@event.newPostion);
        }


        public override void InsertModeChange(InsertModeChangeArgument @event)
        {
            this.LogEvent(@event);
            // Of the two recorder states shown, only this one handles insert-mode toggling, and
            // RecordingState also disables the toggle button.
            Context.DigitalOrOfflineRecorderController.SMTogleInsertMode();
        }


        public override void Exit()
        {
            Context.DigitalOrOfflineRecorderView.RecordBlinking = false;
        }

        #endregion // State Members
    }
}
