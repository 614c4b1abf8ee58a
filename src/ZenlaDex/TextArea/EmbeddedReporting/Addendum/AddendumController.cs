/*
 * Handles saving, cancelling, submitting for correction and signing a report addendum, and the
 * return from an extended addendum to its original report. The current application state and the
 * reporting model live in the shared EmbeddedReportingContext singleton, so any state this class
 * replaces is seen by every other user of that context. Save and submit run the same guard chain
 * before they unlock the report and its exams and move to a view state: interactive sync check,
 * document unprotect, empty-report confirmation, content check.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.Services.BackgroundService;
using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum {
    public class AddendumController {

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AddendumController));

        /// <summary>
        /// Taken from EmbeddedReportingContext.Instance in the constructor; every property below
        /// reads through it, so all controllers share one model and one current state.
        /// </summary>
        private readonly EmbeddedReportingContext context;

        #region Properties

        private TypedOrOnlineController TypedOrOnlineController {
            get { return ControllerRegistry.Instance.TypedOrOnlineController; }
        }

        private EmbeddedReportingModel EmbeddedReportingModel {
            get { return context.EmbeddedReportingModel; }
        }

        private AbstractApplicationState CurrentState {
            get { return context.CurrentState; }
            set { context.CurrentState = value; }
        }

        private IPostStudyModel PostStudyModel {
            get { return TypedOrOnlineController.PostStudyModel; }
        }

        /// <summary>
        /// Write-only: the value reaches the state only while the current state is a StudyState,
        /// otherwise it is dropped.
        /// </summary>
        public bool IgnoreSpeechMikeEvents {
            set {
                if (CurrentState is StudyState) {
                    (CurrentState as StudyState).IgnoreSpeechMike = value;
                }
            }
        }

        #endregion

        public AddendumController() {
            context = EmbeddedReportingContext.Instance;
        }

        internal void ReturnFromExtendedAddendum2OriginalReport() {
            // ReportKey is restored from OriginalReportKey before that key is cleared to 0 below;
            // reversing the steps would leave ReportKey at 0.
            EmbeddedReportingModel.ReportKey = EmbeddedReportingModel.OriginalReportKey;
            ControllerRegistry.Instance.OriginalReportTabController.RemoveAddendumTabPage();
            EmbeddedReportingModel.ReportStatus = ReportStatusCode.Finalized;
            TypedOrOnlineController.IsReportReloadNeeded = false;
            EmbeddedReportingModel.OriginalReportInfo = null;
            EmbeddedReportingModel.OriginalReportKey = 0;
            ControllerRegistry.Instance.OriginalReportTabController.HideAddendumTab();
            ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.ClearActiveReportedDocument();
        }

        internal void SaveTypedOrOnlineAddendum(SaveReportEvent @event) {

            if (ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event)) {
                return;
            }

            // This runs before the empty-report and content checks, so the document stays
            // unprotected when either of them ends the save early.
            ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);

            if (TypedOrOnlineController.ConfirmationEmptyReportShown)
                return;

            // On a failed content check, speech-mike events are turned back on before returning.
            if (!TypedOrOnlineController.CheckContent()) {
                IgnoreSpeechMikeEvents = false;
                return;
            }

            ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum();
            // NewReport is true only in NewTypedAddendumState; the save neither signs nor unsigns,
            // and the report is reloaded from the database afterwards.
            var parameters = new SaveReportParams {
                NewReport = CurrentState is NewTypedAddendumState,
                SignDuringSave = false,
                UnsignDuringSave = false,
                ReloadReportFromDatabase = true,
                IsAddendum = true
            };

            if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged()) {
                ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey, ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
            }

            // With the background reporting service the current state is not changed here; only
            // the synchronous branch picks the next state.
            if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService) {
                ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(parameters, ValidationMode.Save);
            }
            else {
                SaveResult result = ControllerRegistry.Instance.ReportSaveController.SaveReport(parameters);
                // A report over the maximum size falls back to AddendumBaseState, otherwise
                // ViewAddendumState follows; the cast gives both branches of the conditional one
                // type.
                CurrentState = result.SizeExceededMax ? new AddendumBaseState(context) as AbstractApplicationState : new ViewAddendumState(context);
            }
        }

        internal void CancelNewExtendedAddendum(CancelReportEvent @event) {
            if (ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event)) {
                return;
            }

            // Speech-mike events are ignored and IsCancelling is set before the cancel, then the
            // new addendum is dropped with the Approved PACS status and the original report is
            // restored.
            IgnoreSpeechMikeEvents = true;
            TypedOrOnlineController.IsCancelling = true;
            TypedOrOnlineController.CancelNewReport(PacsStudyStatus.Approved);
            ReturnFromExtendedAddendum2OriginalReport();
        }

        internal void SubmitForCorrection(SubmitForCorrectionEvent @event) {
            // This gate runs before the interactive sync check, unlike in the save method.
            if (!PostStudyModel.IASubmitEnabled) {
                return;
            }

            if (ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event)) {
                return;
            }

            ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);

            if (TypedOrOnlineController.ConfirmationEmptyReportShown)
                return;

            if (!TypedOrOnlineController.CheckContent()) {
                IgnoreSpeechMikeEvents = false;
                return;
            }

            // The online dictation is saved with true, then the report and exams are unlocked and
            // the state becomes ViewOnlineAddendumDictationState.
            TypedOrOnlineController.SaveOnlineDictation(true);
            ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum();

            CurrentState = new ViewOnlineAddendumDictationState(context);
        }

        public void Sign(AbstractApplicationEvent @event) {
            ControllerRegistry.Instance.ReportSigningController.SignAddendum(@event);
        }
    }

    /// <summary>
    /// Returned by ReportSaveController.SaveReport; only SizeExceededMax is read in this file, to
    /// choose the state after a synchronous save.
    /// </summary>
    public class SaveResult {
        public bool SizeExceededMax { get; set; }
        public bool FullyValidated { get; set; }
        public ReportDetailsContainerReportBody ReportDetailsContainerReportBody { get; set; }
        public bool Failed { get; set; }
        public SendOnDemandSettings SendOnDemandSettings { get; set; }
    }
}
