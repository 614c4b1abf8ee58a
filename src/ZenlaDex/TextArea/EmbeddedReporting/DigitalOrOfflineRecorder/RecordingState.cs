/*
 * Represents the recorder while recording is in progress. Enter disables Record itself, the mode
 * toggle, the erase-to-end box and all mark, delete and undo-delete buttons, clears the model's
 * undo flag and resets the selection, but leaves the other transport buttons usable. Each
 * transport handler logs the event and calls the controller's matching SM method. When the task's
 * PlayBeep parameter is set, the handler then plays the exclamation sound, so every transport
 * action taken while recording gives an audible signal.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder
{
    using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
    using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
    using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
    
    using Interactive;


    public class RecordingState : WaveState
    {
        /// <summary>
        /// Initializes a new instance of the RecordingState class.
        /// </summary>
        public RecordingState(AbstractContext context)
            : base(context)
        {
        }


        #region State Members

        public override void Enter()
        {
            // Record is disabled because recording is already running; this class also does not
            // override Record.
            Context.DigitalOrOfflineRecorderView.RecordEnabled = false;
            Context.DigitalOrOfflineRecorderView.RewindEnabled = true;
            Context.DigitalOrOfflineRecorderView.PlayEnabled = true;
            Context.DigitalOrOfflineRecorderView.StopEnabled = true;
            Context.DigitalOrOfflineRecorderView.ForwardEnabled = true;
            Context.DigitalOrOfflineRecorderView.HomeEnabled = true;
            Context.DigitalOrOfflineRecorderView.EndEnabled = true;
            Context.DigitalOrOfflineRecorderView.ToggleModeButtonEnabled = false;
            Context.DigitalOrOfflineRecorderView.MarkBeginButtonEnabled = false;
            Context.DigitalOrOfflineRecorderView.MarkEndButtonEnabled = false;
            Context.DigitalOrOfflineRecorderView.DeleteSelectionButtonEnabled = false;
            Context.DigitalOrOfflineRecorderView.UndoDeleteButtonEnabled = false;
            Context.DigitalOrOfflineRecorderController.StatusLabelState = ControlState.Record;
            // Clearing UndoDeletePossible in the model alongside disabling the undo button keeps
            // model and view agreeing that no deletion can be undone from here.
            Context.DigitalOrOfflineRecorderModel.UndoDeletePossible = false;
            // Begin -1 and end 0 reset the selection, so no earlier mark pair carries into the
            // recording.
            Context.DigitalOrOfflineRecorderView.BeginSelection = -1;
            Context.DigitalOrOfflineRecorderView.EndSelection = 0;
            Context.DigitalOrOfflineRecorderView.EraseToEndCheckBoxEnabled = false;
        }


        public override void Play(PlayEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMPlay();

            // PlayBeep is read from the shared TaskData instance on every event, so a change to it
            // applies to the next button press without re-entering the state.
            if (TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
        }


        public override void Stop(StopEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMStop();

            if (TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
        }


        /// <summary>
        /// Returning to standby goes through the controller's SMRecordStandBy; RecordStandbyState
        /// has no matching override.
        /// </summary>
        public override void RecordStandby(RecordStandbyEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMRecordStandBy();

            if (TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
        }


        public override void FastForward(FastForwardEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMForward();

            if (TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
        }


        public override void Rewind(RewindEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMRewind();

            if (TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
        }


        /// <summary>
        /// Unlike the transport handlers, a position change plays no beep; as in standby, transport
        /// is stopped before the new position is applied.
        /// </summary>
        public override void PostionChanged(PostionChangedEvent @event)
        {
            this.LogEvent(@event);
            Context.DigitalOrOfflineRecorderController.SMStop();
            Context.DigitalOrOfflineRecorderController.SMPosition(@event.newPostion);
        }

        #endregion // State Members
    }
}
