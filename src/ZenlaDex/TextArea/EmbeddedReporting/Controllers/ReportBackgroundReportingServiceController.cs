/*
 * Signs off queued reports in a background service and writes the results back through the RIS web
 * services. Process resolves the report from a ReportInfo, a StudyInfo or a study UID, and every
 * path ends in ProcessReport. ProcessReport refills the reused _model with SetStudyDataOnModel,
 * opens the report in the shared static Word automation instance, and writes the new status and
 * body through TaskData.Instance.EditReportAndDictation. Plain reports go through DoProcessReport.
 * Extended addenda go through DoProcessAddendum, which saves the addendum and, on full validation,
 * merges it into the parent report and saves that as well. After a successful save, SendOnDemand
 * can print the report through Word or hand it to an asynchronous distribution service.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.Ris.Web.Services.Proxy;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Services.BackgroundService;
using ZenlaDex.TextArea.Services.Shared.Context;
using ZenlaDex.User.Security.Web.Services.Proxy;
using Interactive;
using log4net;
using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Each instance owns one _model that is refilled for every report it handles. The Word
    /// instance is static, so all controller instances in the process share it. Dispose also
    /// disposes the process-wide WebServices.Current and sets it to null.
    /// </summary>
    public class ReportBackgroundReportingServiceController : IDisposable
    {
        /// <summary>
        /// Application tag set on the EditReportAndDictationParams sent by DoProcessReport and
        /// SaveReportGeneral. The print status update in UpdateReportStatusAfterPrint does not set
        /// it.
        /// </summary>
        private const string BACKGROUND_SIGNOFF_APPLICATION = "BACKGROUNDSIGNAPP";

        /// <summary>
        /// One static logger for the class, used by both the sign path and the asynchronous
        /// send-on-demand callback.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ReportBackgroundReportingServiceController));
        /// <summary>
        /// Per-report working state. SetStudyDataOnModel fills it at the start of each
        /// ProcessReport, and the permission checks, status calculation and save code read and
        /// change it afterwards. Because the same object is reused for each queued item, the reset
        /// at the top of SetStudyDataOnModel must run before anything else reads it.
        /// </summary>
        private readonly EmbeddedReportingModel _model;
        /// <summary>
        /// Lazily created through the WinWord property and shared by every instance. Dispose on any
        /// instance disposes it and sets it to null, and the next access through WinWord creates a
        /// new one.
        /// </summary>
        private static WinWordBackgroundReportingService _winWord;

        /// <summary>
        /// Copies the speech, recognition, interactive, proxy-list and speech user/context settings
        /// from ApplicationContext.Current into the model once, at construction. Later report
        /// processing reads these flags from _model, not from the context.
        /// </summary>
        public ReportBackgroundReportingServiceController()
        {
            _model = new EmbeddedReportingModel
                         {
                             UseSpeechMagic = ApplicationContext.Current.UseSpeechMagic,
                             UseRecognition = ApplicationContext.Current.UseRecognition,
                             UseInteractive = ApplicationContext.Current.UseInteractive,
                             ProxyFromList = ApplicationContext.Current.ProxyFromList,
                             SpeechUser = ApplicationContext.Current.SpeechUser,
                             SpeechContext = ApplicationContext.Current.SpeechContext
                         };

            // With interactive dictation enabled, initializes the facade independently of any user
            // and points its temp location at the Word service temp folder. Reading
            // WinWord.TempFolder creates the static Word instance here if it does not exist yet.
            if (ApplicationContext.Current.UseInteractive)
            {
                FacadeInteractive.Instance().InitUserIndependent();
                FacadeInteractive.Instance().TempLocation = WinWord.TempFolder;
            }
        }
        /// <summary>
        /// Marks the report as Cancelled for this machine on the sign-off service. It returns an
        /// ExecutionResult that carries that progress and the RIS status the service reports, or an
        /// empty string when the service returns null.
        /// </summary>
        public ExecutionResult CancelUploadedItem(int reportKey)
        {
            return UpdateSignoffStatus(reportKey,BackgroundReportingProgress.Cancelled);

        }

        /// <summary>
        /// Picks the richest data present on the item: a ready ReportInfo first, then a StudyInfo,
        /// then only the study UID. Each later branch fetches what is missing and then joins the
        /// same ProcessReport call. The item's key, UID, mode, reviewer, RIS status, new-report
        /// flag and send settings are passed through unchanged.
        /// </summary>
        public ExecutionResult Process(BackgroundReportingServiceItem item)
        {
            if (item.ReportInfo != null)
            {
                return ProcessReport(item.ReportInfo, item.StudyKey, item.StudyUid, item.ValidationMode, item.ReviewerKey, item.NewRISStatus, item.IsNewReport, item.SendOnDemandSettings);
            }
            else if (item.StudyInfo != null)
            {
                return ProcessWithStudyInfo(item.StudyInfo, item.StudyKey, item.StudyUid, item.ValidationMode, item.ReviewerKey, item.NewRISStatus, item.IsNewReport, item.SendOnDemandSettings);
            }
            else
            {
                return ProcessWithStudyUId(item.StudyUid, item.ValidationMode, item.ReviewerKey, item.NewRISStatus, item.IsNewReport, item.SendOnDemandSettings);
            }
        }

        /// <summary>
        /// Fetches the study for the UID, which throws when the UID is null or empty. It then
        /// derives the study key with PostStudyModel.GetStudyKey and passes on the fetched study's
        /// own ID text as the UID, not the string that was passed in.
        /// </summary>
        public ExecutionResult ProcessWithStudyUId(string studyUid, ValidationMode validationMode, int reviewerKey, string newRisStatus, bool isNewReport, SendOnDemandSettings sodSettings)
        {
            StudyInfo studyInfo = FetchStudyInfo(studyUid);
            return ProcessWithStudyInfo(studyInfo, PostStudyModel.GetStudyKey(studyInfo), studyInfo.ID.IdText, validationMode, reviewerKey, newRisStatus, isNewReport, sodSettings);
        }

        /// <summary>
        /// Loads the study's report through TaskDataStore with the report web service before
        /// processing. An exception from that call reaches the caller directly, because it happens
        /// before ProcessReport's try block.
        /// </summary>
        public ExecutionResult ProcessWithStudyInfo(StudyInfo studyInfo, int studyKey, String studyUid, ValidationMode validationMode, int reviewerKey, string newRisStatus, bool isNewReport, SendOnDemandSettings sodSettings)
        {
            ReportInfo reportInfo = FetchReportInfo(studyInfo);
            return ProcessReport(reportInfo, studyKey, studyUid, validationMode, reviewerKey, newRisStatus, isNewReport, sodSettings);
        }

        /// <summary>
        /// Runs one report through sign-off and returns the progress plus the RIS status to record.
        /// Every failure is reported to the sign-off service as Failed through UpdateSignoffStatus,
        /// either from an explicit failure result or from the catch block. A success is only
        /// returned to the caller and is not pushed to the service here.
        /// </summary>
        private ExecutionResult ProcessReport(ReportInfo reportInfo, int studyKey, String studyUid, ValidationMode validationMode, int reviewerKey, string newRisStatus, bool isNewReport, SendOnDemandSettings sodSettings)
        {
            // Starts the performance timing that the finally block ends, so the begin and end
            // calls stay paired on every exit path.
            if (ClientPerformanceLogger.IsEnabled())
            {
                ClientPerformanceLogger.TextAreaValidateReportBegin(new Timestamp());
            }

            // Marks this single report as Executing for this machine before any work starts. The
            // call sits outside the try block, so an exception here reaches the caller directly
            // and skips the Word clean-up in the finally block.
            WebServices.Current.ReportSignOffService.UpdateBackgroundReportingProgress(System.Environment.MachineName,
                                                                                        new[]
                                                                                            {
                                                                                                (int)reportInfo.ReportRef
                                                                                            }, BackgroundReportingProgress.Executing);

            try
            {
                // Refills _model from this report, with viewing not permitted. This must come
                // first, because the permission checks called later (FullyValidateAllowed,
                // ValidationAllowed) read only _model.
                SetStudyDataOnModel(reportInfo, studyKey, studyUid, false);

                BackgroundReportingProgress progress;
                string risReportStatus;
                // A non-null OriginalReportDetails marks the report as an addendum to a parent
                // report, and that case takes the addendum path instead of the plain sign path.
                if (reportInfo.OriginalReportDetails != null)
                {
                    // this is an extended addendum!
                    SaveResult result = DoProcessAddendum(validationMode, reportInfo, newRisStatus, isNewReport, sodSettings);
                    // A failed addendum save, a refused validation or a failed merge is reported
                    // as Failed against this report's own ReportRef.
                    if (result.Failed)
                    {
                        return UpdateSignoffStatus((int)reportInfo.ReportRef,BackgroundReportingProgress.Failed);
                    }
                    else
                    {
                        // For an addendum, the RIS status returned to the caller is the caller's
                        // newRisStatus exactly as given. This holds even when it was empty and
                        // DoProcessAddendum computed a status internally.
                        risReportStatus = newRisStatus;
                        progress = BackgroundReportingProgress.Completed;
                    }
                }
                else
                {
                    // DoProcessReport either returns a SignResult or throws. A throw skips the
                    // unlock on the next line, but the throwing branches inside DoProcessReport do
                    // their own unlocking first.
                    SignResult result = DoProcessReport(reportInfo, reviewerKey, validationMode, newRisStatus, sodSettings);
                    // Releases the lock this background service holds on the report and its exams,
                    // identified by the key SetStudyDataOnModel stored in the model.
                    TaskData.Instance.UnlockBackgroundReportingServiceReportsAndExams(new []{_model.ReportKey.ToString()});
                    // Maps the sign outcome to progress and the RIS status literal. Validated and
                    // partially validated use their fixed literals. Preliminary, which comes from
                    // Auto mode with a given status, keeps the caller's status.
                    switch (result)
                    {
                        case SignResult.Validated:
                            progress = BackgroundReportingProgress.Completed;
                            risReportStatus = LiteralRisStatus.ValidatedLiteral;
                            break;
                        case SignResult.PartialyValidated:
                            progress = BackgroundReportingProgress.Completed;
                            risReportStatus = LiteralRisStatus.PartiallyValidated;
                            break;
                        case SignResult.Preliminary:
                            progress = BackgroundReportingProgress.Completed;
                            risReportStatus = newRisStatus;
                            break;
                        // NoAction and any other value report Failed to the sign-off service and
                        // return that result.
                        case SignResult.NoAction:
                        default:
                            return UpdateSignoffStatus((int)reportInfo.ReportRef,BackgroundReportingProgress.Failed);
                    }
                }

                // Completed is returned here without updating the sign-off service, unlike the
                // failure branches.
                return new ExecutionResult
                           {
                               ExecutionStatus = progress,
                               RisStudyStatus = risReportStatus
                           };
            }
            catch (Exception err)
            {
                Log.Error("ReportBackgroundServiceController", err);
                return UpdateSignoffStatus((int)reportInfo.ReportRef,BackgroundReportingProgress.Failed);
            }
            finally
            {
                // Clears the shared Word document on every exit, including early returns and
                // exceptions, so the next queued report does not start with this one's content.
                WinWord.ClearContents();
                if (ClientPerformanceLogger.IsEnabled())
                {
                    ClientPerformanceLogger.TextAreaValidateReportEnd(new Timestamp());
                }
            }
        }

        /// <summary>
        /// Static helper that updates the progress of one report for this machine and echoes that
        /// progress back. It takes the RIS status from the service result, or an empty string when
        /// the service returns null.
        /// </summary>
        private static ExecutionResult UpdateSignoffStatus(int reportKey, BackgroundReportingProgress progress)
        {
            var result = WebServices.Current.ReportSignOffService.UpdateSingleBackgroundReportingProgress(System.Environment.MachineName, reportKey,progress );
            return new ExecutionResult()
                       {
                           ExecutionStatus = progress,
                           RisStudyStatus = result ==null ? string.Empty : result.RISReportStatus
                           
                       };
        }
        /// <summary>
        /// Works out the new RIS status and watermark, builds the report content in Word, and
        /// writes it through EditReportAndDictation. Only on an OK result does it run
        /// send-on-demand and return a SignResult. Every other result code unlocks what it holds
        /// and throws, and ProcessReport turns that into Failed.
        /// </summary>
        private SignResult DoProcessReport(ReportInfo reportInfo,  int reviewerKey, ValidationMode validationMode, string newRisStatus, SendOnDemandSettings sodSettings)
        {
            String newRISReportStatus;
            // Keeps the dictation's current RIS status from before the edit. The size-exceeded
            // branch uses it to unlock the dictation back to this status. Typed reports and
            // reports without dictation details keep an empty string.
            string risDictationStatus = string.Empty;
            if (reportInfo.DictationMode != DictationMode.Typed &&
                reportInfo.DictationDetails != null)
            {
                risDictationStatus = reportInfo.DictationDetails.RisStatus;
            }
            bool fullyValidated = false;

            // Starts as the preliminary watermark. Only the fully validated branch switches it to
            // the validated watermark, so Auto mode and partial validation both keep the
            // preliminary one.
            WatermarkIndexes watermarkIndexe = WatermarkIndexes.WatermarkPreliminary;

            // Auto mode with a non-empty target status uses that status unchanged and leaves
            // reportInfo's status fields alone. Auto mode with an empty status falls into the else
            // branch. Auto is neither Full nor PreviewFull, so it ends up partially validated.
            if (validationMode == ValidationMode.Auto && !string.IsNullOrEmpty(newRisStatus))
            {
                newRISReportStatus = newRisStatus;
            }
            else
            {
                // Full validation needs both a Full or PreviewFull mode and FullyValidateAllowed.
                // For example, Full mode for a user who is not active in the hospital gives false,
                // and the report is saved as partially validated. FullyValidateAllowed reads
                // _model.ReportStatus, the status as loaded, not the reportInfo fields changed
                // below.
                fullyValidated = (validationMode == ValidationMode.PreviewFull ||
                                        validationMode == ValidationMode.Full) &&
                                        FullyValidateAllowed();

                if (fullyValidated) // if FullyValidateAllowed()
                {
                    newRISReportStatus = LiteralRisStatus.ValidatedLiteral;
                    // These assignments change the caller's reportInfo object in place, before
                    // ManageReportContent receives it.
                    reportInfo.ReportStatus = ReportStatusCode.Finalized;
                    reportInfo.IsPreliminary = false;
                    watermarkIndexe = WatermarkIndexes.WatermarkValidated;
                }
                else
                {
                    newRISReportStatus = LiteralRisStatus.PartiallyValidated;
                    reportInfo.ReportStatus = ReportStatusCode.PartiallyValidated;
                }
            }

            // Compose report container with current report based on report in ReportInfo
            ReportDetailsContainer reportDetailsContainer = ManageReportContent(reportInfo, watermarkIndexe, newRISReportStatus);

            // determine fields dependent on report/dictation condition
            bool withPutToOutOfSync = reportDetailsContainer.DictationDetails == null &&
                                      (_model.OriginalDictationMode != DictationMode.DictationPlusReportTypingMode &&
                                       _model.OriginalDictationMode !=
                                       DictationMode.Offline);

            // withPutToOutOfSync, computed just above, is true only when the container has no
            // dictation details and the original mode is neither DictationPlusReportTypingMode nor
            // Offline. A container with dictation details therefore gets RDY_FIN, and one without
            // gets a null status. If ManageReportContent returned null, reading its fields throws,
            // and ProcessReport reports Failed.
            string dictationStatus = reportDetailsContainer.DictationDetails == null
                                         ? null
                                         : withPutToOutOfSync
                                               ? "OUTOFSYNC"
                                               : "RDY_FIN";

            // The reviewer key comes from the caller, not from _model. The preliminary flag and
            // the last-change time come from reportInfo as loaded, with the preliminary flag
            // already set to false by the fully validated branch.
            EditReportAndDictationParams editReportAndDictationParams =
                    new EditReportAndDictationParams((int)reportInfo.ReportRef,
                                                     newRISReportStatus,
                                                     reviewerKey,
                                                     reportDetailsContainer.ReportBody,
                                                     reportDetailsContainer.DictationDetails,
                                                     dictationStatus,
                                                     reportInfo.LastChangeDateTime,
                                                     reportInfo.IsPreliminary,
                                                     withPutToOutOfSync);
            editReportAndDictationParams.AbnormalFlagCode = reportInfo.AbnormalFlagCode;
            editReportAndDictationParams.Application = BACKGROUND_SIGNOFF_APPLICATION;
            // Sends the status, body and dictation in one call. The result code chooses between
            // success and the unlock-and-throw branches below.
            var reportResult = TaskData.Instance.EditReportAndDictation(editReportAndDictationParams);
            switch (reportResult.resultCode)
            {
                // The report is saved. Send-on-demand runs first and uses the exact body just
                // sent. The return value then repeats the decision made at the top: Auto with a
                // given status is Preliminary, anything not fully validated is partial, and the
                // rest is Validated.
                case ReportEditResultCode.OK:
                    // send on demand
                    SendOnDemand(sodSettings, (int)reportInfo.ReportRef, editReportAndDictationParams.ReportBody, reportInfo.PatientRef);
                    if (validationMode == ValidationMode.Auto && !string.IsNullOrEmpty(newRisStatus))
                    {
                        return SignResult.Preliminary;
                    }
                    if (!fullyValidated)
                    {
                        return SignResult.PartialyValidated;
                    }
                    return SignResult.Validated;
                // The server reports that the report changed since it was loaded. The lock is
                // released before throwing, because the exception skips the unlock in
                // ProcessReport.
                case ReportEditResultCode.ReportWasChanged:
                    TaskData.Instance.UnlockBackgroundReportingServiceReportsAndExams( new []{_model.ReportKey.ToString()});
                    throw new ApplicationException(LR.GetString("LR_REPORT_EDITED_WARNING"));
                // The body is over the server size limit. This branch unlocks the dictation (back
                // to the status saved at the start) and the report directly through the locking
                // controller and the sign-off service. It then throws a message that includes the
                // configured BlobBufferSizeMax in MB.
                case ReportEditResultCode.ReportSizeExceededLimitation:
                    // unlock report and dictation before exit the function
                    if (reportInfo.DictationMode != DictationMode.Typed &&
                        reportInfo.DictationDetails.DictationKey != 0)
                    {
                        ControllerRegistry.Instance.LockingController.UnlockDictationAndExams(
                            reportInfo.DictationDetails.DictationKey, risDictationStatus);
                    }
                    var reportRefsForUnclocking = new[] {reportInfo.ReportRef.ToString()};
                    WebServices.Current.ReportSignOffService.UnlockReports(reportRefsForUnclocking);
                    throw new ApplicationException(string.Format("{0} ( {1} MB )",
                                                                  LR.GetString("LR_REPORT_SIZE_EXCEEDED_ERROR"),
                                                                  TaskData.Instance.RisServerParameters.
                                                                            BlobBufferSizeMax));
                // Any other result code unlocks the report and exams and throws with the code's
                // name, so the item ends as Failed.
                default:
                    TaskData.Instance.UnlockBackgroundReportingServiceReportsAndExams(new []{_model.ReportKey.ToString()});
                    throw new ApplicationException("Unsupported ReportEditResultCode: " + reportResult.resultCode);
            }
        }

        /// <summary>
        /// Delivers a saved report after sign-off. It does nothing when there are no settings or
        /// the report id is not positive. Carrier "P" prints through Word unless printing was
        /// cancelled. Any other non-empty carrier goes to the distribution web service, and an
        /// empty carrier does nothing.
        /// </summary>
        private void SendOnDemand(SendOnDemandSettings sodSettings, int reportId, ReportDetailsContainerReportBody reportBody, long patientKey)
        {
            if (sodSettings == null || reportId <= 0)
            {
                return;
            }

            if (sodSettings.Carrier == "P")
            {
                if (!sodSettings.PrintCancelled)
                {
                    // Loads the signed body into the shared Word instance as an RTF temp file.
                    // This replaces whatever document the sign step had open, so printing happens
                    // after the body has already been extracted and saved.
                    string localFileName = WinWord.SaveBlobToRTF(reportBody);
                    WinWord.OpenFile(localFileName);
                    // Refreshes autotexts only when there is a positive patient key and Word has
                    // an active document. The lambda passed in throws an ApplicationException with
                    // the PatientKeyMismatch message whenever UpdateAutoTexts invokes it.
                    if (reportId > 0 && patientKey > 0 && WinWord.WordApp.ActiveDocument != null)
                    {
                        // because print doesn't do a post validation step, we need to update the printed
                        // document with the latest autotexts...
                        WordReportControl.UpdateAutoTexts((int)patientKey, reportId, WinWord.WordApp, false, () => { throw new ApplicationException("PatientKeyMismatch!");});
                    }
                    // The report status is updated only when WinWord.Print reports success. A
                    // cancelled or failed print leaves the status as the sign step wrote it.
                    if (WinWord.Print(sodSettings))
                    {
                        UpdateReportStatusAfterPrint(_model.IsPreliminary, reportId);
                    }
                }
            }
            else if(!string.IsNullOrEmpty(sodSettings.Carrier))
            {
                SendOnDemand(reportId, sodSettings.Carrier, sodSettings.Address, sodSettings.DocDistributionServiceUrl);
            }
        }


        /// <summary>
        /// Sends a status-only edit after a print: the report key, a fixed status code, no reviewer
        /// (-1), and the preliminary and out-of-sync flags taken from _model. No body or dictation
        /// is included.
        /// </summary>
        private void UpdateReportStatusAfterPrint(bool printedReportIsPreliminary, int printedReportKey)
        {
            EditReportAndDictationParams editReportAndDictationParams = new EditReportAndDictationParams();
            editReportAndDictationParams.ReportKey = printedReportKey;
            // Never final-validated when printing!
            editReportAndDictationParams.NewReportStatus = "PL";
            // Don't set reviewerKey
            editReportAndDictationParams.ReviewerKey = -1;
            editReportAndDictationParams.IsPreliminary = printedReportIsPreliminary;
            editReportAndDictationParams.SignOffDictationPutToOutOfSync = _model.SignOffDictationPutToOutOfSync;

            // The edit result is not checked. An exception from this call passes up through
            // SendOnDemand to the caller's error handling.
            TaskData.Instance.EditReportAndDictation(editReportAndDictationParams);
        }


        /// <summary>
        /// Send report on demand to destination. Call back function will be invoke after sending request
        /// </summary>
        /// <param name="reportUID">report Unique ID</param>
        /// <param name="carrier">the report delivery method</param>
        /// <param name="address">some specific inforamtion to send out the report, depend on carrier.</param>
        internal void SendOnDemand(int reportUID, string carrier, string address, string docDistributionServiceUri)
        {
            try
            {

                // Uses a distribution service proxy with the default login session and the URL
                // from the send settings. It starts the call asynchronously and passes the proxy
                // itself as the async state, so the callback can finish the call on the same
                // object. An error while starting the call is logged and not rethrown, so it does
                // not change the sign result.
                DocDistributionService service = new DocDistributionService(LoginSessionManager.GetDefaultSession());
                service.Url = docDistributionServiceUri;
                AsyncCallback callback = new AsyncCallback(SendOnDemandDoneCallBack);
                Log.Debug("SendOnDemand(): sending report: " + reportUID + " to address: " + address +
                               " on carrier: " + carrier);
                service.BeginDistributeOnDemand(reportUID.ToString(), carrier, address, callback, service);
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, true);
            }
        }

        /// <summary>
        /// Runs when the asynchronous distribution call completes. EndDistributeOnDemand returns
        /// the service's value or rethrows the call's error, and either one is logged here. Nothing
        /// reaches the sign path, which has usually returned by then.
        /// </summary>
        private void SendOnDemandDoneCallBack( IAsyncResult asyncResult )
        {
            try
            {
                var service = (DocDistributionService)asyncResult.AsyncState;
                var returnValue = service.EndDistributeOnDemand(asyncResult);
                Log.Debug("SendOnDemandDoneCallBack(): distribute on demand returned: " + returnValue);
            }
            catch (Exception exception)
            {
                ExceptionLogger.LogException(exception, "SendOnDemandDoneCallBack(): could not handle send on demand callback", true);
            }
        }

        /// <summary>
        /// Looks up the report for a study through TaskDataStore, using the current report web
        /// service.
        /// </summary>
        private static ReportInfo FetchReportInfo(StudyInfo studyInfo)
        {
            return TaskDataStore.RequestReportInfo(studyInfo, WebServices.Current.ReportService);
        }

        /// <summary>
        /// Loads study info for a UID and rejects a null or empty UID up front. A failed lookup is
        /// logged and rethrown as WebServiceNotRespondingException with the study service URL. The
        /// finally block logs completion on both the success and the failure path.
        /// </summary>
        private static StudyInfo FetchStudyInfo(string studyUid)
        {
            if (string.IsNullOrEmpty(studyUid))
            {
                throw new ApplicationException("studyUid cannot be null or empty!");
            }

            Log.Info("FetchStudyInfo(): requesting study info for study UID " + studyUid);
            try
            {
                // Builds the study identifier with an empty domain and the UID as its text.
                IdType studyUidIdType = new IdType { IdDomain = "", IdText = studyUid };

                return WebServices.Current.StudyService.GetStudy(studyUidIdType);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException( e, "FetchStudyInfo(): GetStudy failed", true);

                throw new WebServiceNotRespondingException(WebServices.Current.StudyService.Url, e);
            }
            finally
            {
                Log.Info("FetchStudyInfo(): finished requesting study info");
            }
        }


        /// <summary>
        /// Resets _model and copies the report's fields into it. Along the way it resolves the
        /// author and reviewer keys: the "KEY" entry in the first author's OtherIds, then in the
        /// first responsible person's OtherIds, and the reviewer falls back to the author. For
        /// example, an author with OtherIds {KEY, "17"} and no responsible person gives AuthorKey
        /// 17 and ReviewerKey 17. A non-numeric KEY text makes int.Parse throw, and ProcessReport
        /// turns that into Failed.
        /// </summary>
        private void SetStudyDataOnModel(ReportInfo reportInfo, int studyKey, String studyUid, bool viewReportPermitted)
        {
            int authorKey = -1; // physicianKeyAuthor
            int reviewerKey = -1; // physicianKeyReviewer
            // Clears the previous item's study data from the reused model. The fields below then
            // set this report's values.
            _model.CleanStudyData();
            _model.CurrentStudyKey = studyKey;
            _model.EmptyReportChecked = false;
            _model.RemoveHiddenText = true;
            // Defaults to NoDictation. It is overwritten when a report is present, and again when
            // the dictation details carry their own mode.
            _model.OriginalDictationMode = DictationMode.NoDictation;
            if (reportInfo != null)
            {
                // Only the first listed author is stored as the model's author.
                if (reportInfo.ReportAuthor != null && reportInfo.ReportAuthor.Length > 0)
                {
                    _model.Author = reportInfo.ReportAuthor[0];
                }
                _model.Report = reportInfo.ReportBody;
                _model.ReportKey = (int)reportInfo.ReportRef;
                _model.AuthorIsResident = reportInfo.AuthorIsResident;
                _model.ReportRemark = reportInfo.Comment;
                _model.ReportStatus = reportInfo.ReportStatus;
                _model.LastChangeDateTime = reportInfo.LastChangeDateTime;
                _model.IsPreliminary = reportInfo.IsPreliminary;

                PersonInfoType[] authorsArray = reportInfo.ReportAuthor;
                if (authorsArray != null && authorsArray.Length != 0 && authorsArray[0].OtherIds != null)
                {
                    // The loop does not stop at a match, so when several OtherIds have the "KEY"
                    // domain, the last one wins.
                    for (int i = 0; i < authorsArray[0].OtherIds.Length; i++)
                    {
                        if (authorsArray[0].OtherIds[i].IdDomain == "KEY")
                        {
                            authorKey = int.Parse(authorsArray[0].OtherIds[i].IdText);
                        }
                    }
                }

                PersonInfoType[] responsibleArray = reportInfo.ReportResponsible;
                if (responsibleArray != null && responsibleArray.Length != 0 && responsibleArray[0].OtherIds != null)
                {
                    for (int i = 0; i < responsibleArray[0].OtherIds.Length; i++)
                    {
                        if (responsibleArray[0].OtherIds[i].IdDomain == "KEY")
                        {
                            reviewerKey = int.Parse(responsibleArray[0].OtherIds[i].IdText);
                        }
                    }
                }

                // A report without a responsible person's key is reviewed under the author's key.
                // When neither key is found, both stay -1.
                if (reviewerKey == -1 && authorKey != -1)
                {
                    reviewerKey = authorKey;
                }

                // These template keys can be overwritten further down by the dictation's
                // ReportTemplateKey when dictation details exist.
                if (reportInfo.Template != null)
                {
                    _model.TemplateKey = (int)reportInfo.Template.ReportTemplateRef;
                }
                if (reportInfo.TemplateType != null)
                {
                    _model.ReportTypeKey = (int)reportInfo.TemplateType.ReportTemplateTypeRef;
                }
                _model.OriginalDictationMode = _model.CurrentDictationMode = reportInfo.DictationMode;
                _model.PatientKey = (int)reportInfo.PatientRef;

                if (reportInfo.LastReportStatusDoneBy != null && reportInfo.LastReportStatusDoneBy.Length > 0)
                {
                    _model.LastReportStatusDoneBy = reportInfo.LastReportStatusDoneBy[0];
                }
                _model.LastReportingWorkstation = reportInfo.LastReportingWorkstation;
                _model.ReportLastChangedBy = reportInfo.LastChangedBy;

                _model.DictationStatus = reportInfo.DictationRisStatus;

                // For an addendum, wraps the parent's details in a new DiagnosticRadiologyReport
                // and ReportInfo so the parent's key and body are available. SaveReportGeneral
                // writes signed addenda to OriginalReportKey, and the merge reads the parent body
                // from OriginalReportInfo. The remark is replaced with the parent's comment.
                if (reportInfo.OriginalReportDetails != null)
                {
                    var newDiagnosticReport = new DiagnosticRadiologyReport();
                    newDiagnosticReport.ReportDetails = reportInfo.OriginalReportDetails;
                    _model.OriginalReportInfo = new ReportInfo(newDiagnosticReport, studyUid, reportInfo.LinkedStudies);
                    _model.OriginalReportKey = (int) _model.OriginalReportInfo.ReportRef;
                    _model.ReportRemark = reportInfo.OriginalReportDetails.Comment;
                }
            }
            else
            {
                // Without a report, the model gets an empty body, key -1, patient key 0 and the
                // NoText status.
                _model.Report = null;
                _model.ReportKey = -1;
                _model.AuthorIsResident = false;
                _model.ReportStatus = ReportStatusCode.NoText;
                _model.PatientKey = 0;
            }

            if (reportInfo.DictationDetails != null)
            {
                _model.Dictation = reportInfo.DictationDetails;
                // When the report itself says NoDictation but its dictation details carry a real
                // mode (anything other than -1), the dictation's mode becomes both the original
                // and the current mode.
                if (reportInfo.DictationMode == DictationMode.NoDictation && (int)reportInfo.DictationDetails.DictationMode != -1)
                {
                    _model.OriginalDictationMode = _model.CurrentDictationMode = reportInfo.DictationDetails.DictationMode;
                }

                // Keeps the dictation context for Interactive or Offline dictation and clears both
                // contexts for every other mode, so no context is carried over from an earlier
                // report.
                switch (reportInfo.DictationDetails.DictationMode)
                {
                    case DictationMode.Interactive:
                        _model.InteractiveContext = reportInfo.DictationDetails.Context;
                        break;
                    case DictationMode.Offline:
                        _model.OfflineContext = reportInfo.DictationDetails.Context;
                        break;
                    default:
                        _model.OfflineContext = null;
                        _model.InteractiveContext = null;
                        break;
                }
                _model.DictationPriority = reportInfo.DictationDetails.DictationPriority;
                // The dictation's template key replaces the template key taken from the report.
                _model.TemplateKey = reportInfo.DictationDetails.ReportTemplateKey;

                // When no author key was found in the report's authors, the dictation's author key
                // and author are used instead.
                if (authorKey == -1)
                {
                    authorKey = reportInfo.DictationDetails.DictationAuthorKey;
                    _model.Author = reportInfo.DictationDetails.DictationAuthor;
                }
                _model.LastDictationgWorkstation = reportInfo.DictationDetails.LastDictatingWorkstation;
                _model.DictationLastChangedBy = reportInfo.DictationDetails.LastChangedBy;

                // A partially recorded dictation makes the model report NoText, whatever status
                // was copied from the report.
                if (reportInfo.DictationDetails.DictationStatus == DictationStatus.Partial) // Partial eqivalent to MarkedToBeDeleted
                {
                    _model.ReportStatus = ReportStatusCode.NoText;
                }
            }
            // ProcessReport always passes false here. The author and reviewer keys resolved above
            // are stored last, so the permission checks see the final values.
            _model.ViewReportPermitted = viewReportPermitted;
            _model.AuthorKey = authorKey;
            _model.ReviewerKey = reviewerKey;

            _model.LastRecievedStudyUid = studyUid;
        }

        /// <summary>
        /// Decides whether the current physician may fully validate. An inactive user or an already
        /// finalized report is refused first. With extended sign-off rights, the only refusal is
        /// the combination of a single validation button, a reviewer who is not the current
        /// physician, and a status other than partially validated. Without extended rights, the
        /// resident and non-resident rules below apply, and anything they do not match returns
        /// false.
        /// </summary>
        private bool FullyValidateAllowed()
        {
            if (!TaskData.Instance.IsUserActiveInHospital())
            {
                return false;
            }

            // Status Validated
            if (_model.ReportStatus == ReportStatusCode.Finalized)
            {
                return false;
            }

            if (TaskData.Instance.RisParameters.ExtendedSignoffAndEditRights)
            {
                if (!TaskData.Instance.RisParameters.EnableTwoValidationButtons && 
                    _model.ReviewerKey != _model.CurrentPhysicianKey &&
                    _model.ReportStatus != ReportStatusCode.PartiallyValidated)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else // not extended_signoff_rights
            {
                // A resident's report can be fully validated only by its reviewer, either directly
                // or through the proxy list.
                if (_model.AuthorIsResident)
                {
                    if (_model.CurrentPhysicianKey == _model.ReviewerKey)
                    {
                        return true;
                    }
                    else if (_model.ProxyFromList.Contains(_model.ReviewerKey))
                    {
                        return true;
                    }
                }
                else
                {

                    // For a non-resident author, the checks run in order. For example, with author
                    // 5, reviewer 5, current physician 9 and proxy list {5}, the first check fails
                    // and the second succeeds. With author 5, reviewer 8 and current physician 8,
                    // only a partially validated status allows it.
                    if (_model.CurrentPhysicianKey == _model.AuthorKey &&
                        _model.CurrentPhysicianKey == _model.ReviewerKey)
                    {
                        return true;
                    }
                    else if (_model.AuthorKey == _model.ReviewerKey &&
                             _model.ProxyFromList.Contains(_model.AuthorKey))
                    {
                        return true;
                    }
                    else if (_model.CurrentPhysicianKey == _model.ReviewerKey &&
                             _model.ReportStatus == ReportStatusCode.PartiallyValidated)
                    {
                        return true;
                    }
                    else if (_model.ProxyFromList.Contains(_model.ReviewerKey) &&
                        _model.ReportStatus == ReportStatusCode.PartiallyValidated)
                    {
                        return true;
                    }
                }
                return false;
            }

        }

        /// <summary>
        /// Decides whether the current physician may validate at all. DoProcessAddendum uses it for
        /// non-Auto modes, and IsPartiallyValidateAllowed also calls it. Inactive users and
        /// finalized reports are refused, and extended rights allow everything else. A partially
        /// validated report needs the given reviewer to be the current physician, or either of them
        /// to be in the proxy list. Otherwise the author or a proxy for the author may validate,
        /// and for a resident author so may the reviewer or the reviewer's proxy.
        /// </summary>
        private bool ValidationAllowed(int reviewerKey)
        {
            if (!TaskData.Instance.IsUserActiveInHospital())
            {
                return false;
            }

            // Status Validated
            if (_model.ReportStatus == ReportStatusCode.Finalized)
            {
                return false;
            }

            if (TaskData.Instance.RisParameters.ExtendedSignoffAndEditRights)
            {
                return true;
            }

            // not extended_signoff_rights
            if (_model.ReportStatus == ReportStatusCode.PartiallyValidated)
            {
                // For example, with reviewer 8, current physician 9 and proxy list {8}, the third
                // condition holds and validation is allowed.
                if (reviewerKey == _model.CurrentPhysicianKey ||
                    _model.ProxyFromList.Contains(_model.CurrentPhysicianKey) ||
                    _model.ProxyFromList.Contains(reviewerKey))
                {
                    return true;
                }

                return false;
            }

            if (_model.AuthorKey == _model.CurrentPhysicianKey || _model.ProxyFromList.Contains(_model.AuthorKey))
            {
                return true;
            }
            else if (_model.AuthorIsResident)
            {
                if (reviewerKey == _model.CurrentPhysicianKey || _model.ProxyFromList.Contains(reviewerKey))
                {
                    return true;
                }
            }


            return false;
        }


        /// <summary>
        /// Partial validation needs the server setting to be enabled, a report that is not already
        /// partially validated, and ValidationAllowed for the model's reviewer.
        /// </summary>
        private bool IsPartiallyValidateAllowed()
        {
            return (TaskData.Instance.RisServerParameters.PartialValidationEnabled &&
                _model.ReportStatus != ReportStatusCode.PartiallyValidated &&
                ValidationAllowed(_model.ReviewerKey));
        }


        /// <summary>
        /// Writes a status line into the open Word document when the status and the configuration
        /// call for one. The return value is true when the line was handled, including the "-" text
        /// case where nothing is inserted. It is false for a deletion mark or when no line is
        /// needed. The callers in this class ignore the return value.
        /// </summary>
        public bool InsertStatusLineAndTable(string status, bool isAddendum)
        {
            if (status == LiteralRisStatus.MarkedToBeDeleted)
            {
                return false;
            }

            // A line is needed for the insert-line status, for an Always setting, or for a
            // ValidationChange setting with a partially validated or validated status. For
            // example, ValidationChange with the new-report status needs no line.
            if (status == LiteralRisStatus.InsertLineLiteral ||
                    StatusLineNeedNeeded == InsertStatusLine.Always ||
                    (StatusLineNeedNeeded == InsertStatusLine.ValidationChange &&
                        (status == LiteralRisStatus.PartiallyValidated || status == LiteralRisStatus.ValidatedLiteral)))
            {
                string statusLiteral;
                // In-progress statuses use their own status name. For any other status, an
                // addendum uses the addendum-validated name and a plain report uses the status's
                // own name, so a validated addendum is labelled differently from a validated
                // report.
                if (status == LiteralRisStatus.PartiallyValidated ||
                        status == LiteralRisStatus.NewReportLiteral ||
                        status == LiteralRisStatus.InsertLineLiteral ||
                        status == LiteralRisStatus.ModifiedReportLiteral)
                {
                    statusLiteral = TaskData.Instance.GetStatusName(status, "L");
                }
                else
                {
                    statusLiteral = isAddendum ?
                        TaskData.Instance.GetStatusName(LiteralRisStatus.AddendumValidatedLiteral, "L") :
                        TaskData.Instance.GetStatusName(status, "L");
                }
                var userName = _model.UserName;
                // Addenda take their text from StatuslineAddendumText and plain reports from
                // StatusLineText. This reads RisParameters directly, without the null check the
                // properties below make.
                var persName = isAddendum ? TaskData.Instance.RisParameters.StatuslineAddendumText : TaskData.Instance.RisParameters.StatusLineText;
                var statuslineType = TextDocVal;

                if (persName == "-")
                {
                    return true; //statusline is written by impax...
                }
                
                WinWord.InsertStatusLine(userName, 
                    statuslineType, 
                    statusLiteral, 
                    persName);

                return true;
            }
            return false;

        }
        /// <summary>
        /// Falls back to Never when the RIS parameters are not loaded, so no status line is forced
        /// in that case.
        /// </summary>
        public InsertStatusLine StatusLineNeedNeeded
        {
            get
            {
                if (TaskData.Instance.RisParameters != null)
                {
                    return TaskData.Instance.RisParameters.StatusLineNeed;
                }
                return InsertStatusLine.Never;
            }
        }
        /// <summary>
        /// Returns the configured status line text, or an empty string when the RIS parameters are
        /// not loaded.
        /// </summary>
        public string StatusLineText
        {
            get
            {
                if (TaskData.Instance.RisParameters != null)
                {
                    return TaskData.Instance.RisParameters.StatusLineText;
                }
                return "";
            }
        }
        /// <summary>
        /// Status line type passed to InsertStatusLine. It is empty when the RIS parameters are not
        /// loaded.
        /// </summary>
        public string TextDocVal
        {
            get
            {
                if (TaskData.Instance.RisParameters != null)
                {
                    return TaskData.Instance.RisParameters.TextDocVal;
                }
                return "";
            }
        }

        ///  <summary>
        /// Compose report container with current report based on report in ReportInfo
        ///  </summary>
        ///  <param name="reportInfo"></param>
        ///  <param name="watermarkIndexe"></param>
        ///  <param name="newRISReportStatus"></param>
        /// <returns>A ReportDetailsContainer or null when signing up fails </returns>
        private ReportDetailsContainer ManageReportContent(ReportInfo reportInfo, WatermarkIndexes watermarkIndexe, string newRISReportStatus)
        {
            // Stays null when the RTF path fails before GetReportBody returns. DoProcessReport
            // then fails when it reads the container.
            ReportDetailsContainer reportDetailsContainer = null;

            //Check if cyto or interactive new OR inderictive not outofsync
            if (!(_model.UseSpeechMagic && _model.UseInteractiveForCurrent
                  && reportInfo.DictationMode == DictationMode.Interactive &&
                  reportInfo.DictationRisStatus != LiteralRisStatus.OutOfSync
                  && reportInfo.DictationDetails != null && reportInfo.DictationDetails.DictationStatus != DictationStatus.Interactive)) // opensave can be changed to oridginal report!
            {
                // Taken unless all of these hold: speech and interactive-for-current are on, the
                // report was dictated interactively, its dictation is not out of sync, dictation
                // details exist, and the dictation status is not Interactive. In the RTF path, the
                // report body is saved as an RTF temp file and opened in the shared Word instance.
                String localFileName =
                    WinWord.SaveBlobToRTF(reportInfo.ReportBody);
                WinWord.OpenFile(localFileName);
                // Watermark, autotext and status line are applied before the body is read back, so
                // the saved body includes them. Exceptions are logged and swallowed, and the
                // method returns whatever container was built so far.
                try
                {
                    WinWord.ManageWatermarkAndAutoText(reportInfo, watermarkIndexe);
                    InsertStatusLineAndTable(newRISReportStatus, reportInfo.OriginalReportDetails != null);

                    reportDetailsContainer = WinWord.GetReportBody(TaskData.Instance.RisParameters.StorageFormatIsRTF, localFileName);
                    // When the model holds a dictation with exactly three bodies, the returned
                    // dictation is marked OutOfSync.
                    if (_model.DictationKey != 0 && _model.Dictation.DictationBodies != null && _model.Dictation.DictationBodies.Length == 3)
                    {
                        reportDetailsContainer.DictationDetails.RisStatus = LiteralRisStatus.OutOfSync; // for opensave record_doc stay on partyly or validate
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
            else
            {
                string localFileName;
                string tempSrrFileName;
                string tempWavFileName;
                // The dictation path writes the dictation bodies to a document plus separate
                // recognition and audio temp files. It opens the document and attaches the
                // existing dictation to the model before editing.
                WinWord.SaveBlobToIADoc(reportInfo.DictationDetails.DictationBodies, out localFileName, out tempSrrFileName, out tempWavFileName);
                WinWord.OpenFile(localFileName);
                WinWord.InitializeExistingDictation(_model, tempSrrFileName, tempWavFileName);

                DictationBody[] dictationBodies = null;
                try
                {
                    WinWord.ManageWatermarkAndAutoText(reportInfo, watermarkIndexe);
                    InsertStatusLineAndTable(newRISReportStatus, reportInfo.OriginalReportDetails != null);
                    reportDetailsContainer = new ReportDetailsContainer();
                    // FinishDictation fills both the dictation bodies and the container's report
                    // body through ref parameters.
                    WinWord.FinishDictation(ref dictationBodies, ref reportDetailsContainer.ReportBody, localFileName, tempSrrFileName, tempWavFileName, _model);
                    reportDetailsContainer.DictationDetails = reportInfo.DictationDetails;
                    // This reuses the reportInfo's own DictationDetails object, so the caller's
                    // reportInfo also sees the new bodies.
                    reportDetailsContainer.DictationDetails.DictationBodies = dictationBodies;
                }
                catch (Exception e)
                {
                    Log.Error(e);
                    return null;
                }
                finally
                {
                    // The interactive document is closed whether FinishDictation succeeded or not.
                    // On failure the method returns null.
                    WinWordBackgroundReportingService.EnsureIADocumentIsClosed(_model);
                }
            }
            return reportDetailsContainer;
        }
        /// <summary>
        /// Creates the shared Word service on first use and again after Dispose has set the field
        /// to null.
        /// </summary>
        private static WinWordBackgroundReportingService WinWord
        {
            get { return _winWord ?? (_winWord = new WinWordBackgroundReportingService()); }
        }
        /// <summary>
        /// Disposes the process-wide web services and the shared Word service and sets both to
        /// null. This affects every controller instance in the process. Word is recreated on its
        /// next use through WinWord, but WebServices.Current is not recreated here.
        /// </summary>
        public void Dispose()
        {
            if (WebServices.Current != null)
            {
                WebServices.Current.Dispose();
            }
            WebServices.Current = null;
            if (_winWord != null)
            {
               _winWord.Dispose(); 
            }

            _winWord = null;
        }


        /// <summary>
        /// Picks the addendum status from the save flags and may update _model.ReportStatus to
        /// match. Unsigning gives new or modified. Signing, or an already partially validated
        /// report, gives validated (Full or PreviewFull with FullyValidateAllowed) or partially
        /// validated. Otherwise the result is new or modified. A new addendum also moves the model
        /// to InProgress, while a modified one keeps its status.
        /// </summary>
        public string GetAddendumStatus(InsertStatusTableForSignReportParams insertStatusTableForSignReportParams)
        {
            string newRisStatus;
            if (!insertStatusTableForSignReportParams.UnsignDuringSave)
            {
                if (insertStatusTableForSignReportParams.SignDuringSave ||
                    _model.ReportStatus == ReportStatusCode.PartiallyValidated)
                {
                    // For example, a signed save in Partial mode skips this branch and becomes
                    // partially validated. A signed Full save for a user without full rights also
                    // ends as partially validated.
                    if (insertStatusTableForSignReportParams.SignDuringSave &&
                        (insertStatusTableForSignReportParams.ValidationMode == ValidationMode.PreviewFull ||
                         insertStatusTableForSignReportParams.ValidationMode == ValidationMode.Full))
                    {
                        if (FullyValidateAllowed())
                        {
                            newRisStatus = LiteralRisStatus.ValidatedLiteral;
                            _model.ReportStatus = ReportStatusCode.Finalized;
                            _model.IsPreliminary = false;
                        }
                        else
                        {
                            newRisStatus = LiteralRisStatus.PartiallyValidated;
                            _model.ReportStatus = ReportStatusCode.PartiallyValidated;
                        }
                    }
                    else
                    {
                        newRisStatus = LiteralRisStatus.PartiallyValidated;
                        _model.ReportStatus = ReportStatusCode.PartiallyValidated;
                    }
                }
                else
                {
                    if (insertStatusTableForSignReportParams.NewReport)
                    {
                        newRisStatus = LiteralRisStatus.NewReportLiteral;
                        _model.ReportStatus = ReportStatusCode.InProgress;
                    }
                    else
                    {
                        newRisStatus = LiteralRisStatus.ModifiedReportLiteral;                        
                    }
                }
            }
            else
            {
                if (insertStatusTableForSignReportParams.NewReport)
                {
                    newRisStatus = LiteralRisStatus.NewReportLiteral;
                    _model.ReportStatus = ReportStatusCode.InProgress;
                }
                else
                {
                    newRisStatus = LiteralRisStatus.ModifiedReportLiteral;                    
                }
            }
            return newRisStatus;
        }

        /// <summary>
        /// Loads the addendum into Word, checks the validation rights, writes the status line and
        /// watermark, and saves the addendum with SaveAddendum. On a successful Full save, it
        /// merges the addendum into the parent report, saves the parent, and sends it on demand. A
        /// non-Auto mode without validation rights returns a failed result without saving.
        /// </summary>
        public SaveResult DoProcessAddendum(ValidationMode validationMode, ReportInfo reportInfo,
                                            string newRisStatus, bool isNewAddendum, SendOnDemandSettings sodSettings)
        {
            SaveResult saveResult = null;
            string tempFileNameSpeechFree = string.Empty;
            string tempSrrFileNameSpeechFree = string.Empty;
            string tempWavFileNameSpeechFree = string.Empty;

            //Check if cyto or interactive new OR inderictive not outofsync
            if (!(_model.UseSpeechMagic && _model.UseInteractiveForCurrent
                  && reportInfo.DictationMode == DictationMode.Interactive &&
                  reportInfo.DictationRisStatus != LiteralRisStatus.OutOfSync
                  && reportInfo.DictationDetails != null && reportInfo.DictationDetails.DictationStatus != DictationStatus.Interactive)) // opensave can be changed to oridginal report!)
            {
                // Uses the same condition as ManageReportContent to choose between an RTF document
                // and an interactive document with recognition and audio files. The temp names
                // stay empty for the RTF case.
                tempFileNameSpeechFree = WinWord.SaveBlobToRTF(reportInfo.ReportBody);
                WinWord.OpenFile(tempFileNameSpeechFree);
            }
            else // can be only SpeechMagic at the moment;
            {
                WinWord.SaveBlobToIADoc(reportInfo.DictationDetails.DictationBodies, out tempFileNameSpeechFree,
                                        out tempSrrFileNameSpeechFree, out tempWavFileNameSpeechFree);
                WinWord.OpenFile(tempFileNameSpeechFree);
                WinWord.InitializeExistingDictation(_model, tempSrrFileNameSpeechFree, tempWavFileNameSpeechFree);
            }


            // Auto mode always proceeds. Every other mode needs ValidationAllowed for the model's
            // reviewer.
            if (validationMode == ValidationMode.Auto || ValidationAllowed(_model.ReviewerKey))
            {
                // Full and PreviewFull collapse to Full or Partial here, so the rest of the method
                // never sees PreviewFull. For example, PreviewFull for a user who passes
                // ValidationAllowed but not FullyValidateAllowed continues as Partial.
                if (validationMode == ValidationMode.Full || validationMode == ValidationMode.PreviewFull)
                {
                    // check if with or without singnature
                    validationMode = FullyValidateAllowed()
                                         ? ValidationMode.Full
                                         : ValidationMode.Partial;
                }

                // Unprotects the active document before the status line and watermark are written
                // into it.
                WordReportControl.UnprotectWord(false, WinWord.WordApp.ActiveDocument);

                // Updates RisStatus according to these values:
                // unsignDuringSave and signDuringSave
                // reportAndDictationStatus.reportStatus == ValidationStatus.PartialValidation;
                // reportAndDictationStatus.reportStatus == ValidationStatus.Validation;

                var insertStatusTableForSignReportParams = new InsertStatusTableForSignReportParams
                                                               {
                                                                   NewReport = isNewAddendum,
                                                                   SignDuringSave = validationMode == ValidationMode.Full || validationMode == ValidationMode.PreviewFull ||
                                                                   validationMode == ValidationMode.Partial,
                                                                   UnsignDuringSave = false,
                                                                   ValidationMode = validationMode
                                                               };


                // A non-empty status from the caller wins. Otherwise GetAddendumStatus decides,
                // and that can also change _model.ReportStatus.
                string addendumStatus = string.IsNullOrEmpty(newRisStatus) ? GetAddendumStatus(insertStatusTableForSignReportParams) : newRisStatus;

                InsertStatusLineAndTable(addendumStatus, true);

                // Only a Full save gets the validated watermark. Partial and Auto saves keep the
                // preliminary one.
                WinWord.ManageWatermarkAndAutoText(reportInfo, validationMode == ValidationMode.Full ? WatermarkIndexes.WatermarkValidated : WatermarkIndexes.WatermarkPreliminary);

                ReportDetailsContainer reportDetails = new ReportDetailsContainer();
                // The body is read from Word here only for a Full save without interactive
                // dictation. Otherwise it stays null, and SaveReportGeneral gets it from
                // StopReport or FinishDictation.
                if (validationMode == ValidationMode.Full && _model.CurrentDictationMode != DictationMode.Interactive)
                {
                    reportDetails = WinWord.GetReportBody(TaskData.Instance.RisParameters.StorageFormatIsRTF, null);
                }

                saveResult = SaveAddendum(reportDetails.ReportBody, validationMode, tempFileNameSpeechFree, tempSrrFileNameSpeechFree, tempWavFileNameSpeechFree, addendumStatus, isNewAddendum);

                // An oversized addendum returns straight away. The unlock, the merge and the
                // closing of the interactive document below are all skipped.
                if (saveResult.SizeExceededMax)
                {
                    Log.Error(string.Format("{0} ( {1} MB )",
                                                  LR.GetString("LR_REPORT_SIZE_EXCEEDED_ERROR"),
                                                  TaskData.Instance.RisServerParameters.BlobBufferSizeMax));
                    return saveResult;
                }

                // Releases the background service's locks on both the parent report and the
                // addendum.
                TaskData.Instance.UnlockBackgroundReportingServiceReportsAndExams(new []{_model.OriginalReportKey.ToString(),  _model.ReportKey.ToString()});

                // An addendum the server refused to save is not merged into the parent.
                if (validationMode == ValidationMode.Full && !saveResult.Failed)
                {
                    // Prefers the body read from Word; when that was not read, the body returned
                    // by SaveAddendum is used. A merge that failed (null body) fails the sign.
                    var mergedBody = MergeExtendedAddendumInParentReport(reportDetails.ReportBody ?? saveResult.ReportDetailsContainerReportBody);
                    // A merge that returned no body is turned into a failed result without saving
                    // the parent.
                    saveResult = mergedBody != null ? SaveMergedReportOnFullSign(mergedBody) : new SaveResult { Failed = true };
                    // The parent is sent on demand under the parent's report key with the merged
                    // body, and only after its save succeeded.
                    if (!saveResult.Failed)
                    {
                        // if save to Db was OK, send addendum to print and / or DDS
                        SendOnDemand(sodSettings, (int)reportInfo.OriginalReportDetails.ReportRef, mergedBody, reportInfo.PatientRef);
                    }
                }
                // Closes the interactive document on the normal path. The early return for an
                // oversized addendum does not reach this line.
                WinWordBackgroundReportingService.EnsureIADocumentIsClosed(_model);
            }
            else
            {
                // cancel wait after speech mike event
                ControllerRegistry.Instance.AddendumController.IgnoreSpeechMikeEvents = false;

                saveResult = new SaveResult { Failed = true };
            }
            return saveResult;
        }

        /// <summary>
        /// Saves the merged parent body as a signed, fully validated addendum merge with the
        /// addendum-validated status. Because it signs an addendum, SaveReportGeneral targets
        /// OriginalReportKey and uses the parent's responsible person as reviewer. The empty temp
        /// file names keep it out of the interactive dictation branch.
        /// </summary>
        internal SaveResult SaveMergedReportOnFullSign(ReportDetailsContainerReportBody reportBody)
        {
            var reportDetailsContainer = new ReportDetailsContainer();
            // new reportBody

            reportDetailsContainer.ReportBody = reportBody;

            var saveReportParams = new SaveReportParams
                                       {
                                           NewReport = false,
                                           SignDuringSave = true,
                                           UnsignDuringSave = false,
                                           ValidationMode = ValidationMode.Full,
                                           ReportDetailsContainer =
                                               reportDetailsContainer,
                                           IsAddendum = true,
                                           ReloadReportFromDatabase = false,
                                           NewReportStatus
                                               =
                                               LiteralRisStatus.AddendumValidatedLiteral,
                                           IsAddendumMerging = true
                                       };
            return SaveReportGeneral(saveReportParams, string.Empty, string.Empty,
                              string.Empty);
        }
        private SaveResult SaveAddendum(
            ReportDetailsContainerReportBody reportBody,
            ValidationMode reportValidationMode,
            string tempReportFileName,
            string tempSrrFileName,
            string tempWavFileName, string status, bool isNewAddendum)
        {
            // Maps the mode to a status. Auto keeps the given status. Partial becomes partially
            // validated and asks for a reload from the database. Any other mode, which in practice
            // is Full, becomes the MarkedToBeDeleted literal. For example, a Full save sends
            // MarkedToBeDeleted with no reload.
            bool reloadReportFromDatabase = reportValidationMode == ValidationMode.Partial;
            string newReportStatus = reportValidationMode == ValidationMode.Auto
                                         ? status
                                         : reloadReportFromDatabase
                                               ? LiteralRisStatus.PartiallyValidated
                                               : LiteralRisStatus.MarkedToBeDeleted;
            // not PV or DL 

            ReportDetailsContainer reportDetailsContainer = new ReportDetailsContainer();
            // new reportBody

            reportDetailsContainer.ReportBody = reportBody;

            // SignDuringSave is false, so SaveReportGeneral writes to the addendum's own key
            // (_model.ReportKey), not the parent's.
            var saveReportParams = new SaveReportParams
                                       {
                                           NewReport = isNewAddendum,
                                           SignDuringSave = false,
                                           UnsignDuringSave = false,
                                           ValidationMode = reportValidationMode,
                                           ReportDetailsContainer = reportDetailsContainer,
                                           IsAddendum = true,
                                           ReloadReportFromDatabase = reloadReportFromDatabase,
                                           NewReportStatus = newReportStatus,
                                           IsAddendumMerging = false
                                       };

            return SaveReportGeneral(saveReportParams,  tempReportFileName, tempSrrFileName, tempWavFileName);
        }

        /// <summary>
        /// Shared save routine. It chooses the body and dictation payload, picks the target key and
        /// reviewer, sends one EditReportAndDictation call, and maps the result code into a
        /// SaveResult. Lock expiry, a locked report and an oversized report set Failed. Any other
        /// code leaves Failed false. The final report body is returned in the result because the
        /// model's edit data is cleared before the method returns.
        /// </summary>
        public SaveResult SaveReportGeneral(SaveReportParams saveReportParams, String tempReportFileName, String tempSrrFileName, String tempWavFileName)
        {
            if (ClientPerformanceLogger.IsEnabled())
            {
                // Signed saves time as validation and other saves time as plain saves. No matching
                // end call is made in this method.
                if (saveReportParams.SignDuringSave)
                {
                    ClientPerformanceLogger.TextAreaValidateReportBegin(new Timestamp());
                }
                else
                {
                    ClientPerformanceLogger.TextAreaSaveReportBegin(new Timestamp());                    
                }
            }

            SaveResult saveResult = new SaveResult { SizeExceededMax = false };

            // Runs the pre-save macro hook before the body is read, so changes it makes are
            // included.
            ReportingComponentResolver.ImpaxSpecific.RunMacroBeforeSave();
            string newReportStatus = string.Empty;
            if (saveReportParams.NewReportStatus != null)
            {
                newReportStatus = saveReportParams.NewReportStatus;
            }

            // Only the validated and addendum-validated literals count as full validation. A null
            // status is compared as an empty string.
            saveResult.FullyValidated = newReportStatus == LiteralRisStatus.ValidatedLiteral ||
                                        newReportStatus == LiteralRisStatus.AddendumValidatedLiteral;

            DictationBody[] dictationBody = null;
            ReportDetailsContainerReportBody newReportBody = null;

            DictationInfo dictationInfo = null;

            string risReportMark = null;
            string dictationStatus = null;
            // With int.MinValue the later check for -2 or above fails. The only adaptation result
            // set is therefore -3, for an author other than the current physician.
            int adaptedResult = int.MinValue; // no adatationResult in the moment..

            // Dictation is finished from the recognition and audio files only when interactive is
            // on for the current report, both temp names are non-empty, and this is an addendum
            // whose original was dictated interactively and whose status is new, modified or
            // partially validated.
            if (_model.UseInteractiveForCurrent && !string.IsNullOrEmpty(tempSrrFileName) &&
                !string.IsNullOrEmpty(tempWavFileName) && (saveReportParams.IsAddendum && _model.OriginalDictationMode == DictationMode.Interactive &&
                                                          IsStatusNewOrModifiedOrPartiallyValidate(saveReportParams.NewReportStatus)))
            {
                if ((!saveReportParams.IsAddendum  || (saveReportParams.IsAddendum && saveReportParams.NewReportStatus != LiteralRisStatus.AddendumReportReady))   )
                {
                    if (_model.OriginalDictationMode == DictationMode.Interactive ||
                        _model.OriginalDictationMode == DictationMode.NoDictation)
                    {
                        // Finish dictation
                        WinWord.FinishDictation(ref dictationBody, ref newReportBody, tempReportFileName, tempSrrFileName,
                                       tempWavFileName, _model);
                    }
                }
            }
            else
            {
                // A Full addendum save whose model holds a dictation with exactly three bodies
                // sends that dictation along, marked OutOfSync.
                if (saveReportParams.IsAddendum && saveReportParams.ValidationMode == ValidationMode.Full &&
                    _model.DictationKey != 0 && _model.Dictation.DictationBodies != null &&
                    _model.Dictation.DictationBodies.Length == 3)
                {
                    dictationInfo = _model.Dictation;

                    dictationStatus = LiteralRisStatus.OutOfSync;
                    //For opensave record_doc stay on partyl or validate
                }

                // A body supplied by the caller is used as is. Otherwise the body is taken from
                // Word by StopReport. For example, SaveAddendum in Partial mode passes a null
                // body, so StopReport supplies it.
                if ((saveReportParams.ReportDetailsContainer != null) && (saveReportParams.ReportDetailsContainer.ReportBody != null))
                {
                    newReportBody = saveReportParams.ReportDetailsContainer.ReportBody;
                }
                else
                {
                        newReportBody = WinWord.StopReport();
                }
            }


            // Replaces the caller's container with a new one holding just the chosen body. That
            // body is returned at the end of the method.
            saveReportParams.ReportDetailsContainer = new ReportDetailsContainer();
            saveReportParams.ReportDetailsContainer.ReportBody = newReportBody;

            // Builds the dictation payload for a new, modified or partially validated addendum.
            // For a new addendum with interactive on, a fresh dictation of type "A" is created and
            // marked RDY_FIN. For an existing addendum, the existing dictation is updated when new
            // bodies exist. Otherwise the dictation is marked out of sync, or only its RIS status
            // is kept for unlocking.
            if (saveReportParams.NewReportStatus != LiteralRisStatus.AddendumValidatedLiteral &&
                  saveReportParams.IsAddendum && IsStatusNewOrModifiedOrPartiallyValidate(saveReportParams.NewReportStatus))
            // for new addendum or modified addendum (with speech only) rdy_fin and blobs for dict
            {
                if (saveReportParams.NewReport)
                {
                    if (_model.UseInteractiveForCurrent)
                    {
                        // arrowed only with speech magic! for addendum with ic and sm 
                        dictationInfo = new DictationInfo
                                            {
                                                DictationBodies = dictationBody,
                                                DictationPriority =
                                                    _model.DictationPriority,
                                                DictationStatus = DictationStatus.Open,
                                                DictationMode =
                                                    _model.CurrentDictationMode,
                                                Context = _model.SpeechContext,
                                                Type = "A"
                                            };


                        // Both dictation branches record the speech version and server root with
                        // the dictation.
                        dictationStatus = "RDY_FIN";
                        dictationInfo.SpeechMagicVersion =
                            FacadeInteractive.Instance().SpeechMagicVersion;
                        dictationInfo.SpeechMagicServer =
                            ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();
                    }
                }
                else
                {
                    if (_model.UseInteractiveForCurrent && dictationBody != null)
                    {
                        dictationInfo = new DictationInfo
                                            {
                                                DictationKey = _model.DictationKey,
                                                DictationBodies = dictationBody,
                                                DictationPriority =
                                                    _model.Dictation.
                                                           DictationPriority,
                                                DictationMode = _model.
                                                                    OriginalDictationMode
                                                ,Type = "A"
                                            };
                        risReportMark = _model.Dictation.RisStatus;

                        dictationStatus = "RDY_FIN";

                        // The model's dictation takes the new bodies, so later steps in the same
                        // item see them.
                        _model.Dictation.DictationBodies = dictationBody;
                        dictationInfo.SpeechMagicVersion =
                            FacadeInteractive.Instance().SpeechMagicVersion;
                        dictationInfo.SpeechMagicServer =
                            ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();
                    }
                    else
                    {
                        // Without new bodies, an interactively dictated original is marked
                        // OutOfSync unless its dictation status is "PURGED".
                        if (_model.OriginalDictationMode == DictationMode.Interactive &&
                            _model.DictationStatus != "PURGED")
                        {
                            dictationStatus = LiteralRisStatus.OutOfSync;
                        }

                        if (_model.DictationKey != 0)
                        {
                            risReportMark = _model.Dictation.RisStatus;
                        }
                    }
                }
            }

            // A dictation saved by someone other than its author is stamped with adaptation result
            // -3 and the current time.
            if (dictationInfo != null)
            {
                if (_model.AuthorKey != _model.CurrentPhysicianKey)
                {
                    dictationInfo.AdaptationResult = -3;
                    dictationInfo.AdaptedDate = DateTime.Now;
                }
                else if (adaptedResult >= -2)
                {
                    dictationInfo.AdaptationResult = adaptedResult;
                    dictationInfo.AdaptedDate = DateTime.Now;
                }
            }

            // Update original report 
            int reportKey = (saveReportParams.IsAddendum && saveReportParams.SignDuringSave) ? _model.OriginalReportKey : _model.ReportKey;

            // onlyn change the RisStatus
            if (saveReportParams.IsAddendum && saveReportParams.NewReportStatus == LiteralRisStatus.MarkedToBeDeleted &&
                saveReportParams.ValidationMode == ValidationMode.Full)
            {
                // Signed addendum saves (the parent merge) target OriginalReportKey, and all other
                // saves target the addendum's ReportKey. For a Full addendum save marked for
                // deletion, any dictation status already set, or an interactively dictated
                // original, leads to sending a dictation marked OutOfSync. When none was built,
                // the model's own dictation is used.
                if ((dictationStatus != null) || (_model.OriginalDictationMode == DictationMode.Interactive))
                {
                    if (dictationInfo == null)
                    {
                        dictationInfo = _model.Dictation;
                    }
                    dictationStatus = LiteralRisStatus.OutOfSync; //For opensave record_doc stay on partyl or validate                       
                }
            }

            // merged addendum ignores _model.ReviewerKey and uses reportInfo.ReportResponsible of parent report instead:

            int reportReviewerKey = _model.ReviewerKey;
            // A merge uses the parent report's responsible person as reviewer instead of the
            // model's reviewer.
            if (saveReportParams.IsAddendumMerging)
            {
                reportReviewerKey = TypedOrOnlineController.GetUserKey(_model.OriginalReportInfo.ReportResponsible);
            }

            // The preliminary and out-of-sync flags come from the model, and the last-change time
            // is sent as null.
            EditReportAndDictationParams editReportAndDictationParams =
                new EditReportAndDictationParams(reportKey,
                                                 newReportStatus,
                                                 reportReviewerKey,
                                                 newReportBody,
                                                 dictationInfo,
                                                 dictationStatus,
                                                 null, // launch-time lastChangeDateTime needed only for Preview Partial
                                                 _model.IsPreliminary,
                                                 _model.SignOffDictationPutToOutOfSync);
            editReportAndDictationParams.Application = BACKGROUND_SIGNOFF_APPLICATION;

            ReportEditResult reportEditResult =
                TaskData.Instance.EditReportAndDictation(editReportAndDictationParams);

            // The model takes the server's last-change time and the new body whatever the result
            // code, failures included.
            _model.LastChangeDateTime = reportEditResult.LastChangeDateTime;
            _model.Report = newReportBody;


            // SaveLockExpired and ReportLocked only mark the result as failed. Codes not listed
            // here leave Failed false.
            switch (reportEditResult.resultCode)
            {
                case ReportEditResultCode.SaveLockExpired:
                    saveResult.Failed = true; // part of work-around FRDPIMP1-2928
                    break;
                // Unlocks the dictation for existing non-typed addenda and then the report at
                // _model.ReportKey. It logs the size limit in MB and flags the result both as
                // oversized and as failed, which makes DoProcessAddendum return early.
                case ReportEditResultCode.ReportSizeExceededLimitation:
                    // unlock report and dictation before exit the function
                    if (!saveReportParams.NewReport && _model.Dictation != null &&
                        _model.Dictation.DictationMode != DictationMode.Typed)
                    {
                        ControllerRegistry.Instance.LockingController.UnlockDictationAndExams(_model.Dictation.DictationKey, risReportMark);
                    }
                    TaskData.Instance.UnlockReport(_model.ReportKey);
                    Log.Error(string.Format("{0}: {1} ( {2} MB )", "ReportBackgroundReportingServiceController.SaveReport",
                                                  LR.GetString("LR_REPORT_SIZE_EXCEEDED_ERROR"),
                                                  TaskData.Instance.RisServerParameters.
                                                            BlobBufferSizeMax));
                    saveResult.SizeExceededMax = true;
                    saveResult.Failed = true;
                    break;
                case ReportEditResultCode.OK:
                    // On success, a new addendum's dictation receives the key the server returned
                    // and becomes the model's dictation.
                    if (saveReportParams.NewReport && dictationInfo != null)
                    {
                        dictationInfo.DictationKey = reportEditResult.key;
                        if (saveReportParams.NewReport)
                        {
                            _model.Dictation = dictationInfo;
                        }
                    }
                    break;
                case ReportEditResultCode.ReportLocked:
                    saveResult.Failed = true;
                    break;
            }
            // get back reportBody for keeping after closing doc, only needed for merged addendum on fully sign
            saveResult.ReportDetailsContainerReportBody = saveReportParams.ReportDetailsContainer.ReportBody;

            // The model's edit data is cleared after the body has been copied into the result, so
            // the body is still available to the merge step.
            _model.ClearEditStudyReportInfos();
            return saveResult;
        }

        /// <summary>
        /// Returns true only for the partially validated, new-report and modified-report literals.
        /// </summary>
        private static bool IsStatusNewOrModifiedOrPartiallyValidate(string studyStatus)
        {
            var studystatusList = new ArrayList {LiteralRisStatus.PartiallyValidated, LiteralRisStatus.NewReportLiteral, LiteralRisStatus.ModifiedReportLiteral};
            return studystatusList.Contains(studyStatus);
        }

        /// <summary>
        /// Writes the addendum and parent bodies to temp files and runs MergeAddendum on them. It
        /// then reads the parent temp file back as the merged document and stores it in the model's
        /// parent report info. An exception is logged and swallowed, so a failure before the merged
        /// body is taken returns null, and DoProcessAddendum then fails the sign.
        /// </summary>
        internal ReportDetailsContainerReportBody MergeExtendedAddendumInParentReport(ReportDetailsContainerReportBody addendumBody)
        {
            ReportDetailsContainerReportBody mergedReportBody = null;

            // Both temp file names are created with the addendum's format, even though the parent
            // file is written in the parent's format.
            var addendumTempFileName = WinWord.CreateNewUniqueTempWordFileName(addendumBody.format);
            var parentTempFileName = WinWord.CreateNewUniqueTempWordFileName(addendumBody.format);

            try
            {
                WordReportControl.SaveFileToTempFolder(addendumTempFileName, addendumBody.format, addendumBody.Value);

                //the parent report should be already loaded on the screen with the same format, it doesn't have to be reloaded here.
                string parentReportValue;
                ReportBodyFormat parentReportFormat;
                bool currentTaskIsOpenForParentReport = TaskData.Instance.ShownReportInfo != null && TaskData.Instance.ShownReportInfo.OriginalReportDetails != null;
                // When the task currently shows an addendum, its in-memory parent body is used.
                // Otherwise the body loaded into the model is used.
                if (currentTaskIsOpenForParentReport)
                {
                    parentReportValue = TaskData.Instance.ShownReportInfo.OriginalReportDetails.ReportBody.Value;
                    parentReportFormat = TaskData.Instance.ShownReportInfo.OriginalReportDetails.ReportBody.format;
                }
                else
                {
                    parentReportValue = _model.OriginalReportInfo.ReportBody.Value;
                    parentReportFormat = _model.OriginalReportInfo.ReportBody.format;
                }

                WordReportControl.SaveFileToTempFolder(parentTempFileName, parentReportFormat, parentReportValue);                
                    
                // The merge type is a document for RTF storage and OLE otherwise, and the
                // configured InsertAddendum setting controls how the addendum is inserted.
                ReportingComponentResolver.BasicReporting.MergeAddendum((TaskData.Instance.RisParameters.StorageFormatIsRTF ? ReportBodyFormat.FT_DOCUMENT : ReportBodyFormat.FT_OLE).ToString(), TaskData.Instance.RisParameters.InsertAddendum.ToString(), addendumTempFileName, parentTempFileName);
                
                // parent report is now merged, so lets save to model.OriginalReportInfo
                if (_model.OriginalReportInfo == null)
                {
                    // When no parent info was loaded, an empty ReportInfo is created in the
                    // parent's format to hold the merge result.
                    _model.OriginalReportInfo = new ReportInfo() {ReportBody = new ReportDetailsContainerReportBody()};
                    _model.OriginalReportInfo.ReportBody.format = parentReportFormat;
                }
                byte[] parentBytes;
                // Reads the whole merged file in one call, with its length cast to int. The bytes
                // are kept as UTF-8 text for RTF storage and as Base64 otherwise.
                using (var parentStream = new FileStream(parentTempFileName, FileMode.Open))
                {
                    parentBytes = new byte[parentStream.Length];
                    parentStream.Read(parentBytes, 0, (int)parentStream.Length);

                    // AddendumBody is format oft xml, but never the case for original report
                    _model.OriginalReportInfo.ReportBody.Value = TaskData.Instance.RisParameters.StorageFormatIsRTF
                                                                     ? System.Text.Encoding.UTF8.GetString(parentBytes)
                                                                     : System.Convert.ToBase64String(parentBytes);
                }

                // The returned body is the same object as the model's parent body, now labelled as
                // a document for RTF storage or OLE XML otherwise.
                mergedReportBody = _model.OriginalReportInfo.ReportBody;
                mergedReportBody.format = TaskData.Instance.RisParameters.StorageFormatIsRTF
                                              ? ReportBodyFormat.FT_DOCUMENT
                                              : ReportBodyFormat.FT_OLE_XML;

                // Copies the merged value into the model's current report, and into the shown
                // task's parent when one is open, so both show the merged text.
                _model.Report.Value = _model.OriginalReportInfo.ReportBody.Value;

                if (currentTaskIsOpenForParentReport)
                {
                    // change to TaskData.Instance.ShownReportInfo since that one is currently open:
                    TaskData.Instance.ShownReportInfo.OriginalReportDetails.ReportBody.Value =
                        _model.OriginalReportInfo.ReportBody.Value;
                }

            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
            }

            return mergedReportBody;
        }


    }
}
