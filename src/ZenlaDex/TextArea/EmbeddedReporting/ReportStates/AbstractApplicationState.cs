/*
 * Base class for the states of the reporting state machines. Each event has a virtual handler, and
 * most default handlers send the event to NotHandled, which logs and throws
 * StateCanNotHandleEventException. The exception is when this state is one part of a
 * ConcurrentState that is current; then the event is ignored. Transitions are made by assigning
 * CurrentState, either on the state's own context or through the static accessor on the embedded
 * reporting singleton. The static properties give every state, whatever machine it belongs to, the
 * same embedded reporting model, view and typed-or-online controller through their singletons and
 * registries.
 */
using System;
using System.Linq;
using log4net;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Models;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Base of every state of the reporting state machines (embedded reporting, report options dialog,
    /// speech control, recorder). A state handles the events it overrides; any other event (but ClearTextArea and
    /// ShowAddendumTab, which the text area raises in any state) is logged and refused with
    /// <see cref="StateCanNotHandleEventException"/>.
    /// </summary>
    public abstract class AbstractApplicationState
    {
        /// <summary>
        /// One static logger is shared by all states, so entries from derived states are filed
        /// under this base class; the state's own type name goes into the message text.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(AbstractApplicationState));

        /// <summary>
        /// The context of this state's own machine: TransitionBackToPreviousState assigns its
        /// CurrentState, and NotHandled checks it for a concurrent state.
        /// </summary>
        protected AbstractContext abstractContext;

        protected AbstractApplicationState(AbstractContext context)
        {
            // A null context is not rejected. NotHandled tests for null, so such a state always
            // throws on an event it does not handle.
            abstractContext = context;
        }

        /// <summary>The embedded reporting context this state belongs to (null for the other state machines).</summary>
        protected EmbeddedReportingContext Context
        {
            // With `as`, a state of another machine gets null here rather than a cast exception,
            // so it must not use Context.
            get { return abstractContext as EmbeddedReportingContext; }
        }

        /// <summary>The state left to enter this one (set by the context on each transition).</summary>
        public AbstractApplicationState PreviousState { get; set; }

        /// <summary>The state being entered while this one exits.</summary>
        public AbstractApplicationState NextState { get; set; }

        /// <summary>The current state of the embedded reporting state machine.</summary>
        public static AbstractApplicationState CurrentState
        {
            // This reads the embedded reporting singleton, not abstractContext, so it gives the
            // same state whatever machine the calling state belongs to.
            get { return EmbeddedReportingContext.Instance.CurrentState; }
            // Assigning here is a transition of the embedded reporting machine, even when the
            // caller belongs to another machine.
            set { EmbeddedReportingContext.Instance.CurrentState = value; }
        }

        public static EmbeddedReportingModel ReportingModel
        {
            get { return EmbeddedReportingContext.Instance.EmbeddedReportingModel; }
        }

        public static EmbeddedReportingView ReportingView
        {
            get { return TextArea.Views.ViewRegistry.Instance.EmbeddedReportingView; }
        }

        public static TypedOrOnlineController TypedOrOnlineController
        {
            get { return ControllerRegistry.Instance.TypedOrOnlineController; }
        }

        /// <summary>
        /// Empty hook for subclasses; StudyState overrides it to move straight on to the state its
        /// factory returns.
        /// </summary>
        public virtual void Enter() { }

        public virtual void Exit() { }

        /// <summary>Goes back to the state this one was entered from.</summary>
        public void TransitionBackToPreviousState()
        {
            // PreviousState is handed to the context exactly as stored, including null, without
            // any check here.
            abstractContext.CurrentState = PreviousState;
        }

        public virtual void LogEvent(AbstractApplicationEvent @event)
        {
            // Only states marked ILogable log handled events; for others the message is never even
            // formatted.
            if (this is ILogable)
            {
                // With a StopEvent in StudyState this gives "State 'StudyState' handles event
                // 'StopEvent'." followed directly by the event's ToString text. A null event
                // prints "null" as its name and nothing after the period.
                string message = string.Format("State '{0}' handles event '{1}'.{2}", GetType().Name, @event == null ? "null" : @event.GetType().Name, @event);
                log.Info(message);
                StateLogger.Log(message);
            }
        }

        /// <summary>Return true if this state is exactly one of the specified types.</summary>
        internal bool IsExactlyOneOfThese(params Type[] types)
        {
            // Compares exact runtime types, so a subclass does not match its base. An empty list
            // returns false. For example, ViewOriginalReportTabState tested against
            // AbstractViewOriginalReportTabOrPriorState gives false.
            return types.Any(type => GetType() == type);
        }

        /// <summary>Return true if this state is one of the specified types or derives from one of them.</summary>
        internal bool IsAnyOfTheseTypesOrDescendants(params Type[] types)
        {
            // IsAssignableFrom also matches implemented interfaces, so marker interfaces such as
            // IReadonlyMode can be passed. For example, ViewOriginalReportTabState tested against
            // StudyState gives true.
            return types.Any(type => type.IsAssignableFrom(GetType()));
        }

        /// <summary>
        /// This is where every default handler below, except ClearTextArea and ShowAddendumTab,
        /// ends up.
        /// </summary>
        private void NotHandled(AbstractApplicationEvent @event)
        {
            // A concurrent state hands each event to all its parts; a part ignores the events it does not handle.
            if (abstractContext != null && abstractContext.CurrentState is ConcurrentState && abstractContext.CurrentState != this)
            {
                // The silent return applies only to parts. When the current state is this state
                // itself (for example the ConcurrentState), the event still falls through and
                // throws.
                return;
            }
            // This line is written whether or not the state is ILogable, unlike LogEvent.
            log.Info(string.Format("State '{0}' can not handle event '{1}'.", GetType().Name, @event == null ? "null" : @event.GetType().Name));
            // The exception has no message; the callers that raise events have to catch it.
            throw new StateCanNotHandleEventException();
        }

        /// <summary>
        /// Each handler here refuses its event by default; a state accepts an event by overriding
        /// its handler, usually calling LogEvent first.
        /// </summary>
        public virtual void AddRemark(AddRemarkArgument @event) { NotHandled(@event); }
        public virtual void AudioWizardCompleted(AudioWizardCompletedEvent @event) { NotHandled(@event); }
        public virtual void Cancel(CancelEvent @event) { NotHandled(@event); }
        public virtual void CancelReport(CancelReportEvent @event) { NotHandled(@event); }
        public virtual void ChangeAbnormalFlag(ChangeAbnormalFlagArgument @event) { NotHandled(@event); }
        public virtual void ChangeDictationModeSelection(ChangeDictationModeSelectionArguments @event) { NotHandled(@event); }
        public virtual void ChangeFont(ChangeFontEvent @event) { NotHandled(@event); }
        public virtual void ChangeReportAttributes(ReportAttributesEvent @event) { NotHandled(@event); }
        public virtual void ChangeReviewer(ChangeReviewerArgument @event) { NotHandled(@event); }
        /// <summary>Taken in every state: the text area's data raises it on each study it clears.</summary>
        public virtual void ClearTextArea(ClearTextAreaEvent @event) { }
        public virtual void CycleNext(CycleNextEvent @event) { NotHandled(@event); }
        public virtual void CyclePrevious(CyclePreviousEvent @event) { NotHandled(@event); }
        public virtual void DeleteDigitalOrOfflineEnd(DeleteDigitalOrOfflineEndArgument @event) { NotHandled(@event); }
        public virtual void DeleteReport(DeleteReportEvent @event) { NotHandled(@event); }
        public virtual void DigitalOrOfflineStateChange(DigitalOrOfflineStateChangeArgument @event) { NotHandled(@event); }
        public virtual void DisplayStudy(DisplayStudyEvent @event) { NotHandled(@event); }
        public virtual void EditReport(EditReportEvent @event) { NotHandled(@event); }
        public virtual void EndOfLetter(EndOfLetterEvent @event) { NotHandled(@event); }
        public virtual void FastForward(FastForwardEvent @event) { NotHandled(@event); }
        public virtual void InsertModeChange(InsertModeChangeArgument @event) { NotHandled(@event); }
        public virtual void InsertStandardText(InsertStandardTextEvent @event) { NotHandled(@event); }
        public virtual void InsertStandardTextUser(InsertStandardTextUserEvent @event) { NotHandled(@event); }
        public virtual void InvertColors(InvertColorsArgument @event) { NotHandled(@event); }
        public virtual void LaunchAudioWizard(LaunchAudioWizardEvent @event) { NotHandled(@event); }
        public virtual void MarkDigitalOrOfflineBegin(MarkDigitalOrOfflineBeginArgument @event) { NotHandled(@event); }
        public virtual void MarkDigitalOrOfflineEnd(MarkDigitalOrOfflineEndArgument @event) { NotHandled(@event); }
        public virtual void ModifyData(ModifyDataEvent @event) { NotHandled(@event); }
        public virtual void ModifyExamSelection(ModifyExamSelectionArgument @event) { NotHandled(@event); }
        public virtual void NewRemarkChanged(NewRemarkChangedArgument @event) { NotHandled(@event); }
        public virtual void Normal(NormalArgument @event) { NotHandled(@event); }
        public virtual void Ok(OkEvent @event) { NotHandled(@event); }
        public virtual void PhilipsIdle(PhilipsIdleEvent @event) { NotHandled(@event); }
        public virtual void Play(PlayEvent @event) { NotHandled(@event); }
        public virtual void PostionChanged(PostionChangedEvent @event) { NotHandled(@event); }
        public virtual void PrintReport(PrintReportEvent @event) { NotHandled(@event); }
        public virtual void PrintReportDirect(PrintReportDirectEvent @event) { NotHandled(@event); }
        public virtual void Record(RecordEvent @event) { NotHandled(@event); }
        public virtual void RecordStandby(RecordStandbyEvent @event) { NotHandled(@event); }
        public virtual void Rewind(RewindEvent @event) { NotHandled(@event); }
        public virtual void SaveReport(SaveReportEvent @event) { NotHandled(@event); }
        public virtual void Select(SelectArgument @event) { NotHandled(@event); }
        public virtual void SendBackReport(SendBackReportEvent @event) { NotHandled(@event); }
        public virtual void SetAsDefault(SetAsDefaultEvent @event) { NotHandled(@event); }
        public virtual void SetInitialisationComplete(InitialisationCompleteEvent @event) { NotHandled(@event); }
        /// <summary>Taken in every state: the post-study view raises it whenever the report goes to the addendum tab (as a new addendum starts).</summary>
        public virtual void ShowAddendumTab(ShowAddendumTabEvent @event) { }
        public virtual void ShowOriginalReportTab(ShowOriginalReportTabEvent @event) { NotHandled(@event); }
        public virtual void SignReport(SignReportEvent @event) { NotHandled(@event); }
        public virtual void SkipReportOptions(SkipReportOptionsEvent @event) { NotHandled(@event); }
        public virtual void StartInitialisation(InitialisedStartEvent @event) { NotHandled(@event); }
        public virtual void StickyPriority(StickyPriorityArgument @event) { NotHandled(@event); }
        public virtual void Stop(StopEvent @event) { NotHandled(@event); }
        public virtual void SubmitForCorrection(SubmitForCorrectionEvent @event) { NotHandled(@event); }
        public virtual void Suspend(SuspendEvent @event) { NotHandled(@event); }
        public virtual void ToggleReportRemark(ToggleReportRemarkEvent @event) { NotHandled(@event); }
        public virtual void ToggleVisible(ToggleVisibleArgument @event) { NotHandled(@event); }
        public virtual void UndoDeleteDigitalOrOfflineEnd(UndoDeleteDigitalOrOfflineEndArgument @event) { NotHandled(@event); }
        public virtual void UnvalidateReport(UnvalidateReport @event) { NotHandled(@event); }
        public virtual void ValidateFully(FullValidationEvent @event) { NotHandled(@event); }
        public virtual void ValidatePartially(PartialValidationEvent @event) { NotHandled(@event); }
        public virtual void ViewBody(ViewBodyEvent @event) { NotHandled(@event); }
        public virtual void ViewConclusion(ViewConclusionEvent @event) { NotHandled(@event); }
        public virtual void ViewDictation(ViewDictationEvent @event) { NotHandled(@event); }
        public virtual void ViewFullReport(ViewFullReportEvent @event) { NotHandled(@event); }
    }
}
