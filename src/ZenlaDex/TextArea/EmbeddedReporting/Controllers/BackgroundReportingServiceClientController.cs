using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Extensions;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Services.BackgroundService;
using ZenlaDex.TextArea.Views;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// This class takes care of all BackgroundReportingService related 
    /// cross-CAD calls and Service state maintenance.
    /// It also handles the BRSItems that are already sent, but not yet
    /// finished.
    /// </summary>
    public class BackgroundReportingServiceClientController : AbstractEmbeddedReportingController, ZenlaDex.TextArea.Services.BackgroundService.IBackgroundReportingServiceCallback
    {
        /// <summary>
        /// The host is found by process name containing this text, and started as this name plus
        /// ".exe" from the working directory.
        /// </summary>
        private const string CServiceHost = "impax-client-text-service-host";
        private const string CServiceHostExe = CServiceHost + ".exe";
        private static readonly ILog Log = LogManager.GetLogger(typeof(BackgroundReportingServiceClientController));

        /// <summary>
        /// contains BRSItems that are sent, but not yet finished
        /// </summary>
        private Dictionary<int, CachedBackgroundReportingServiceItem> _cachedBRSItems;
        private bool _backgroundServiceInitialized;
        private bool _logoutRequested;

        #region public members

        public BackgroundReportingServiceStatus ServiceStatus
        {
            get { return BackgroundReportingServiceWcfClient.Current.GetRunningState(); }
        }

        /// <summary>
        /// Dictionary with CachedBRSItems currently buffered (="running")
        /// </summary>
        internal Dictionary<int, CachedBackgroundReportingServiceItem> CachedBRSItems
        {
            // Created lazily on first access; entries are keyed by report key and removed when the
            // service reports the item finished or the upload call throws.
            get { return _cachedBRSItems ?? (_cachedBRSItems = new Dictionary<int, CachedBackgroundReportingServiceItem>()); }
        }

        /// <summary>
        /// Matches any process whose name contains the host name, so a differently named process
        /// sharing that text also counts as running.
        /// </summary>
        public static bool IsProcessRunning
        {
            get
            {
                Process[] myProcesses = Process.GetProcesses();
                // Under Mono the name is read when asked for: a process that exited since the list was taken has none.
                return myProcesses.Any(p => { try { return p.ProcessName.Contains(CServiceHost); } catch (InvalidOperationException) { return false; } });
            }
        }
        public EmbeddedReportingContext Context
        {
            get { return EmbeddedReportingContext.Instance; }
        }

        /// <summary>
        /// Check if BRS procedure can be used based on:
        /// Dictionary:UseBackgroundReportingService setting,
        /// BackgroundReportingService host running state and availability.
        /// </summary>
        /// <returns><c>true</c> if BRS can be used; otherwise <c>false</c>.</returns>
        public bool UseBackgroundReportingService
        {
            get
            {
                // Short-circuits in order: the setting is read first, then the patient check, and
                // the service check last, since that one may show a retry dialog.
                return ControllerRegistry.Instance.PostStudyController.PostStudyModel.UseBackgroundReportingService &&
                    !PatientHasUndictatedStudiesAfterReporting() &&
                    ControllerRegistry.Instance.BackgroundServiceClientController.CheckIfServiceIsReady();
            }
        }

        /// <summary>
        /// Checks whether BRSHost is accessible or not.
        /// If not accessable, <c>UseBackgroundReportingService</c> is forced to <c>false</c>
        /// </summary>
        public bool CheckIfServiceIsReady()
        {
            // When the setting is already off, no dialog is shown and the host is not queried.
            if (!ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.UseBackgroundReportingService)
            {
                return false;
            }

            #region check if service is running

            // Before StartHostingProcess has seen the Running state, the host is treated as not
            // ready without asking it.
            if (_backgroundServiceInitialized)
            {
                BackgroundReportingServiceStatus runningState = BackgroundReportingServiceWcfClient.Current.GetRunningState();
                Log.Debug("backgroundReportingService has state " + runningState);
                if (runningState == BackgroundReportingServiceStatus.Idle ||
                    runningState == BackgroundReportingServiceStatus.Stopping)
                {
                    // yes, it's running, so we're done here.
                    return true;
                }
            }

            #endregion
                // Each Retry recurses, so the user can retry any number of times; only a non-Retry
                // answer falls through.
                if (GenericDialog.GenericDialogResult.Retry == BackgroundServiceProgressService.ShowServiceNotResponding(ViewRegistry.Instance.ApplicationForm))
                    return CheckIfServiceIsReady();

                // Turning the setting off makes later checks return false at once, so the
                // not-responding dialog is shown only once per session.
                ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.UseBackgroundReportingService = false;
                Log.Debug("UseBackgroundReportingService Setting on PostStudyModel is " +
                ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.UseBackgroundReportingService);
                Log.Error("BackgroundReportingService-host is not longer responding and will no longer be used!");
                return false;
            }

        /// <summary>
        /// Starts the BackgroundReportingService Host.exe, if not already started, and registers
        /// a callback to be used for notifying when a serverside re-validation has been issued
        /// </summary>
        public void StartUp()
        {
            try
            {
                // Any leftover host from an earlier session is closed first so a fresh one is
                // started with the current log level.
                if (IsProcessRunning)
                {
                    KillProcess();
                }

                // Starting the host can poll for up to 50 seconds, so this runs on a thread-pool
                // thread rather than the UI thread.
                Action doAfterStart = () =>
                {
                    try
                    {
                        // The logout flag is checked before and after the long start so a logout
                        // during startup skips callback registration.
                        if (_logoutRequested)
                            return;
                        BackgroundReportingServiceStatus bgServiceStatus = StartHostingProcess();

                        if (_logoutRequested)
                            return;

                        if (bgServiceStatus != BackgroundReportingServiceStatus.NotResponding)
                        {
                            BackgroundReportingServiceWcfClient.InitializeCallback(this);
                        }
                        else
                        {
                            // The format fills both gaps, giving "is NOT started and will NOT be
                            // used."
                            Log.ErrorFormat("BackgroundReportingService-host is{0}started and will{0}be used.", " NOT ");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors raised during logout are expected as the application closes and
                        // are not logged.
                        if (_logoutRequested)
                            return;

                        Log.Error("StartUp", ex);
                    }
                };
                // Fire-and-forget: EndInvoke is never called, so exceptions must be handled inside
                // the action.
                doAfterStart.BeginInvoke(null, null);
                             
            }
            catch (Exception ex)
            {
                Log.Error("StartUp", ex);
            }
        }

        /// <summary>
        /// Stops the current running BackgroundReportingService-host. 
        /// </summary>
        public void ShutDown()
        {
            try
            {
                if (IsProcessRunning)
                {
                    // A graceful request needs the WCF channel, which exists only once the host
                    // has reached Running; otherwise the process is closed or killed.
                    if (_backgroundServiceInitialized)
                    {
                        // request gracefull shutdown, host will shutdown when the next job's completed
                        BackgroundReportingServiceWcfClient.Current.ShutDown(false);
                    }
                    else
                    {
                        KillProcess();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("ShutDown", ex);
            }
        }

        public void LogoutRequested()
        {
            // Read by the startup thread, the polling loop and the callback, which all stop early
            // once it is set.
            _logoutRequested = true;
        }

        /// <summary>
        /// Add a BackgroundReportingServiceItem to the background queue to 
        /// validate & upload & send ris status to a report
        /// </summary>
        /// <param name="item">the report and additional info to process by BRS</param>
        /// <returns>true if the item is accepted into the service queue and
        /// no other item for the current report/addendum is being processed.</returns>
        public bool AddBackgroundServiceItem(BackgroundReportingServiceItem item)
        {
            // Asserts in debug builds, but release builds still return false instead of throwing.
            Trace.Assert(item.ReportInfo != null, "ReportInfo cannot be null!");
            if (item.ReportInfo == null)
            {
                return false;
            }

            // The server lock decides acceptance; only ReportAvailable queues the item, every
            // other result returns false.
            ReportEditResult reportEditResult = TaskData.Instance.LockBackgroundReportingServiceReportAndExams((int)item.ReportInfo.ReportRef, item.ReportInfo.LastChangeDateTime, item.ValidationMode, item.StudyUid, item.StudyKey);

            switch (reportEditResult.resultCode)
            {
                case ReportEditResultCode.ReportAvailable:
                    NameType patientName = Model.PatientName;
                    // Indexer assignment, so a second send for the same report key replaces the
                    // earlier entry instead of throwing.
                    lock (CachedBRSItems)
                    {
                        CachedBRSItems[item.ReportKey] = new CachedBackgroundReportingServiceItem
                        {
                            StudyUID = Model.LastRecievedStudyUid,
                            OrderKey = PostStudyModel.OrderKey,
                            OriginalReportKey = Model.OriginalReportKey,
                            RequestDate = DateTime.Now,
                            PatientName = patientName.LastName + ", " + patientName.FirstName
                        };
                    }

                    // the first time study is accepted to BackgroundReportingService, remove it from our report cache
                    RemoveReportFromCache(item.ReportKey);

                    // The upload runs on a pool thread, so it is started only after the cache
                    // entry above is written.
                    new Action<BackgroundReportingServiceItem>(BackgroundAddBackgroundServiceItem).BeginInvoke(item, null, null);
                    return true;
                // Shows a warning, reloads the shown report and restores the editor that
                // ShowBRSMessage hid.
                case ReportEditResultCode.ReportDeletedOnServer:
                    //we should never get here! A message should be shown from the Controller when trying to save.
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK);
                    TaskData.Instance.ForceRefreshOfShownReportInfo();
                    HideBRSMessage();
                    break;
            }
            return false;
        }
        /// <summary>
        /// Call the server, to upload a report and add it to a queue for executing BRS procedure
        /// This can take a long time, so the item is processed outside the UI thread and
        /// will give visual feedback (disabling of buttons and progressindicator)
        /// </summary>
        /// <param name="item">the ReportInfo to upload, plus additional data</param>
        private void BackgroundAddBackgroundServiceItem(BackgroundReportingServiceItem item)
        {
            try
            {
                // Runs off the UI thread; any failure here removes the cache entry so the report
                // is no longer seen as running.
                BackgroundReportingServiceWcfClient.Current.UploadAndSign(item);
            }
            catch (Exception ex)
            {
                Log.Error("BackgroundAddBackgroundServiceItem", ex);
                BackgroundServiceProgressService.ShowServiceException(ViewRegistry.Instance.ApplicationForm, item.ReportKey);
                // The entry may already have been removed.
                lock (CachedBRSItems)
                {
                    if (CachedBRSItems.ContainsKey(item.ReportKey))
                        CachedBRSItems.Remove(item.ReportKey);
                }
            }
        }
        

        /// <summary>
        /// Show a popup (not blocking) with the execution result
        /// </summary>
        /// <param name="reportKey">the reportKey of the BRSItem that was processed</param>
        /// <param name="result">the result of the job, warnings and error messages plus a status code</param>
        public void OnBackgroundServiceFinished(int reportKey, ExecutionResult result)
        {
            // After logout no status update or UI refresh is done, and the cache entry is left in
            // place.
            if (_logoutRequested)
                return;
            
            // worklist could contain a failedbrs item linked to one of the available studies, if that's true, then show the dialog
            if(result.ExecutionStatus == BackgroundReportingProgress.UploadAndSign)
            {
                // Reflection calls a non-public method; if it is missing or renamed this silently
                // does nothing.
                var appControllerType = ControllerRegistry.Instance.ApplicationController.GetType();
                MethodInfo mi = appControllerType.GetMethod("ShowFailedBRSReportsIfAny", BindingFlags.NonPublic | BindingFlags.Instance);
                if (mi != null)
                {
                    mi.Invoke(ControllerRegistry.Instance.ApplicationController, new object[] { });  // Invoke the method
                }
            }
			

            try
            {
                CachedBackgroundReportingServiceItem cachedItem;
                lock (CachedBRSItems)
                    cachedItem = CachedBRSItems[reportKey];
                // if OriginalReportKey is different from 0 then this processed report is an addendum, so don't update status
                if (cachedItem.OriginalReportKey != 0) return;                

                PacsStudyStatus newStudyStatus;
                // Every status except ReportVerified maps to Dictated; unlisted statuses return
                // with no study update, though the finally block still clears the cache.
                switch (result.RisStudyStatus)
                {
                    case ReportStatus.ReportToBeVerified:
                        newStudyStatus = PacsStudyStatus.Dictated;
                        break;
                    case ReportStatus.ReportCorrectionRequested:
                    case ReportStatus.ReportOnLine:
                    case ReportStatus.ReportSignedNotSend:
                        newStudyStatus = PacsStudyStatus.Dictated;
                        break;
                    case ReportStatus.ReportToBeVerifiedOnLine:
                        newStudyStatus = PacsStudyStatus.Dictated;
                        break;
                    case ReportStatus.ReportVerified:
                        newStudyStatus = PacsStudyStatus.Approved;
                        break;
                    default:
                        return;
                }
                // update PACSstudyStatus for a new report only
                StudyStatusController.SetStudyStatusInImpaxForBackgroundReportingService(newStudyStatus, cachedItem.OrderKey, cachedItem.OriginalReportKey == 0 ? reportKey : cachedItem.OriginalReportKey);
            }
            catch (Exception ex)
            {
                Log.Error("OnBackgroundServiceFinished", ex);
            }
            finally
            {
                //remove from cache if succeeded or failed
                RemoveReportFromCache(reportKey);

                // RemoveReportFromCache above reads the cache entry, so the entry must be removed
                // only after it.
                lock (CachedBRSItems)
                    CachedBRSItems.Remove(reportKey);

                // refresh current study in the UI if shown in UI thread first!
                if (reportKey == Model.ReportKey)
                {
                    // Only refreshes while the current report is still shown as sent or as
                    // original-report tab; otherwise the user has moved on.
                    if (CurrentState is SentForBackgroundReportingServiceState || CurrentState is ViewOriginalReportTabState)
                    {
                        // The refresh is marshalled to the UI thread; if already on it, no refresh
                        // is done here.
                        if (TaskData.Instance.Synchronizer.InvokeRequired)
                        {
                            View.UpdateUserInterface = false;
                            TaskData.Instance.Synchronizer.BeginInvoke(new RefreshReportOnCallback(TaskData.Instance.ForceRefreshOfShownReportInfo), new object[0]);
                        }
                    }
                }
            }
        }
        private delegate void RefreshReportOnCallback();

        /// <summary>
        /// Starts the background service application and wait for it to respond
        /// </summary>
        public BackgroundReportingServiceStatus StartHostingProcess()
        {
            // Stays NotResponding if the loop ends by timeout, logout or exception.
            BackgroundReportingServiceStatus runningState = BackgroundReportingServiceStatus.NotResponding;
            try
            {
                var p = new Process
                {
                    StartInfo =
                    {
                        FileName = CServiceHostExe,
                        Arguments = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.LogLevel
                    }
                };
                // The log level is passed as the host's command-line argument.
                p.Start();
                //start without bossing around on the server CPU
                p.PriorityClass = ProcessPriorityClass.BelowNormal;

                // wait for the host to report it is running, polling once a second, at most 50 times.
                int i = 0;
                // Polls once a second, at most 50 times, so startup can block this thread for
                // about 50 seconds.
                while (i++ < 50)
                {
                    Thread.Sleep(1000);
                    if(_logoutRequested)
                        break;

                    // Calls before the host listens may throw; any throw ends the wait and yields
                    // NotResponding.
                    runningState = BackgroundReportingServiceWcfClient.Current.GetRunningState();
                    Log.Debug("servicehost status is " + runningState);
                    if (runningState == BackgroundReportingServiceStatus.Idle)
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error("StartHostingProcess",  ex);
                runningState = BackgroundReportingServiceStatus.NotResponding;
            }
            finally
            {
                // Only a Running state marks the service initialized, which enables
                // CheckIfServiceIsReady and graceful ShutDown.
                if (runningState == BackgroundReportingServiceStatus.Idle)
                {
                    _backgroundServiceInitialized = true;
                }
            }

            return runningState;
        }

        /// <summary>
        /// Kills the BackgroundReportingService host process.  NOTE!!!
        /// If there's a BRSitem being processed, it will be cancelled!!!
        /// </summary>
        private static void KillProcess()
        {
            Process[] myProcesses = Process.GetProcesses();
            // Each host is asked to close its main window, then gets 10 seconds to exit before it
            // is killed.
            myProcesses.Where(p => p.ProcessName.Contains(CServiceHost)).
                Each(p =>
                         {
                                // nicely exit
                            p.CloseMainWindow();
                                // wait for host exit.
                            if (p.WaitForExit(10000))
                                // don't wait forever
                                return;
                            // assassinate!
                            p.Kill();
                         }
             );
        }

        /// <summary>
        /// Remove study from worklist cache and update the UI
        /// </summary>
        /// <param name="reportKey">the report (cadkey) to cache</param>
        private void RemoveReportFromCache(int reportKey)
        {
            // Throws KeyNotFoundException if the report has no cache entry, so callers must have
            // added it first.
            lock (CachedBRSItems)
                TaskData.Instance.ClearCacheOfReportInfoForStudy(CachedBRSItems[reportKey].StudyUID);
            ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.RemoveReportFromCacheTable(reportKey);
        }

        public void ProcessByBRS(SaveReportParams saveReportParams, ValidationMode validationMode)
        {
            string newRisReportStatus;
            ReportInfo reportInfo;
            // The busy message is shown before the save so the editor is hidden while saving.
            ShowBRSMessage();
            var saveResult = ControllerRegistry.Instance.ReportSaveController.SaveReport(saveReportParams, true, out reportInfo, out newRisReportStatus);

            /*The patientRef on the ReportInfo may be null if the patient has been requested via the Sync! service. The patient & report data is mapped, so it's safe to
             * add the patient onto the reportinfo here.*/
            reportInfo.PatientRef = Model.PatientKey;
            // add originalreportinfo-details (if available)
            if (saveReportParams.IsAddendum)
            {
                // Addenda carry the original report's UID and ref so the service can link them.
                reportInfo.OriginalReportDetails = new ReportDetailsContainer
                {
                    ReportUID = Model.OriginalReportInfo.ReportUID,
                    ReportRef = Model.OriginalReportInfo.ReportRef
                };
                //For these modes the RIS doesn't know the content of the original report and therefore always
                //send the body as well
                if (validationMode == ValidationMode.ValidateOnly || validationMode == ValidationMode.ValidateAndVerify)
                {
                    reportInfo.OriginalReportDetails.ReportBody = Model.OriginalReportInfo.ReportBody;
                }
            }
            // Copied after the save so the abnormal flag chosen on save reaches the service.
            reportInfo.AbnormalFlagCode = saveReportParams.AbnormalFlagCode;
            ProcessByBRS(validationMode, newRisReportStatus, reportInfo, saveResult.SendOnDemandSettings);
        }

        public static void ShowBRSMessage()
        {
            // Returns early if already shown, so calling it twice does no extra redraw.
            if (ViewRegistry.Instance.PostStudyView.SentForBRSMessageVisible)
                return;

            ViewRegistry.Instance.EmbeddedReportingView.Visible = false;
            ViewRegistry.Instance.PostStudyView.SystemBusyControlVisible = false;
            ViewRegistry.Instance.PostStudyView.SentForBRSMessageVisible = true;
            ViewRegistry.Instance.PostStudyView.Refresh();
        }
        private static void HideBRSMessage()
        {
            if (!ViewRegistry.Instance.PostStudyView.SentForBRSMessageVisible)
                return;
            
            ViewRegistry.Instance.EmbeddedReportingView.Visible = true;
            ViewRegistry.Instance.PostStudyView.SentForBRSMessageVisible = false;
            ViewRegistry.Instance.PostStudyView.Refresh();
        }
        
        /// <summary>
        /// Overload for callers with no send-on-demand settings.
        /// </summary>
        public void ProcessByBRS(ValidationMode validationMode, string newRisReportStatus, ReportInfo reportInfo)
        {
            ProcessByBRS(validationMode, newRisReportStatus, reportInfo, null);
        }

        public void ProcessByBRS(ValidationMode validationMode, string newRisReportStatus, ReportInfo reportInfo, SendOnDemandSettings sendOnDemandSettings)
        {
            ShowBRSMessage();
            FillReportAuthorAndReviewerIfNull(reportInfo);
            // Fills author and reviewer before queueing, because the item is built from the report
            // as it is now.
            if (ControllerRegistry.Instance.BackgroundServiceClientController.AddBackgroundServiceItem(
                new BackgroundReportingServiceItem
                    {
                        StudyUid = Model.LastRecievedStudyUid,
                        StudyKey = Model.CurrentStudyKey,
                        ReportKey = Model.ReportKey,
                        ReportInfo = reportInfo,
                        ValidationMode = validationMode,
                        NewRISStatus = newRisReportStatus,
                        ReviewerKey = Model.ReviewerKey,
                        Progress = BackgroundReportingProgress.ValidatingReport,
                        IsNewReport = CurrentState is NewTypedReportState
                                        || CurrentState is NewTypedAddendumState,
                        SendOnDemandSettings = sendOnDemandSettings
                    })
                )
            {
                // Non-PACS worklist items keep None; that value is only used in the navigation
                // branch below.
                PacsStudyStatus newPacsStudyStatus = PacsStudyStatus.None;
                //valid for workliststudies when done by general reporter or system
                if (Model.WorkListItem is PacsStudy)
                    newPacsStudyStatus = GetPacsStudyStatus(validationMode);

                // The state changes only when the item was accepted; a rejected item leaves the
                // report in its prior state.
                CurrentState = FlyweightStateFactory<SentForBackgroundReportingServiceState>.GetFlyweight(Context);
                if (Model.WorkListItem != null && !(Model.WorkListItem is PacsStudy))
                {
                    // Upload-only on non-PACS items stays on this report instead of cycling to the
                    // next.
                    if(validationMode == ValidationMode.UploadOnly)
                    {
                        return;
                    }
                    TypedOrOnlineController.CallCycleNextReport();
                }
                else
                {
                    ControllerRegistry.Instance.StudyStatusController.FireBackgroundReportingServiceNavigationEvent(
                        EmbeddedReportingContext.Instance.EmbeddedReportingModel,
                        newPacsStudyStatus);                    
                }
            }
       }

        private PacsStudyStatus GetPacsStudyStatus(ValidationMode validationMode)
        {
            PacsStudyStatus newPacsStudyStatus = PacsStudyStatus.Dictated;
           
            // Validation modes yield Verified only for a stored new or editable report, or when
            // full validation is allowed.
            if (validationMode == ValidationMode.ValidateAndVerify ||
                validationMode == ValidationMode.ValidateOnly)
            {
                if ((CurrentState is INewOrEditable
                     && Model.ReportStatus == ReportStatusCode.Stored)
                    || AuthorizationManager.Instance.FullyValidateAllowed())
                {
                    newPacsStudyStatus = PacsStudyStatus.Approved;
                }
            }

            // An original report present means this is an addendum, which always maps to Verified.
            if (EmbeddedReportingContext.Instance.EmbeddedReportingModel.OriginalReportInfo != null)
            {
                newPacsStudyStatus = PacsStudyStatus.Approved;
            }

            return newPacsStudyStatus;
        }

       
        private void FillReportAuthorAndReviewerIfNull(ReportInfo reportInfo)
        {

            // A new report or addendum takes the current physician as author; otherwise the shown
            // report's author is reused.
            if (reportInfo.ReportAuthor == null)
            {
                if (CurrentState is NewTypedReportState || CurrentState is NewTypedAddendumState)
                {
                    reportInfo.ReportAuthor = new PersonInfoType[1];
                    reportInfo.ReportAuthor[0] = new PersonInfoType() { OtherIds = new IdType[1] };
                    reportInfo.ReportAuthor[0].OtherIds[0] = new IdType() { IdDomain = "KEY", IdText = Context.EmbeddedReportingModel.CurrentPhysicianKey.ToString() };
                }
                else if(TaskData.Instance.ShownReportInfo != null)
                    reportInfo.ReportAuthor = TaskData.Instance.ShownReportInfo.ReportAuthor;
            }
            // The reviewer key is used only when no report is shown to copy the responsible from.
            if (reportInfo.ReportResponsible == null)
            {
                if (TaskData.Instance.ShownReportInfo != null)
                    reportInfo.ReportResponsible = TaskData.Instance.ShownReportInfo.ReportResponsible;
                else
                {
                    reportInfo.ReportResponsible = new PersonInfoType[1];
                    reportInfo.ReportResponsible[0] = new PersonInfoType() { OtherIds = new IdType[1] };
                    reportInfo.ReportResponsible[0].OtherIds[0] = new IdType() { IdDomain = "KEY", IdText = Context.EmbeddedReportingModel.ReviewerKey.ToString() };
                }
            }
        }

        private bool PatientHasUndictatedStudiesAfterReporting()
        {
            try
            {
                // Non-PACS worklist items never block background reporting.
                if (Model.WorkListItem != null && !(Model.WorkListItem is PacsStudy))
                    return false;

                List<PacsStudy> relevantStudies = new List<PacsStudy>();

                List<PacsStudy> editStudies = StudyStatusController.GetPacsStudies(Model.EditingStudyUIDs,
                                                                                           Model.EditStudyReportInfo);
                foreach (var pStudy in editStudies)
                {
                    relevantStudies.Add(pStudy);
                }
                {
                    var appControllerType = ControllerRegistry.Instance.ApplicationController.GetType();
                    // Looked up by reflection; if the method is missing, result stays null and the
                    // patient counts as having undictated studies.
                    MethodInfo mi = appControllerType.GetMethod("PatientHasNewStudiesAfterReporting");
                    object result = null;
                    if (mi != null)
                    {
                        var para = new object[] { relevantStudies };
                    result = mi.Invoke(ControllerRegistry.Instance.ApplicationController, para);
                    }
                    // Any non-bool result is treated as true, so failures fall back to not using
                    // background reporting.
                    return !(result is bool) || (bool)result;
                }
            }
            catch (Exception ex)
            {
                Log.Error("BackgroundReportingServiceClientController.PatientHasUndictatedStudiesAfterReporting: ", ex);
            }
            // Any exception also counts as true, disabling background reporting for this report.
            return true;
        }
        #endregion
    }
}
