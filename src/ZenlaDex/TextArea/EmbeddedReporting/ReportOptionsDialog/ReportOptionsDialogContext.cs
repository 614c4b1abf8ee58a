/*
 * Runs the report options dialog as a state machine. Its one context holds a concurrent state made
 * of two sub-states: one for new versus existing report and dictation mode, one for data
 * completeness. Dialog events reach the concurrent state, which hands each event to both
 * sub-states. Each sub-state ignores the event, calls the dialog controller, or replaces itself.
 * Replacing a sub-state builds a fresh concurrent state that keeps the other sub-state, so code
 * must reread Context.ReportOptionsCurrentState after every transition. Enter methods ask the
 * controller and the embedded reporting model which more specific state to pick, and the leaf
 * states override Enter so the choice is not made again.
 */
using System;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog
{
	/// <summary>
	/// Singleton context for the report options dialog; its current state is always expected to be
	/// a ReportOptionsConcurrentState, otherwise the cast in the getter throws.
	/// </summary>
	internal class ReportOptionsDialogContext : ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.AbstractContext
    {
        /// <summary>
        /// The one context shared by every state here; each state reaches the controller and the
        /// current state through it.
        /// </summary>
        public static readonly ReportOptionsDialogContext Instance = new ReportOptionsDialogContext();

        /// <summary>
        /// Must be assigned before any state's Enter or event handler runs, since nearly every
        /// state calls into it without a null check.
        /// </summary>
        public ReportOptionsDialogController Controller { get; set; }
        public ReportOptionsConcurrentState ReportOptionsCurrentState
        {
            // Reads the base context's current state, so after a sub-state setter this returns the
            // newly built concurrent state, not the instance whose setter was called.
            get { return (ReportOptionsConcurrentState)CurrentState; }
            set { CurrentState = value; }
        }
    }

    /// <summary>
    /// Runs two sub-states side by side: index 0 tracks new versus existing report and index 1
    /// tracks complete versus incomplete data.
    /// </summary>
    internal class ReportOptionsConcurrentState : ConcurrentState
    {
        /// <summary>
        /// The order of the two arguments fixes their indices: new/existing at 0 and completeness
        /// at 1. The getters below rely on that order.
        /// </summary>
        public ReportOptionsConcurrentState(ReportOptionsDialogContext context, NewExistingState newExistingState, CompleteIncompleteState completeIncompleteState)
            : base(context, newExistingState, completeIncompleteState)
        {
        }

        public NewExistingState NewExistingState
        {
            get
            {
                // The cast throws if index 0 holds anything but a NewExistingState or a subclass.
                return (NewExistingState)concurrentStates[0];
            }
            set
            {
                // Null is rejected before anything is built, so a null assignment leaves the
                // current state unchanged.
                if(value == null)
                {
                    throw new ArgumentNullException("NewExistingState can not be null.");
                }
                // States are treated as immutable: setting one sub-state builds a new concurrent
                // state that keeps the other one, and replaces the context's current state.
                abstractContext.CurrentState = new ReportOptionsConcurrentState(Context, value, CompleteIncompleteState);
            }
        }

        public CompleteIncompleteState CompleteIncompleteState
        {
            get
            {
                return (CompleteIncompleteState)concurrentStates[1];
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("CompleteIncompleteState can not be null.");
                }
                // The kept new/existing sub-state is read from this instance. Callers should
                // therefore go through Context.ReportOptionsCurrentState, the latest instance, or
                // a newer new/existing sub-state could be dropped.
                abstractContext.CurrentState = new ReportOptionsConcurrentState(Context, NewExistingState, value);
            }
        }

        public ReportOptionsDialogContext Context
        {
            get
            {
                return (ReportOptionsDialogContext)abstractContext;
            }
        }

		#region Events Handling

        public override void Ok(OkEvent @event)
        {
            // Every event is forwarded to both sub-states in order, new/existing first, so each
            // sub-state reacts only to events it overrides.
            foreach (AbstractApplicationState aas in ConcurrentStates)
            {
                // The loop walks the sub-states held by this instance. If the first handler
                // replaces the context's current state, the second call still goes to this
                // instance's old completeness sub-state, not to its replacement.
                aas.Ok(@event);
            }
        }

        public override void Cancel(CancelEvent @event)
        {
            foreach (AbstractApplicationState aas in ConcurrentStates)
            {
                aas.Cancel(@event);
            }
        }

        /// <summary>
        /// In this file only NewExistingState handles InvertColors, and every new and existing
        /// report state inherits that handler.
        /// </summary>
        public override void InvertColors(InvertColorsArgument @event)
        {
            foreach (AbstractApplicationState aas in ConcurrentStates)
            {
                aas.InvertColors(@event);
            }
        }

        public override void ModifyData(ModifyDataEvent @event)
        {
            foreach (AbstractApplicationState aas in ConcurrentStates)
            {
                aas.ModifyData(@event);
            }
        }
        
        public override void ChangeDictationModeSelection(ChangeDictationModeSelectionArguments @event)
        {
            foreach (AbstractApplicationState aas in ConcurrentStates)
            {
                aas.ChangeDictationModeSelection(@event);
            }
        }

        /// <summary>
        /// StickyPriority is overridden only by the online, digital and offline new-report states;
        /// typed, wizard and existing report states leave it to the base behavior.
        /// </summary>
        public override void StickyPriority(StickyPriorityArgument @event)
        {
            foreach (AbstractApplicationState aas in ConcurrentStates)
            {
                aas.StickyPriority(@event);
            }
        }

        public override void ModifyExamSelection(ModifyExamSelectionArgument @event)
        {
            foreach (AbstractApplicationState aas in ConcurrentStates)
            {
                aas.ModifyExamSelection(@event);
            }
        }

        /// <summary>
        /// Normal is overridden only in SameExamsSelectedState, so it is acted on only when data is
        /// complete and the same exams are selected.
        /// </summary>
        public override void Normal(NormalArgument @event)
        {
            foreach (AbstractApplicationState aas in ConcurrentStates)
            {
                aas.Normal(@event);
            }
        }

		#endregion Events Handling
    }

    /// <summary>
    /// Gives every sub-state typed access to the dialog context, plus empty Enter and Exit, so
    /// subclasses override only the transitions they need.
    /// </summary>
    internal abstract class ReportOptionsState : AbstractApplicationState
    {
        public ReportOptionsState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public ReportOptionsDialogContext Context
        {
            get
            {
                return (ReportOptionsDialogContext)abstractContext;
            }
        }

        public override void Enter()
        {
        }

        public override void Exit()
        {
        }
    }

    /// <summary>
    /// Its event overrides only log, so controller calls such as DataModified are not made while
    /// this state is current.
    /// </summary>
    internal class ReportOptionsInitializingState : ReportOptionsState
    {
        public ReportOptionsInitializingState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
        }

        /// <summary>
        /// Filling the dialog (its lists, its dictation mode) raises the view's change events: nothing the user modified yet.
        /// </summary>
        public override void ModifyData(ModifyDataEvent @event)
        {
            LogEvent(@event);
        }

        public override void ChangeDictationModeSelection(ChangeDictationModeSelectionArguments @event)
        {
            LogEvent(@event);
        }
    }

    internal class NewExistingState : ReportOptionsState
    {
        public NewExistingState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Entering this picks NewReportState or ExistingReportState; their own Enter then refines
        /// further, so one assignment can set off a chain of transitions.
        /// </summary>
        public override void Enter()
        {
            // The controller decides whether the dialog is for a new dictation. The answer picks
            // the branch, and the chosen state's own Enter then picks the mode.
            if (Context.Controller.CheckDictationNew())
            {
                // A fresh instance each time, while the mode-specific states chosen next come from
                // the flyweight factory.
                Context.ReportOptionsCurrentState.NewExistingState = new NewReportState(Context);
            }
            else
            {
                Context.ReportOptionsCurrentState.NewExistingState = new ExistingReportState(Context);
            }
        }

		#region Events Handling
        public override void InvertColors(InvertColorsArgument @event)
        {
            LogEvent(@event);
            Context.Controller.InvertColors();
        }
		#endregion Events Handling
    }

    internal class NewReportState : NewExistingState
    {
        public NewReportState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            Console.WriteLine("Enter");
            // Runs before the mode choice, so the general new-report setup comes before the
            // mode-specific Enter of the state chosen below.
            Context.Controller.EnterNewState();
            // The audio wizard check comes before the dictation mode, forcing typed-only reporting
            // whatever mode is selected.
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.NeedToRunAudioWizard)
            {
                Context.ReportOptionsCurrentState.NewExistingState = FlyweightStateFactory<NeedToRunAudioWizardNewState>.GetFlyweight(Context);
            }
            else
            {
                switch (Context.Controller.SelectedDictationMode)
                {
                    // Each case installs a leaf state whose Enter makes one controller call and
                    // does not switch again.
                    case Clinical.Data.DictationMode.Online:
                        Context.ReportOptionsCurrentState.NewExistingState = FlyweightStateFactory<OnlineNewState>.GetFlyweight(Context);
                        break;
                    case Clinical.Data.DictationMode.Digital:
                        Context.ReportOptionsCurrentState.NewExistingState = FlyweightStateFactory<DigitalNewState>.GetFlyweight(Context);
                        break;
                    case Clinical.Data.DictationMode.Offline:
                        Context.ReportOptionsCurrentState.NewExistingState = FlyweightStateFactory<OfflineNewState>.GetFlyweight(Context);
                        break;
                    // Undefined and any unlisted mode fall back to typed reporting.
                    case Clinical.Data.DictationMode.Undefined:
                    case Clinical.Data.DictationMode.Typed:
                    default:
                        Context.ReportOptionsCurrentState.NewExistingState = FlyweightStateFactory<TypedNewState>.GetFlyweight(Context);
                        break;
                }
            }

        }

		#region Events Handling
        /// <summary>
        /// NewReportState and its mode subclasses only log data changes; completeness is rechecked
        /// by the other sub-state's ModifyData.
        /// </summary>
        public override void ModifyData(ModifyDataEvent @event)
        {
            LogEvent(@event);
            //Nothing to do;
        }

        /// <summary>
        /// A new mode selection re-enters NewReportState, picking the mode-specific state again,
        /// then re-checks data completeness.
        /// </summary>
        public override void ChangeDictationModeSelection(ChangeDictationModeSelectionArguments @event)
        {
            LogEvent(@event);
            // Flyweights are shared per context, so these state objects must not hold
            // per-transition data.
            Context.ReportOptionsCurrentState.NewExistingState = FlyweightStateFactory<NewReportState>.GetFlyweight(Context);
            // Read again through the context, so the completeness sub-state is replaced on the
            // concurrent state that already holds the NewReportState from the line above.
            Context.ReportOptionsCurrentState.CompleteIncompleteState = FlyweightStateFactory<CompleteIncompleteState>.GetFlyweight(Context);
        }
		#endregion Events Handling
    }

    internal class OnlineNewState : NewReportState
    {
        public OnlineNewState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Overriding Enter without calling the base keeps NewReportState's selection from running
        /// again, which would otherwise reassign this same mode state on every entry.
        /// </summary>
        public override void Enter()
        {
            Context.Controller.EnterNewOnlineState();
        }
		#region Events Handling
        public override void StickyPriority(StickyPriorityArgument @event)
        {
            LogEvent(@event);
            Context.Controller.ToggleStickyPriority();
        }
		#endregion Events Handling
    }

    internal class TypedNewState : NewReportState
    {
        public TypedNewState(ReportOptionsDialogContext context) : base(context)
        {
        }

        public override void Enter()
        {
            // One controller call and no further transition, which ends the chain
            // NewReportState.Enter starts for the typed, undefined and unlisted modes.
            Context.Controller.EnterNewTypedState();
        }
    }

    internal class NeedToRunAudioWizardNewState : TypedNewState
    {
        public NeedToRunAudioWizardNewState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // Replaces the parent's Enter, so EnterNewTypedState is not called when the audio
            // wizard must run.
            Context.Controller.AllowOnlyTypedReporting();
        }

		#region Events Handling
        /// <summary>
        /// Left empty so the typed-only restriction can't be undone by picking another mode.
        /// </summary>
        public override void ChangeDictationModeSelection(ChangeDictationModeSelectionArguments @event)
        {
            //nothing
        }
		#endregion Events Handling
    }

    internal class DigitalNewState : NewReportState
    {
        public DigitalNewState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            Context.Controller.EnterNewDigitalState();
        }
		#region Events Handling
        public override void StickyPriority(StickyPriorityArgument @event)
        {
            LogEvent(@event);
            Context.Controller.ToggleStickyPriority();
        }
		#endregion Events Handling
    }

    internal class OfflineNewState : NewReportState
    {
        public OfflineNewState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            Context.Controller.EnterNewOfflineState();
        }
		#region Events Handling
        public override void StickyPriority(StickyPriorityArgument @event)
        {
            LogEvent(@event);
            Context.Controller.ToggleStickyPriority();
        }
		#endregion Events Handling
    }

    internal class ExistingReportState : NewExistingState
    {
        public ExistingReportState(ReportOptionsDialogContext context) : base(context)
        {
        }

        public override void Enter()
        {
            // As in the new-report branch, the general existing-report setup runs before the
            // wizard check and the mode choice.
            Context.Controller.EnterExistingState();
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.NeedToRunAudioWizard)
            {
                Context.ReportOptionsCurrentState.NewExistingState = FlyweightStateFactory<NeedToRunAudioWizardExistingState>.GetFlyweight(Context);
            }
            else
            {
                // Here Undefined has no case, so the state stays ExistingReportState, unlike the
                // new-report branch that falls back to typed.
                switch (Context.Controller.SelectedDictationMode)
                {
                    case Clinical.Data.DictationMode.Online:
                        // Existing-report mode states are created fresh here rather than taken
                        // from the flyweight factory, and none of them handles StickyPriority.
                        Context.ReportOptionsCurrentState.NewExistingState = new OnlineExistingState(Context);
                        break;
                    case Clinical.Data.DictationMode.Offline:
                        Context.ReportOptionsCurrentState.NewExistingState = new OfflineExistingState(Context);
                        break;
                    case Clinical.Data.DictationMode.Typed:
                        Context.ReportOptionsCurrentState.NewExistingState = new TypedExistingState(Context);
                        break;
                    case Clinical.Data.DictationMode.Digital:
                        Context.ReportOptionsCurrentState.NewExistingState = new DigitalExistingState(Context);
                        break;
                }
            }

            
        }
    }

    internal class OnlineExistingState : ExistingReportState
    {
        public OnlineExistingState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // Each existing-report leaf overrides Enter with a single controller call, so
            // ExistingReportState's selection is not repeated.
            Context.Controller.EnterExistingOnlineState();
        }
    }

    internal class OfflineExistingState : ExistingReportState
    {
        public OfflineExistingState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            Context.Controller.EnterExistingOfflineState();
        }
    }

    internal class TypedExistingState : ExistingReportState
    {
        public TypedExistingState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            Context.Controller.EnterExistingTypedState();
        }
    }

    internal class NeedToRunAudioWizardExistingState : TypedExistingState
    {
        public NeedToRunAudioWizardExistingState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // Same typed-only restriction as for new reports; the empty handler below keeps a mode
            // change from lifting it.
            Context.Controller.AllowOnlyTypedReporting();
        }

		#region Events Handling
        public override void ChangeDictationModeSelection(ChangeDictationModeSelectionArguments @event)
        {
            //nothing
        }
		#endregion Events Handling
    }

    internal class DigitalExistingState : ExistingReportState
    {
        public DigitalExistingState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            Context.Controller.EnterExistingDigitalState();
        }
    }

    /// <summary>
    /// Re-checks completeness on every data or exam change and replaces itself with
    /// DataCompleteState or DataIncompleteState.
    /// </summary>
    internal class CompleteIncompleteState : ReportOptionsState
    {
        public CompleteIncompleteState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // Entering this base state replaces it at once with DataCompleteState or
            // DataIncompleteState, based on the controller's check.
            CheckOnCompleteIncompleteState();
        }

		#region Events Handling

        /// <summary>
        /// Cancel is handled here, so every completeness sub-state inherits it; Ok is handled only
        /// in DataCompleteState, so an incomplete form ignores Ok.
        /// </summary>
        public override void Cancel(CancelEvent @event)
        {
            LogEvent(@event);
            // Passes on the original sender and event args, so the controller's click handler runs
            // as it would for a direct button click.
            Context.Controller.ButtonCancelOnClick(@event.Sender, @event.EventArgs);           
        }

        public override void ModifyData(ModifyDataEvent @event)
        {
            LogEvent(@event);
            
            // The controller records the change first, so the completeness check that follows sees
            // the modified data.
            Context.Controller.DataModified(@event.Sender, @event.EventArgs);
            CheckOnCompleteIncompleteState();
        }

        public override void ModifyExamSelection(ModifyExamSelectionArgument @event)
        {
            LogEvent(@event);

            // Same order as ModifyData: update the exam selection, then recheck.
            Context.Controller.ExamSelectionModified(@event.Sender, @event.EventArgs);
            CheckOnCompleteIncompleteState();
        }
        #endregion Events Handling

        private void CheckOnCompleteIncompleteState()
        {
            // Example: when CheckDataComplete returns false, a DataIncompleteState is installed.
            // Its Enter calls EnterIncompleteState, and Ok goes unhandled until a later change
            // makes the check return true.
            if (Context.Controller.CheckDataComplete())
            {
                // A new instance per check, so even a recheck that stays complete enters
                // DataCompleteState again and repeats its exam split.
                Context.ReportOptionsCurrentState.CompleteIncompleteState = new DataCompleteState(Context);
            }
            else
            {
                Context.ReportOptionsCurrentState.CompleteIncompleteState = new DataIncompleteState(Context);
            }
        }
    }

    internal class DataCompleteState : CompleteIncompleteState
    {
        public DataCompleteState(ReportOptionsDialogContext context) : base(context)
        {
        }

        /// <summary>
        /// Complete data is split further by whether the same exams are selected; only
        /// SameExamsSelectedState reacts to Normal.
        /// </summary>
        public override void Enter()
        {
            // Subclasses inherit this Enter, so entering SameExamsSelectedState or
            // DifferentExamsSelectedState calls EnterCompleteState again before the type guard
            // returns.
            Context.Controller.EnterCompleteState();
            // The split states entered from here enter as complete without splitting again.
            if (GetType() != typeof(DataCompleteState))
            {
                return;
            }
            // Decides whether Normal becomes available: true leads to SameExamsSelectedState, the
            // only state that handles it.
            if (Context.Controller.CheckSameExamsSelected())
            {
                Context.ReportOptionsCurrentState.CompleteIncompleteState = new SameExamsSelectedState(Context);
            }
            else
            {
                Context.ReportOptionsCurrentState.CompleteIncompleteState = new DifferentExamsSelectedState(Context);
            }
        }

        /// <summary>
        /// Inherited by both exam-selection states, so Ok works whenever data is complete,
        /// whichever exams are selected.
        /// </summary>
        public override void Ok(OkEvent @event)
        {
            LogEvent(@event);
            Context.Controller.ButtonOkOnClick(@event.Sender, @event.EventArgs);
        }
    }


    internal class SameExamsSelectedState : DataCompleteState
    {
        public SameExamsSelectedState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Follows Ok's pattern, passing the sender and event args to the controller's Normal
        /// button handler.
        /// </summary>
        public override void Normal(NormalArgument @event)
        {
            LogEvent(@event);
            Context.Controller.ButtonNormalOnClick(@event.Sender, @event.EventArgs);           
        }
    }

    /// <summary>
    /// Adds no overrides: it accepts Ok and Cancel like its parent but leaves Normal unhandled.
    /// </summary>
    internal class DifferentExamsSelectedState : DataCompleteState
    {
        public DifferentExamsSelectedState(ReportOptionsDialogContext context)
            : base(context)
        {
        }
    }

    internal class DataIncompleteState : CompleteIncompleteState
    {
        public DataIncompleteState(ReportOptionsDialogContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Overrides Enter without rechecking, so this state stays until the next data or exam
        /// change, and it has no Ok override.
        /// </summary>
        public override void Enter()
        {
            Context.Controller.EnterIncompleteState();
        }
    }
}
