/*
 * Drives the recorder panel as a state machine. A single context instance holds the controller,
 * model and view, and each state's Enter sets which view controls are enabled and what the
 * controller's status label shows. NoWaveState switches every control off. WaveState chooses
 * record standby or stopped from the model, and it carries the marking, delete, undo and
 * recorder-state handlers that its subclasses share. The Stopped, Playing, Forward and Rewind
 * states pass user events on to SM-prefixed controller calls. Among these classes, CurrentState is
 * assigned only in Initialize, WaveState.Enter and DigitalOrOfflineStateChange.
 */
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder
{
    /// <summary>
    /// Every state here reaches the recorder only through this context's three properties. Each
    /// state gets them by casting the base class's abstractContext field.
    /// </summary>
    public class DigitalOrOfflineRecorderContext : AbstractContext
    {
        public static readonly object SyncRoot = new object ();
        /// <summary>
        /// Built on type initialisation, so the first state is entered before any controller, model
        /// or view is attached.
        /// </summary>
        public static readonly DigitalOrOfflineRecorderContext Instance = new DigitalOrOfflineRecorderContext ();

        /// <summary>
        /// Protected, so outside code goes through Instance. Initialize runs while the controller,
        /// model and view are all still null, and NoWaveState.Enter tolerates that.
        /// </summary>
        protected DigitalOrOfflineRecorderContext ()
        {
            Initialize ();
        }

        /// <summary>
        /// Public, so callers can reset the recorder later. Once a view and controller are
        /// attached, the reset disables every control and empties the status label.
        /// </summary>
        public void Initialize ()
        {
            // Resets to NoWaveState through the setter, so the current state exits and
            // interceptors run.
            CurrentState = new NoWaveState (this);
        }

        /// <summary>
        /// These three are set from outside after construction and read on every call. WaveState
        /// and its subclasses use them without null checks, so all three must be set before any of
        /// those states is entered.
        /// </summary>
        public DigitalOrOfflineRecorderController DigitalOrOfflineRecorderController { get; set; }

        public DigitalOrOfflineRecorderModel DigitalOrOfflineRecorderModel { get; set; }

        public DigitalOrOfflineRecorderView DigitalOrOfflineRecorderView { get; set; }
    }

    /// <summary>
    /// Entered first and on every Initialize. It has no event handlers of its own, only an Enter
    /// that switches all controls off.
    /// </summary>
    public class NoWaveState : AbstractApplicationState
    {

        public NoWaveState (AbstractContext context) : base (context) {}

        #region AbstractApplicationState Members
        public override void Enter ()
        {
            // Guarded because this Enter runs from the constructor, before the view and controller
            // are set.
            if (Context != null && Context.DigitalOrOfflineRecorderView != null)
            {
                // Each flag is forced off. Together with the empty status label, this leaves the
                // panel inactive until a WaveState is entered.
                Context.DigitalOrOfflineRecorderView.RecordEnabled = false;
                Context.DigitalOrOfflineRecorderView.RewindEnabled = false;
                Context.DigitalOrOfflineRecorderView.PlayEnabled = false;
                Context.DigitalOrOfflineRecorderView.StopEnabled = false;
                Context.DigitalOrOfflineRecorderView.ForwardEnabled = false;
                Context.DigitalOrOfflineRecorderView.HomeEnabled = false;
                Context.DigitalOrOfflineRecorderView.EndEnabled = false;
                Context.DigitalOrOfflineRecorderView.ToggleModeButtonEnabled = false;
                Context.DigitalOrOfflineRecorderView.MarkBeginButtonEnabled = false;
                Context.DigitalOrOfflineRecorderView.MarkEndButtonEnabled = false;
                Context.DigitalOrOfflineRecorderView.DeleteSelectionButtonEnabled = false;
                Context.DigitalOrOfflineRecorderView.UndoDeleteButtonEnabled = false;
                // Only the view is null-checked. A view set without a controller fails here.
                Context.DigitalOrOfflineRecorderController.StatusLabelState = Interactive.ControlState.Empty;
                Context.DigitalOrOfflineRecorderView.EraseToEndCheckBoxEnabled = false;
            }
        }

        public DigitalOrOfflineRecorderContext Context
        {
            // This is a cast, not a conversion. The state must be built with a
            // DigitalOrOfflineRecorderContext, or reading Context throws InvalidCastException.
            get { return (DigitalOrOfflineRecorderContext) abstractContext; }
        }
        #endregion
    }
    /// <summary>
    /// A dispatching state: its Enter picks a concrete state at once, and subclasses handle
    /// recorder events.
    /// </summary>
    public class WaveState : AbstractApplicationState
    {
        public WaveState (AbstractContext context) : base (context){}

        public DigitalOrOfflineRecorderContext Context
        {
            get
            {
                return (DigitalOrOfflineRecorderContext) abstractContext;
            }
        }

        #region AbstractApplicationState Members

        /// <summary>
        /// All the subclasses below override Enter, so this choice runs only when a plain WaveState
        /// is made current. The assignment re-enters the CurrentState setter: this WaveState exits,
        /// the chosen state's Enter completes, and only then does control return here.
        /// </summary>
        public override void Enter ()
        {
            // An empty recording that may be changed starts in record standby. Anything else,
            // including an empty read-only one, starts stopped.
            if(Context.DigitalOrOfflineRecorderModel.WaveLength == 0 && !Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                // Example: WaveLength 0 with ReadOnly false gives RecordStandbyState. WaveLength 0
                // with ReadOnly true, or WaveLength 5000 with either ReadOnly value, gives
                // StoppedState.
                Context.CurrentState =  FlyweightStateFactory<RecordStandbyState> .GetFlyweight (Context);
            }
            else
            {
                Context.CurrentState =  FlyweightStateFactory<StoppedState> .GetFlyweight (Context);
            }
            // Runs after the nested transition has finished the chosen state's Enter, so these
            // deletion button settings are final.
            ManageDeletionButtons ();
        }

        /// <summary>
        /// Selection rules: BeginSelection -1 means no start mark and EndSelection 0 means no end
        /// mark. Begin 1200 with end 3400 enables delete; begin 1200 with end 1200 does not.
        /// </summary>
        protected void ManageDeletionButtons()
        {
            // With ReadOnly true, all four buttons end up disabled whatever the marks are.
            Context.DigitalOrOfflineRecorderView.MarkBeginButtonEnabled =
                !Context.DigitalOrOfflineRecorderModel.ReadOnly;
            Context.DigitalOrOfflineRecorderView.MarkEndButtonEnabled =
                !Context.DigitalOrOfflineRecorderModel.ReadOnly && Context.DigitalOrOfflineRecorderView.BeginSelection != -1;
            // With no marks, BeginSelection is -1 and EndSelection is 0, and the comparison alone
            // would pass (0 > -1). The separate EndSelection != 0 test is what keeps delete
            // disabled in that case.
            Context.DigitalOrOfflineRecorderView.DeleteSelectionButtonEnabled =
                !Context.DigitalOrOfflineRecorderModel.ReadOnly && Context.DigitalOrOfflineRecorderView.EndSelection != 0 &&
                    Context.DigitalOrOfflineRecorderView.EndSelection > Context.DigitalOrOfflineRecorderView.BeginSelection;
            // UndoDeletePossible is set by DeleteDigitalOrOfflineEnd and cleared by
            // UndoDeleteDigitalOrOfflineEnd, so this button follows the model flag rather than the
            // marks.
            Context.DigitalOrOfflineRecorderView.UndoDeleteButtonEnabled =
                !Context.DigitalOrOfflineRecorderModel.ReadOnly && Context.DigitalOrOfflineRecorderModel.
                UndoDeletePossible;
        }

        /// <summary>
        /// None of the subclasses overrides this, so it applies in every WaveState. Position 0 is a
        /// valid start, because only -1 means no mark.
        /// </summary>
        public override void MarkDigitalOrOfflineBegin (MarkDigitalOrOfflineBeginArgument @event)
        {
            LogEvent (@event);
            // Setting a new start mark clears any end mark, so an earlier range cannot be deleted
            // against the new start.
            Context.DigitalOrOfflineRecorderView.BeginSelection = Context.DigitalOrOfflineRecorderModel.WavePostion;
            Context.DigitalOrOfflineRecorderView.MarkEndButtonEnabled = true;
            Context.DigitalOrOfflineRecorderView.EndSelection = 0;
        }

        /// <summary>
        /// Example: with BeginSelection 1200, a position of 900 or 1200 changes nothing. A position
        /// of 3400 sets EndSelection to 3400 and enables delete.
        /// </summary>
        public override void MarkDigitalOrOfflineEnd (MarkDigitalOrOfflineEndArgument @event)
        {
            // The end must lie after the start mark. Marking at or before it is ignored and leaves
            // the previous end in place.
            if (Context.DigitalOrOfflineRecorderView.BeginSelection != -1 &&
                Context.DigitalOrOfflineRecorderModel.WavePostion > Context.DigitalOrOfflineRecorderView.BeginSelection)
            {
                Context.DigitalOrOfflineRecorderView.EndSelection = Context.DigitalOrOfflineRecorderModel.WavePostion;
                Context.DigitalOrOfflineRecorderView.DeleteSelectionButtonEnabled = true;
            }
        }

        public override void DeleteDigitalOrOfflineEnd (DeleteDigitalOrOfflineEndArgument @event)
        {
            LogEvent (@event);
            // The same check runs again at delete time, since the buttons may be out of step with
            // the marks.
            if (Context.DigitalOrOfflineRecorderView.BeginSelection != -1 &&
                Context.DigitalOrOfflineRecorderView.EndSelection > Context.DigitalOrOfflineRecorderView.BeginSelection)
            {
                // The controller receives the range exactly as the view holds it. The marks are
                // reset afterwards, so the same range cannot be sent twice.
                Context.DigitalOrOfflineRecorderController.DeleteSelection (
                    Context.DigitalOrOfflineRecorderView.BeginSelection,
                    Context.DigitalOrOfflineRecorderView.EndSelection);

                // -1 and 0 are the no-mark values that ManageDeletionButtons and the mark handlers
                // test for.
                Context.DigitalOrOfflineRecorderView.BeginSelection = -1;
                Context.DigitalOrOfflineRecorderView.EndSelection = 0;

                // Only the latest deletion can be undone: a second delete replaces the undo
                // target.
                Context.DigitalOrOfflineRecorderModel.UndoDeletePossible = true;

                // Mark end is switched off because the start mark is gone. Delete stays off until
                // new marks are set.
                Context.DigitalOrOfflineRecorderView.UndoDeleteButtonEnabled = true;
                Context.DigitalOrOfflineRecorderView.DeleteSelectionButtonEnabled = false;
                Context.DigitalOrOfflineRecorderView.MarkEndButtonEnabled = false;
            }
        }

        public override void DigitalOrOfflineStateChange (DigitalOrOfflineStateChangeArgument @event)
        {
            LogEvent (@event);
            // Follows the recorder's reported state. The state object changes first, then the
            // microphone state that SpeechMike uses for its key lookups. Unlisted states change
            // nothing.
            switch (@event.NewState)
            {
                // The new state's Enter runs inside the assignment, so its control settings and
                // status label are in place before SpeechMikeState changes. Example: a
                // record_standby report gives RecordStandbyState and ControlState.RecordStandby.
                case SMAUDIOLib.SmXAudioState.fast_forward:
                    Context.CurrentState = FlyweightStateFactory<ForwardState>.GetFlyweight(Context);
                    Context.DigitalOrOfflineRecorderController.SpeechMikeState = Interactive.ControlState.FastForward;
                    break;
                case SMAUDIOLib.SmXAudioState.fast_rewind:
                    Context.CurrentState = FlyweightStateFactory<RewindState>.GetFlyweight(Context);
                    Context.DigitalOrOfflineRecorderController.SpeechMikeState = Interactive.ControlState.FastRewind;
                    break;
                case SMAUDIOLib.SmXAudioState.play:
                    Context.CurrentState = FlyweightStateFactory<PlayingState>.GetFlyweight(Context);
                    Context.DigitalOrOfflineRecorderController.SpeechMikeState = Interactive.ControlState.Play;
                    break;
                case SMAUDIOLib.SmXAudioState.record:
                    Context.CurrentState = FlyweightStateFactory<RecordingState>.GetFlyweight(Context);
                    Context.DigitalOrOfflineRecorderController.SpeechMikeState = Interactive.ControlState.Record;
                    break;
                case SMAUDIOLib.SmXAudioState.record_standby:
                    Context.CurrentState = FlyweightStateFactory<RecordStandbyState>.GetFlyweight(Context);
                    Context.DigitalOrOfflineRecorderController.SpeechMikeState = Interactive.ControlState.RecordStandby;
                    break;
                case SMAUDIOLib.SmXAudioState.stop:
                    Context.CurrentState = FlyweightStateFactory<StoppedState>.GetFlyweight(Context);
                    Context.DigitalOrOfflineRecorderController.SpeechMikeState = Interactive.ControlState.Stop;
                    break;
            }
        }

        public override void UndoDeleteDigitalOrOfflineEnd(UndoDeleteDigitalOrOfflineEndArgument @event)
        {
            LogEvent(@event);
            // Undo works once per delete and clears both marks.
            if(Context.DigitalOrOfflineRecorderModel.UndoDeletePossible)
            {
                // The controller is asked to undo the latest deletion. The marks are then reset,
                // just as after a delete.
                Context.DigitalOrOfflineRecorderController.UndoLastDelete();

                Context.DigitalOrOfflineRecorderView.BeginSelection = -1;
                Context.DigitalOrOfflineRecorderView.EndSelection = 0;

                // Clearing the flag makes a second undo request do nothing until another delete
                // sets it again.
                Context.DigitalOrOfflineRecorderModel.UndoDeletePossible = false;

                // The delete button is left as it was here. With both marks cleared, the next
                // ManageDeletionButtons call disables it.
                Context.DigitalOrOfflineRecorderView.UndoDeleteButtonEnabled = false;
            }
        }
        #endregion
    }
    /// <summary>
    /// Stopped is the only state that allows moving the position without stopping first and
    /// toggling insert mode.
    /// </summary>
    public class StoppedState : WaveState
    {
        public StoppedState (AbstractContext context) : base (context){}

        public override void Enter ()
        {
            // Read-only recordings keep record and insert mode toggling disabled, and the handlers
            // below check this again.
            Context.DigitalOrOfflineRecorderView.RecordEnabled = !Context.DigitalOrOfflineRecorderModel.ReadOnly;
            Context.DigitalOrOfflineRecorderView.RewindEnabled = true;
            Context.DigitalOrOfflineRecorderView.PlayEnabled = true;
            Context.DigitalOrOfflineRecorderView.StopEnabled = true;
            Context.DigitalOrOfflineRecorderView.ForwardEnabled = true;
            Context.DigitalOrOfflineRecorderView.HomeEnabled = true;
            Context.DigitalOrOfflineRecorderView.EndEnabled = true;
            // Only in this state does mode toggling follow ReadOnly; the moving states always
            // disable it.
            Context.DigitalOrOfflineRecorderView.ToggleModeButtonEnabled = !Context.DigitalOrOfflineRecorderModel.ReadOnly;
            Context.DigitalOrOfflineRecorderController.StatusLabelState = Interactive.ControlState.Stop;
            // Erase-to-end can be changed only while stopped; the moving states disable it.
            Context.DigitalOrOfflineRecorderView.EraseToEndCheckBoxEnabled = true;
            // Runs last, so the deletion buttons reflect the current marks and read-only flag
            // rather than an earlier state's settings.
            ManageDeletionButtons ();
        }

        /// <summary>
        /// This handler, like the other SM-prefixed calls, does not change CurrentState; that
        /// happens in DigitalOrOfflineStateChange.
        /// </summary>
        public override void Play (PlayEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMPlay();
        }

        public override void Record (RecordEvent @event)
        {
            LogEvent (@event);
            if (!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMRecord ();
            }
        }

        public override void RecordStandby (RecordStandbyEvent @event)
        {
            LogEvent (@event);
            if (!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMRecordStandBy ();
            }
        }

        public override void FastForward (FastForwardEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMForward ();
        }

        public override void Rewind (RewindEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMRewind ();
        }

        /// <summary>
        /// The new position is passed on directly. No stop is issued first, and newPostion is not
        /// range-checked here.
        /// </summary>
        public override void PostionChanged (PostionChangedEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMPosition (@event.newPostion);
        }

        /// <summary>
        /// Among these states, only StoppedState overrides InsertModeChange, so the others leave it
        /// to the base class.
        /// </summary>
        public override void InsertModeChange (InsertModeChangeArgument @event)
        {
            LogEvent (@event);
            if (!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMTogleInsertMode ();
            }
        }
    }

    /// <summary>
    /// Uses the same controls as StoppedState, except that insert-mode toggling and erase-to-end
    /// are disabled. It has no Play handler of its own, so a repeated play request goes to the base
    /// class.
    /// </summary>
    public class PlayingState : WaveState
    {
        public PlayingState (AbstractContext context) : base (context){}

        #region AbstractApplicationState Members

        public override void Enter ()
        {
            // RecordEnabled follows ReadOnly in all four wave states.
            Context.DigitalOrOfflineRecorderView.RecordEnabled = !Context.DigitalOrOfflineRecorderModel.ReadOnly;
            Context.DigitalOrOfflineRecorderView.RewindEnabled = true;
            Context.DigitalOrOfflineRecorderView.PlayEnabled = true;
            Context.DigitalOrOfflineRecorderView.StopEnabled = true;
            Context.DigitalOrOfflineRecorderView.ForwardEnabled = true;
            Context.DigitalOrOfflineRecorderView.HomeEnabled = true;
            Context.DigitalOrOfflineRecorderView.EndEnabled = true;
            Context.DigitalOrOfflineRecorderView.ToggleModeButtonEnabled = false;
            Context.DigitalOrOfflineRecorderController.StatusLabelState = Interactive.ControlState.Play;
            Context.DigitalOrOfflineRecorderView.EraseToEndCheckBoxEnabled = false;
            ManageDeletionButtons ();
        }

        /// <summary>
        /// Recording can start straight from playback, with the same read-only check as
        /// StoppedState.
        /// </summary>
        public override void Record (RecordEvent @event)
        {
            LogEvent (@event);
            if (!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMRecord ();
            }
        }

        /// <summary>
        /// Each moving state handles Stop, but StoppedState does not override it.
        /// </summary>
        public override void Stop (StopEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMStop ();
        }

        public override void RecordStandby (RecordStandbyEvent @event)
        {
            LogEvent (@event);
            if (!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMRecordStandBy ();
            }
        }

        public override void FastForward (FastForwardEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMForward ();
        }

        public override void Rewind (RewindEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMRewind ();
        }

        /// <summary>
        /// Playback is stopped before the position moves, and is not restarted.
        /// </summary>
        public override void PostionChanged (PostionChangedEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMStop ();
            Context.DigitalOrOfflineRecorderController.SMPosition (@event.newPostion);
        }

        #endregion
    }

    /// <summary>
    /// Uses the same controls as PlayingState, with a FastForward status label. FastForward is not
    /// overridden here, so a second forward request goes to the base class.
    /// </summary>
    public class ForwardState : WaveState
    {
        public ForwardState (AbstractContext context) : base (context){}

        #region AbstractApplicationState Members

        public override void Enter ()
        {
            Context.DigitalOrOfflineRecorderView.RecordEnabled = !Context.DigitalOrOfflineRecorderModel.ReadOnly;
            Context.DigitalOrOfflineRecorderView.RewindEnabled = true;
            Context.DigitalOrOfflineRecorderView.PlayEnabled = true;
            Context.DigitalOrOfflineRecorderView.StopEnabled = true;
            Context.DigitalOrOfflineRecorderView.ForwardEnabled = true;
            Context.DigitalOrOfflineRecorderView.HomeEnabled = true;
            Context.DigitalOrOfflineRecorderView.EndEnabled = true;
            Context.DigitalOrOfflineRecorderView.ToggleModeButtonEnabled = false;
            Context.DigitalOrOfflineRecorderController.StatusLabelState = Interactive.ControlState.FastForward;
            Context.DigitalOrOfflineRecorderView.EraseToEndCheckBoxEnabled = false;
            ManageDeletionButtons();
        }

        /// <summary>
        /// Switching from forward to play goes to the controller directly, without a stop first.
        /// </summary>
        public override void Play (PlayEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMPlay();
        }

        public override void Record (RecordEvent @event)
        {
            LogEvent (@event);
            if(!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMRecord ();
            }
        }

        public override void Stop (StopEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMStop();  
        }

        public override void RecordStandby (RecordStandbyEvent @event)
        {
            LogEvent (@event);
            if (!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMRecordStandBy ();
            }
        }

        public override void Rewind (RewindEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMRewind ();
        }

        public override void PostionChanged (PostionChangedEvent @event)
        {
            LogEvent (@event);
            // The same stop-then-seek order as playing and rewinding.
            Context.DigitalOrOfflineRecorderController.SMStop ();
            Context.DigitalOrOfflineRecorderController.SMPosition (@event.newPostion);
        }

        #endregion
    }

    /// <summary>
    /// The counterpart of ForwardState, with a FastRewind status label. Here Rewind is the event
    /// left to the base class.
    /// </summary>
    public class RewindState : WaveState
    {
        public RewindState (AbstractContext context) : base (context){}

        public override void Enter ()
        {
            Context.DigitalOrOfflineRecorderView.RecordEnabled = !Context.DigitalOrOfflineRecorderModel.ReadOnly;
            Context.DigitalOrOfflineRecorderView.RewindEnabled = true;
            Context.DigitalOrOfflineRecorderView.PlayEnabled = true;
            Context.DigitalOrOfflineRecorderView.StopEnabled = true;
            Context.DigitalOrOfflineRecorderView.ForwardEnabled = true;
            Context.DigitalOrOfflineRecorderView.HomeEnabled = true;
            Context.DigitalOrOfflineRecorderView.EndEnabled = true;
            Context.DigitalOrOfflineRecorderView.ToggleModeButtonEnabled = false;
            Context.DigitalOrOfflineRecorderController.StatusLabelState = Interactive.ControlState.FastRewind;
            Context.DigitalOrOfflineRecorderView.EraseToEndCheckBoxEnabled = false;
            ManageDeletionButtons ();
        }

        public override void Play (PlayEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMPlay ();
        }

        public override void Record (RecordEvent @event)
        {
            LogEvent (@event);
            if (!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMRecord ();
            }
        }

        public override void Stop (StopEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMStop ();
        }

        public override void RecordStandby (RecordStandbyEvent @event)
        {
            LogEvent (@event);
            if (!Context.DigitalOrOfflineRecorderModel.ReadOnly)
            {
                Context.DigitalOrOfflineRecorderController.SMRecordStandBy ();
            }
        }

        public override void FastForward (FastForwardEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMForward ();
        }

        /// <summary>
        /// Stops before seeking, and rewinding does not resume after the move.
        /// </summary>
        public override void PostionChanged (PostionChangedEvent @event)
        {
            LogEvent (@event);
            Context.DigitalOrOfflineRecorderController.SMStop ();
            Context.DigitalOrOfflineRecorderController.SMPosition (@event.newPostion);
        }
    }
}
