using System;
using System.Deployment.Internal;
using System.Diagnostics;
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;

using log4net;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// A controller of the embedded reporting application. The worker functions of this controller manage
    ///  request for displaying a study and displaying typed and dictated reports.
    /// </summary>
    public class ReportDisplayController : AbstractEmbeddedReportingController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ReportDisplayController)); 

        /// <summary>
        /// A request to the controller to display a study. This requests the model to retrieve a study from task data (if it is not already in the model),
        /// populate the timelines and then initialize study attributes. 
        /// </summary>
        /// <param name="displayStudyEvent">Contains the event arguments for the upcoming event.</param>       
        public void DisplayStudy(DisplayStudyEvent displayStudyEvent)
        {
            CurrentState.LogEvent(displayStudyEvent);

			// A zero key together with a null UID identifies no study, so the event is dropped
			// after logging and no state changes or performance timings happen.
			if(displayStudyEvent.StudyKey == 0 && displayStudyEvent.studyUID == null)
            {
                return;
            }
            // A refresh happens only from locked or no-report states, for new data, while
            // cancelling a new report, or when a refresh was forced; otherwise only the timing
            // block below runs.
            if (CurrentState is LockedState || CurrentState is NoReportState || DoesEventContainNewData(displayStudyEvent)
                || IsCancellingNewReport() || TypedOrOnlineController.IsForceToRefresh)
            {
                // While a dictation is in progress and no transition is pending, the current
                // report must not be replaced by the incoming study.
                if (!this.TypedOrOnlineController.IsCancelling &&
                    Model.IsCurrentlyDictating && EmbeddedReportingContext.Instance.CurrentState.NextState == null)
                {
                    // A patient mismatch between the model and the post-study model means the
                    // report would attach to the wrong patient, so the user is warned and the
                    // report is cancelled.
                    if (Model.PatientKey != TypedOrOnlineController.PostStudyModel.getPatientRISKey())
                    {
                        // This really should not be happening but just in case an error message. 
                        if(log.IsDebugEnabled)
                        {
                            // The call stack is built only when debug logging is on, because
                            // walking every frame with file info is costly.
                            StackTrace stackTrace = new StackTrace(true);
                            string ex = "MIS 106097 call stack : \r\n";
                            for (int i = 0; i < stackTrace.FrameCount; i++)
                            {
                                StackFrame stackFrame = stackTrace.GetFrame(i);
                                ex += string.Format("Method: {0} \r\n", stackFrame.GetMethod());
                            }
                            ex += string.Format("Patientkey: {0} \r\n", Model.PatientKey);
                            ex += string.Format("PatientRisKey: {0} \r\n", TypedOrOnlineController.PostStudyModel.getPatientRISKey());
                            log.Debug(ex);
                        }
                        Framework.GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LanguageResources.LR.GetString("LR_CREATE_REPORT_ERROR"),
                                            LanguageResources.LR.GetString("LR_ERROR"));
                        CurrentState.CancelReport(new CancelReportEvent(null, null));
                    }
                	// 102033: ignore displays of base study if in dictation or addendum mode
                	else if(!Model.IsDictationStudyKey(displayStudyEvent.StudyKey))
                	{
                        // Other studies of the same patient are shown as priors without leaving
                        // the dictation; the dictated study itself is ignored here.
                        CurrentState = FlyweightStateFactory<ViewPriorState>.GetFlyweight(EmbeddedReportingContext.Instance);
                        CurrentState.DisplayStudy(displayStudyEvent);
                	}
                }
                else
                {
                    // close the IA document opened by Philips creator when Creator started
                    ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();
                    
                    // Don't get in here as long as the state doesn't change
                    TypedOrOnlineController.SetStudyDataOnModel(displayStudyEvent);
                    // Reaching this branch ends a cancel, so the flag is cleared and the report is
                    // marked for reload in the new study state.
                    if(TypedOrOnlineController.IsCancelling)
                    {
                        TypedOrOnlineController.IsCancelling = false;
                        TypedOrOnlineController.IsReportReloadNeeded = true;
                    }
                    CurrentState = FlyweightStateFactory<StudyState>.GetFlyweight(EmbeddedReportingContext.Instance);
                }
                // The forced refresh is one-shot: it is reset after being honoured so the next
                // display of the same study does not reload again.
                if (TypedOrOnlineController.IsForceToRefresh)
                {
                    TypedOrOnlineController.IsForceToRefresh = false;
                }
            }                              
            
            if (Framework.ClientPerformanceLogger.IsEnabled())
            {
                
                using (Pacs.Instrumentation.Timestamp timestamp = new Pacs.Instrumentation.Timestamp())
                {
                    string serie = "Not available, study not in cache";
                    var globalStudyId = new Clinical.Data.GlobalStudyId();
                    globalStudyId.StudyUid = displayStudyEvent.studyUID;
                    // Study details are added to the log only when the study is already cached, so
                    // logging never triggers a fetch.
                    if(Pacs.Framework.PacsStudyCache.GetInstance().Contains(globalStudyId))
                    {
                        var pacsStudy = Pacs.Framework.PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                        serie = "modality=" + pacsStudy.Modality + ";numberOfImagesInStudy=" + pacsStudy.Attributes["study.num_images"]
                            + ";study_uid=" + pacsStudy.Attributes["study.study_uid"] ;
                    }

                    if (EmbeddedReportingProfile.Instance.AutomaticCycleToNextReport)
                    {
                        // The timestamp is reset before each call so every logger call receives
                        // its own fresh reading.
                        timestamp.Reset();
                        Framework.ClientPerformanceLogger.TextAreaAutoNavigateToNextStudyEnd(timestamp);
                    }

                    timestamp.Reset();
                    Framework.ClientPerformanceLogger.TextAreaSaveReportEnd(timestamp, serie);

                    timestamp.Reset();
                    Framework.ClientPerformanceLogger.WorkListOpenTextAreaEnd(timestamp);

                    timestamp.Reset();
                    Framework.ClientPerformanceLogger.WorkListCyclePatientEnd(timestamp);
                }
            }
        }

        /// <summary>
        /// Requests the controller to display a report. That is, first initialize the model with the report detail
        /// that will be dispalyed and then display it. Each report detail encapsulates report and
        /// dictation of a (typed or dictated) microsoft word doc.
        /// </summary>
        /// <param name="report"><see cref="ReportInfo"/>that represents the associated typed report text</param>
        /// <param name="dictation"><see cref="DictationInfo"/> that represents the associated dictated report text</param>
        public void DisplayReport(ReportInfo report, DictationInfo dictation, ReportCycleStatus reportCycleStatus, bool viewReportPermitted, bool isClearing)
        {
            if(log.IsInfoEnabled)
            {
                log.Info(System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            int studyKey = TypedOrOnlineController.PostStudyModel.StudyKey;
            // The UID the report was fetched for is preferred, so a late report is matched to its
            // own study rather than the one now in the post-study model.
            string studyUid = ((report != null) ? report.studyUidForWhichTheReportWasRetrieved : this.PostStudyModel.StudyUID);

            var displayStudyEvent =
                new DisplayStudyEvent(
                    CurrentState,null, studyKey, studyUid, report, dictation, viewReportPermitted, isClearing);

            CurrentState.DisplayStudy(displayStudyEvent);

            if (report != null || studyUid != null)
            {
                // The background-reporting state shows its own message, so the normal interface
                // refresh is skipped there.
                if (!(CurrentState is SentForBackgroundReportingServiceState))
                {
                    View.UpdateUserInterface = true;
                }
            }            

        }

        /// <summary>
        /// This method determines if the event received contains the data that has already been set
        ///  on the model. If not, then its determined that the request is to display a different study.
        /// </summary>
        /// <param name="displayStudyEvent"> data related to the event to be triggered. </param>
        /// <returns> True if study unique identifier is different from the prior study; false otherwise </returns>
        private bool DoesEventContainNewData(DisplayStudyEvent displayStudyEvent)
        {
            // Any difference in UID or key counts as a new study, and new data is reported right
            // away.
            bool isNewStudyUid = (Model.LastRecievedStudyUid != displayStudyEvent.studyUID);
            bool isNewStudyKey = (Model.CurrentStudyKey != displayStudyEvent.StudyKey);
            // We should never pass a data tuple with a null report or dictation
            bool isNewReport = (displayStudyEvent.report != null) && (Model.Report != displayStudyEvent.report.ReportBody);
            bool isNewDictation = (Model.Dictation != displayStudyEvent.dictation);

            bool isModelReportNull = (Model.Report == null) ;
            bool isEventReportNull = (displayStudyEvent.report == null || (displayStudyEvent.report.OriginalReportDetails == null && displayStudyEvent.report.ReportBody == null));
            bool isModelDictationNull = (Model.Dictation == null);
            bool isEventDictationNull = (displayStudyEvent.dictation == null);            
            // A missing, empty or "0" report UID marks a report not yet stored.
            bool isNewReportUid = displayStudyEvent.report == null || string.IsNullOrEmpty(displayStudyEvent.report.ReportUID) || displayStudyEvent.report.ReportUID == "0";
            //CMACLIN-11657: Patientid changes from 0 to valid (or) -1 to valid, when the study arrives from the presentation.
            bool isModelReportKeyNotAssigned = (Model.ReportKey == 0 || Model.ReportKey == -1);

            // Coming back from an addendum state always forces a refresh, even for the same study.
            bool isBEID = (CurrentState.PreviousState is Addendum.AddendumBaseState);
            // Same study: returns false only when neither report nor dictation adds content the
            // model lacks, except the case below; every other path returns true.
            if (!isNewStudyKey && !isNewStudyUid && !isBEID)
            {
                if (!isModelReportNull || isEventReportNull)
                {
                    if (isModelReportNull || isEventReportNull || !isNewReport)
                    {
                        if (!isModelDictationNull || isEventDictationNull)
                        {
                            if (isModelDictationNull || isEventDictationNull || !isNewDictation)
                            {
                                // Even with unchanged content, a report key still 0 or -1 gets a
                                // real key once a stored report arrives, so that case counts as
                                // new data.
                                return (isModelReportKeyNotAssigned) && !isNewReportUid;
                            }
                        }
                    }
                }
            }
            return true;
        }

        

        /// <summary>
        /// Determines if the user is canceling a new typed report, digital dictation, new offline dictaion, or new online dictation.
        /// </summary>
        private bool IsCancellingNewReport()
        {
            // Only cancelling from one of the four new-report states counts; cancelling an edit of
            // an existing report does not.
            return (TypedOrOnlineController.IsCancelling &&
                (CurrentState is NewTypedReportState ||
                CurrentState is NewDigitalDictationState ||
                CurrentState is NewOfflineDictationState ||
                CurrentState is NewOnlineDictationState));
        }

        /// <summary>
        /// Display the report in the editing control based on the information
        /// that has been loaded into the model.
        /// </summary>
        public void DisplayReportFromModel(bool forceToRefresh)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("DisplayReportFromModel() called to display study {0}. ", Model.LastRecievedStudyUid);
            }
            TypedOrOnlineController.ReportEditControl.ShowReport(Model.Report.Value, Model.Report.format, Model.ReportKey, Model.PatientKey, forceToRefresh);
        }

        /// <summary>
        /// Display the prior report in the editing control based on the information
        /// that has been loaded into the model.
        /// </summary>
        public void DisplayPriorReportFromModel(bool forceToRefresh)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("DisplayPriorReportFromModel() called to display study {0}. ", Model.PriorStudyKey);
            }
            TypedOrOnlineController.ReportEditControl.ShowReport(
                Model.PriorReport.Value, 
                Model.PriorReport.format,
                Model.PriorReportKey,
                Model.PatientKey,forceToRefresh);

            // Ensure that protected word after displaying the report as the mouse click will remove the protection
            TypedOrOnlineController.ProtectWord();
        }

        /// <summary>
        /// Display the dictation in the editing control based on the information
        /// that has been loaded into the model.
        /// </summary>
        public void DisplayDictationFromModel()
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("DisplayDictationFromModel() called to display study {0}. ", Model.LastRecievedStudyUid);
            }
            TypedOrOnlineController.ReportDictationEditControl.DisplayExistingDictation(Model.Dictation.DictationBodies, 
                Model.ReportKey, Model.PatientKey);

            // Ensure that protected word after displaying the report as the mouse click will remove the protection
            TypedOrOnlineController.ProtectWord();
        }

        /// <summary>
        /// Display the prior report in the editing control based on the information
        /// that has been loaded into the model.
        /// </summary>
        public void DisplayPriorDictationFromModel()
        {
            // With one body or none nothing is shown, so this method assumes at least two bodies.
            int len = Model.PriorDictation.DictationBodies.Length;
            if (len <= 1) return;

            int index = 0;
            // The last text-format body wins; if none is text, the first body (index 0) is shown.
            for (int i = 0; i < len; i++)
            {
                if (Model.PriorDictation.DictationBodies[i].Format == DictationBodyFormat.Text)
                {
                    index = i;
                }
            }
            TypedOrOnlineController.ReportEditControl.ShowReport(
                Model.PriorDictation.DictationBodies[index].Value, 
                true, 
                Model.PriorReportKey, Model.PatientKey);

            // Ensure that protected word after displaying the report as the mouse click will remove the protection
            TypedOrOnlineController.ProtectWord();
        }

        /// <summary>
        /// Sets the mode for which media to display: existing report,
        /// dictation, or no display, dependant of the value of mode.
        /// </summary>
        public ReportDisplayMode ReportDisplayMode
        {
            set
            {
                ViewRegistry.Instance.EmbeddedReportingView.ReportDisplayMode = value;
            }
        }

        /// <summary>
        /// Sets the report display mode depending on whether or not the prior has
        /// been validated and its current mode.
        /// Gets the model from the context.
        /// </summary>
        /// <param name="priorDictationMode"></param>
        internal void SetReportDisplayMode(DictationMode priorDictationMode, bool isValidated)
        {
            ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();

            // A validated prior always uses the validated mode, whatever its dictation mode.
            if (isValidated)
            {
                ReportDisplayMode = ReportDisplayMode.PriorValidated;
                return;
            }
            
            // Dictation modes not listed leave the display mode as it was.
            switch (priorDictationMode)
            {
                case DictationMode.OnlinePrelimProof:
                case DictationMode.OnlineProof:
                    ReportDisplayMode = ReportDisplayMode.PriorOnlineAndTyped;
                    break;
                case DictationMode.OfflineProof:
                case DictationMode.OfflineEdit:
                    ReportDisplayMode = ReportDisplayMode.PriorOfflineAndDictationHasReport;
                    break;
                case DictationMode.NotApplicable:
                    ReportDisplayMode = ReportDisplayMode.None;
                    break;
            }
        }
    }
}
