using System;
using System.Diagnostics;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog
{
    /// <summary>
    /// This controller class is is the UI mediator between the end session dialog and the application. All dialog related
    /// functionality is implemented here.
    /// </summary>
    public class EndSessionDialogController : TextAreaBaseController
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(EndSessionDialogController));
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        private readonly EndSessionDialog view;

        public EndSessionDialogController() { view = EndSessionDialog.Instance; }

        public static bool IsPatientSwitchByImageArea { get; set; }

        public static bool IsCurrentPatientSwitchByWorkList { get; set; }

        public static bool IsApplicationExiting { get; set; }

        public static bool DialogResult { get; set; }

        /// <summary>
        /// Is the dialog visible.
        /// </summary>
        public static bool IsDialogVisible { get { return EndSessionDialog.Instance != null && EndSessionDialog.Instance.Visible; } }

        /// <summary>
        /// Take care of suspending the current ongoing dictation (i.e., the field for reporting has focus while user
        /// changes the selected patient).
        /// </summary>
        /// <returns>True when all processing went correct, else false.</returns>
        public bool DoShow()
        {
            // log a stacktrace for debugging purposes
            StackTrace stackTrace = new StackTrace(true);
            String traceString = "Suspend dialog call stack : \r\n";
            for (int i = 0; i < stackTrace.FrameCount; i++)
            {
                StackFrame frame = stackTrace.GetFrame(i);
                traceString += string.Format("Method: {0} \r\n", frame.GetMethod());
            }
            LOG.Debug(traceString);

            // Stop speech to text recording if it was recording
            if (ControllerRegistry.Instance.TypedOrOnlineController.IsRecording)
                ControllerRegistry.Instance.ReportSpeechController.Stop();

            // show dialog and ask what to do with the payload
            EndSessionDialog.Result result = view.DoShowDialog();

            // Yes means the patient change was accepted. For an online or typed report, the
            // typed-or-online controller must first accept the content shown in the dialog,
            // otherwise the switch is refused and the current patient stays.
            if (EndSessionDialog.Result.Yes == result)
            {
                if ((DictationMode.Online == EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode) ||
                    (DictationMode.Typed == EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode))    // report suspension
                {
                    if (!ControllerRegistry.Instance.TypedOrOnlineController.CheckContent(view))
                    {
                        return false;
                    }
                    // Set only after the content check passes, so the empty-report check is not
                    // repeated when the report is suspended later.
                    EmbeddedReportingContext.Instance.EmbeddedReportingModel.EmptyReportChecked = true;
                }

                // These flags are set only when the switch is accepted, so a declined dialog
                // leaves the panes and the save origin as they were.
                XPanderSettings.Instance.MustResizePanes = true;
                XPanderSettings.Instance.IsSaveDoneByEndSession = true;
                wlog.InfoFormat("Accepted patient change, {0} report/dictation will be suspended", EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode);
                return true;
            }
            else        // continue current patient
            {
                // Declining returns false. The recorder for the current mode is put back on
                // standby, since recording was stopped before the dialog was shown. Other modes
                // are left as they are.
                wlog.Info("Declined patient change");
                if ((DictationMode.Online == EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode) ||
                    (DictationMode.Typed == EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode))
                {
                    ControllerRegistry.Instance.ReportSpeechController.RecordStandby();
                }
                else if (DictationMode.Digital == EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode ||
                    DictationMode.Offline == EmbeddedReportingContext.Instance.EmbeddedReportingModel.CurrentDictationMode)
                {
                    ControllerRegistry.Instance.DigitalOrOfflineController.DigitalOrOfflineRecorderControl.SMRecordStandBy();
                }
                return false;
            }
        }

        /// <summary>
        /// Invalidate the cached status for the specified studies (which may contained suspended template data), transition to the initialized
        /// state and then make a silent postsave.
        /// </summary>
        /// <remarks>
        /// This functionality is tightly linked to the state pattern in the embedded reporting.
        /// </remarks>
        public void PersistOngoingDictation()
        {
            // Invalidate the cached status for the specified studies if exists
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.EditingStudyUIDs != null)
                foreach (string studyUid in EmbeddedReportingContext.Instance.EmbeddedReportingModel.EditingStudyUIDs)
                    TaskData.Instance.ClearCacheOfReportInfoForStudy(studyUid);

            // transition to the initialized state and make a silent postsave
            AbstractApplicationState currentState = EmbeddedReportingContext.Instance.CurrentState;

            // Check whether we are transitioning, i.e. if the dialog was prompted from the start state. If so transition
            // back before signing/saving/suspending current dictation. Avoid transition to app exiting state.
            currentState = DoTransitionToHistoryWhenPrior(currentState);

            // Order matters: an inline addendum is signed, a suspendable state is suspended, a
            // saveable state is saved. Only the first matching branch runs, so a state that is
            // both suspendable and saveable is only suspended.
            if (currentState is AbstractNewInlineAddendumState)
                currentState.SignReport(new SignReportEvent(this, System.EventArgs.Empty));
            else if (currentState is ISuspendable)
            {
                currentState.Suspend(new SuspendEvent(this, System.EventArgs.Empty));
                // The IA document is closed only after the suspend or save has run.
                ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();
				// unlock the exams locked for an empty digital or offline dictation
                if (IsEmptyDigitalOfflineDictation())
                    UnlockExamsForEmptyDigitalOfflineDictation();
            }
            else if (currentState is ISaveable)
            {
                currentState.SaveReport(new SaveReportEvent(this, System.EventArgs.Empty));
                ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();
            }

            // Always ends in the initialized state, whichever branch ran or if none did.
            EmbeddedReportingContext.Instance.CurrentState =
                FlyweightStateFactory<InitializedState>.GetFlyweight(EmbeddedReportingContext.Instance);
        }

        /// <summary>
        /// Take care that the current dictation is cancelled.
        /// </summary>
        /// <remarks>
        /// This functionality is tightly linked to the state pattern in the embedded reporting.
        /// </remarks>
        public void CancelOngoingDictation()
        {
            // Check whether we are transitioning, i.e. if the dialog was prompted from the start state. If so transition
            // back before cancelling current dictation. Avoid transition to app exiting state.
            AbstractApplicationState currentState = EmbeddedReportingContext.Instance.CurrentState;
            // The history transition must run first, so the cancel goes to the editing state and
            // not to a view-prior or original-report tab state.
            currentState = DoTransitionToHistoryWhenPrior(currentState);
            currentState.CancelReport(new CancelReportEvent(this, System.EventArgs.Empty));
        }

        /// <summary>
        /// Unlock all exam locks for an empty digital or offline dictation.
        /// </summary>
        /// <remarks>
        /// This functionality is tightly linked to the state pattern in the embedded reporting.
        /// </remarks>
        private void UnlockExamsForEmptyDigitalOfflineDictation()
        {
            ControllerRegistry.Instance.DigitalOrOfflineController.PostStudyModel.TaskData.UnlockExamsForDictation(ControllerRegistry.Instance.DigitalOrOfflineController.Model.EditReportExamKeys);    
        }

        /// <summary>
        /// Determine if the current open dictation is an empty state or not.
        /// </summary>
        public static bool IsEmptyDigitalOfflineDictation()
        {
            // Empty means the current state is a new digital or offline dictation or addendum and
            // the recorder holds no wave data (WaveLength 0). If the controller or recorder is
            // null, the result is false.
            if ((EmbeddedReportingContext.Instance.CurrentState is AbstractNewDigitalOrOfflineDictationState ||
                EmbeddedReportingContext.Instance.CurrentState is AbstractNewDigitalOrOfllineAddendumDictationState) &&
                ControllerRegistry.Instance.DigitalOrOfflineController != null &&
                ControllerRegistry.Instance.DigitalOrOfflineController.DigitalOrOfflineRecorderControl != null)
            {
                return ControllerRegistry.Instance.DigitalOrOfflineController.DigitalOrOfflineRecorderControl.WaveLength == 0;
            }
            return false;
        }
        /// <summary>
        /// Check whether we are transitioning, i.e. if the dialog was prompted from the start state of view prior screen. If so transition
        /// back before signing/saving/suspending current dictation. Avoid transition to app exiting state.
        /// </summary>
        private AbstractApplicationState DoTransitionToHistoryWhenPrior(AbstractApplicationState currentState)
        {
            // The original-report tab states are unwound first. The prior check then runs on the
            // state reached, so both layers can be left in one call.
            if (currentState is ViewOriginalReportTabWhileInPriorState || currentState is ViewOriginalReportTabWhileEditingAddendumState)
            {
                ((AbstractViewOriginalReportTabOrPriorState)currentState).DoTransitionToDeepHistoryState();
                // The transition replaces the context's current state, so it is read again rather
                // than keeping the old reference.
                currentState = EmbeddedReportingContext.Instance.CurrentState;
            }

            if (currentState is ViewPriorState)
            {
                ViewPriorState state = (ViewPriorState)currentState;
                state.DoTransitionToDeepHistoryState();
                currentState = EmbeddedReportingContext.Instance.CurrentState;
            }

            return currentState;
        }

        public bool ShowDialog()
        {
            // While the dialog is already open, the last stored answer is returned and no second
            // dialog is shown.
            if (!view.IsVisible)
                DialogResult = view.DoShowDialog() == EndSessionDialog.Result.Yes;
            return DialogResult;
        }

        public void StartDialogTimer(int interval)
        {
            view.StartAutoCloseTimer(interval);
        }
    }
}
