/*
 * Handles messaging and UI callbacks for the application controller and builds the study context
 * strings it reports. Callbacks that may arrive on worker threads re-post themselves to the view's
 * thread with BeginInvoke before they touch the view or the study cache. Lists of studies become
 * one key=value string with four fields, and within each field the values are joined by
 * backslashes. The cycled and set-aside lists are merged and de-duplicated by study UID before
 * they are formatted. Other members open the restart and failed-report dialogs, read a study id
 * from XML, and pass VIP and cycling requests on to the models and controllers.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Messaging.PacsClient;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Scripting;
using ZenlaDex.TextArea.EmbeddedReporting.BackgroundReporting;

#endregion

namespace ZenlaDex.Pacs.Application
{
    public partial class ApplicationController : BaseController, IScriptApplication,
                                          IHandle<PasswordChangeRequestedEvent>,
                                          IHandle<RunScriptEvent>,
                                          IHandle<ShowWorkListsDialogEvent>,
                                          IHandle<ReloadPersonalCycleWorkListEvent>,
                                          IHandle<ExportWorkListItemsEvent>,
                                          IHandle<SelectedStudiesInViewChangedEvent>,
                                          IHandle<ClaimOrUnclaimStudiesEvent>,
                                          IHandle<StudyListEvent>,
                                          IHandle<StudyListTabChangedEvent>,
                                          IHandle<StatusUpdateEvent>,
                                          IHandle<WorklistPatientRemovedEvent>,
                                          IHandle<WorklistClearedEvent>,
                                          IHandle<WorklistStudyRemovedEvent>
    {
        #region Variables

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.Application.ApplicationController");
        /// <summary>
        /// Second logger under its own name, so log4net configuration can route workflow messages
        /// apart from this class's diagnostic log.
        /// </summary>
        private static readonly log4net.ILog wlog = log4net.LogManager.GetLogger("ImpaxClientWorkflow");

        /// <summary>
        /// P/Invoke declarations for the FIPS_mode and FIPS_mode_set exports of the native library
        /// named below, using the cdecl calling convention. The library has to be loadable by the
        /// process when either method is first called.
        /// </summary>
        internal class FIPSLoader
        {
            const string FIPSLibrary = "libeay32.dll";
            [DllImport(FIPSLibrary, EntryPoint = "FIPS_mode", CallingConvention = CallingConvention.Cdecl)]
            public static extern int FIPS_mode();
            [DllImport(FIPSLibrary, EntryPoint = "FIPS_mode_set", CallingConvention = CallingConvention.Cdecl)]
            public static extern int FIPS_mode_set(int mode);
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Sets SwitchingRoles and copies the default session's user id, password and domain into a
        /// new dictionary. Only then does it close the main view, so both the flag and the
        /// credentials are already in place while the close runs.
        /// </summary>
        private void OnSwitchRoleRequested(object sender)
        {
            SwitchingRoles = true;
            var session = LoginSessionManager.GetDefaultSession();
            SavedRoleSwitchCredentials = new Dictionary<string, string>();
            SavedRoleSwitchCredentials["userId"] = session.UserId;
            SavedRoleSwitchCredentials["password"] = session.Password;
            SavedRoleSwitchCredentials["domain"] = session.Domain;
            applicationView.Close();
        }
        /// <summary>
        /// Sets up messaging the first time a retrieve job starts. Off the UI thread it re-posts
        /// itself to the view's thread and returns, and the null check runs again there, so
        /// SetupMessaging only runs on the UI thread and only while msgController is still null.
        /// </summary>
        private void StudyRetrieveManagerStartingRetrieveJobEvent()
        {
            if (msgController == null)
            {
                if (applicationView.InvokeRequired)
                {
                    applicationView.BeginInvoke(new StudyRetrieveManager.StartRetrieveJobDelegate(StudyRetrieveManagerStartingRetrieveJobEvent), null);
                    return;
                }

                SetupMessaging();
            }
        }

        /// <summary>
        /// Refreshes the job monitor only if one has been created; it does no thread marshalling of
        /// its own.
        /// </summary>
        private void StudyRetrieveManagerRefreshJobMonitor()
        {
            if (jobMonitorController != null)
            {
                jobMonitorController.Refresh();
            }
        }

        /// <summary>
        /// Drops the message once there is no view. Otherwise it builds a new
        /// ClaimOrUnclaimMessageHandler from the event aggregator and the view for each message;
        /// this method itself does not switch threads.
        /// </summary>
        private void OnClaimOrUnclaimMessageReceived(StudyBulkUpdateMessage msg)
        {
            if (applicationView == null)
            {
                return;
            }
            ClaimOrUnclaimMessageHandler handler = new ClaimOrUnclaimMessageHandler(EventAggregator, applicationView);
            handler.Handle(msg);
        }

        /// <summary>
        /// Applies a study priority change that another user broadcast, updating both the study
        /// cache and the worklists.
        /// </summary>
        private void OnPriorityChangedMessageReceived(StudyPriorityChangedMessage msg)
        {
            if (applicationView == null)
            {
                return;
            }
            if (applicationView.InvokeRequired)
            {
                applicationView.BeginInvoke(new OnPriorityChangedMessageReceivedDelegate(OnPriorityChangedMessageReceived), msg);
                return;
            }

            log.DebugFormat("{0}caught a priority changed message", "OnPriorityChangedMessageReceived: ");

            // A change started by the current user is skipped. The initiator is compared with
            // "UserName@Domain" ignoring case, so "User@DOMAIN" matches "user@domain".
            var session = LoginSessionManager.GetDefaultSession();
            if (string.Equals(string.Concat(session.UserName, '@', session.Domain), msg.UserNameOfChangeInitiator,
                              StringComparison.OrdinalIgnoreCase))
            {
                log.DebugFormat("{0}current user initiated priority change - ignorning", "OnPriorityChangedMessageReceived: ");
                return;
            }

            // Only studies already in the cache get the new priority id written into their
            // attributes; UIDs that are not cached are skipped, not fetched.
            foreach (var studyUid in msg.StudyUids)
            {
                var globalStudyId = new GlobalStudyId {StudyUid = studyUid};
                var pacsStudyCache = PacsStudyCache.GetInstance();
                if (pacsStudyCache.Contains(globalStudyId))
                {
                    var pacsStudy = pacsStudyCache.GetPacsStudy(globalStudyId);
                    pacsStudy.Attributes["study.study_priority_id"] = msg.StudyPriority;
                    pacsStudyCache.UpdatePacsStudy(pacsStudy);
                }
            }
            // The worklists are refreshed with every UID in the message, cached or not, as long as
            // the worklist container exists.
            if(workListContainerController != null)
            {
                workListContainerController.RefreshPriorityConstrainedWorkListStudies(msg.StudyUids, StudyUpdateAttributes.Priority, msg.StudyPriority);
            }
        }

        #endregion




        private delegate void ActivateAreaDelegate();
        private delegate void AddToTextAreaWithPidAcnDelegate(string patientId, string accessionNumber);
        private delegate void AddToTextAreaWithUidDelegate(string studyUid);
        private delegate void OnPriorityChangedMessageReceivedDelegate(StudyPriorityChangedMessage msg);
        public delegate void HandleEventHandler(StatusUpdateEvent statusArgs);
        public delegate void ImpersonationEvent();
        private delegate void UpdateOnImagesArrivedDelegate(string StudyUid, long StudyRef, long NumberOfImages, long NumberOfObjects, StudyLocation BestStudyLocation, long objectTypes);

        private delegate void ShowSubProgressLoginProgressHandler();
        private delegate void UpdateLoginProgressHandler(string message);
        private delegate void UpdateLoginSubProgressHandler(string message);

        #region query studies

        /// <summary>
        /// Returns a new ArrayList holding the studies the cache finds for the constraint and
        /// columns.
        /// </summary>
        public ArrayList Query(string constraint, string[] columns)
        {
            var studies = PacsStudyCache.GetInstance().GetPacsStudies(constraint, columns);
            log.Debug("Query: queried and found: " + studies.Count + " studies");
            return new ArrayList(studies);
        }
        #endregion

        #region get and set values

        /// <summary>
        /// Each study is first replaced by the result of GetStudyWithAccessionAndGlobalStudyUID, or
        /// kept as it is when that result is null. Two studies give
        /// "patient_id=P1\P2&amp;accession_number=A1\A2&amp;study_uid=U1\U2&amp;status=S1\S2". Null
        /// or empty input gives the four keys with no values.
        /// </summary>
        public String GetKeyValuePairs(ArrayList studies)
        {
            StringBuilder pID = new StringBuilder();
            pID.Append("patient_id=");
            StringBuilder aNum = new StringBuilder();
            aNum.Append("&accession_number=");
            StringBuilder sUID = new StringBuilder();
            sUID.Append("&study_uid=");
            StringBuilder sts = new StringBuilder();
            sts.Append("&status=");

            int count = 0;
            if (studies != null)
                foreach (PacsStudy study in studies)
                {
                    PacsStudy studyWithAccessionAndUid = GetStudyWithAccessionAndGlobalStudyUID(study);
                    if (studyWithAccessionAndUid == null) studyWithAccessionAndUid = study;

                    // The separator goes before every value except the first, which keeps the four
                    // fields aligned position by position.
                    string separator = (count > 0) ? "\\" : null;
                    if (separator != null)
                    {
                        pID.Append(separator);
                        aNum.Append(separator);
                        sUID.Append(separator);
                        sts.Append(separator);
                    }

                    pID.Append(studyWithAccessionAndUid.PatientId.PatientId);
                    // An accession number that is missing or not a string appends nothing, because
                    // "as" yields null. The separator still keeps that slot.
                    aNum.Append(studyWithAccessionAndUid.ColumnData["study.accession_number"] as string);
                    sUID.Append(studyWithAccessionAndUid.GlobalStudyId.StudyUid);
                    // Status is written as its database value from PACSStudyStatusElement, not as
                    // the enum name.
                    sts.Append(PACSStudyStatusElement.GetElement(studyWithAccessionAndUid.Status).DatabaseValue);
                    count++;
                }
            return pID.ToString() + aNum + sUID + sts;
        }

        /// <summary>
        /// Uses the same format as the ArrayList overload but writes the result to kvpString. A
        /// study for which GetStudyWithAccessionAndGlobalStudyUID returns null is skipped instead
        /// of used as it is. Because count only grows when a study is appended, a skipped study
        /// leaves no empty slot.
        /// </summary>
        public void GetKeyValuePairs(PacsStudy[] studies, ref string kvpString)
        {
            StringBuilder pID = new StringBuilder();
            pID.Append("patient_id=");
            StringBuilder aNum = new StringBuilder();
            aNum.Append("&accession_number=");
            StringBuilder sUID = new StringBuilder();
            sUID.Append("&study_uid=");
            StringBuilder sts = new StringBuilder();
            sts.Append("&status=");
            
            int count = 0;
            if (studies != null)
                foreach (PacsStudy study in studies)
                {
                    PacsStudy studyWithAccessionAndUid = GetStudyWithAccessionAndGlobalStudyUID(study);
                    if (studyWithAccessionAndUid == null) continue;

                    string separator = (count > 0) ? "\\" : null;
                    if (separator != null)
                    {
                        pID.Append(separator);
                        aNum.Append(separator);
                        sUID.Append(separator);
                        sts.Append(separator);
                    }

                    pID.Append(studyWithAccessionAndUid.PatientId.PatientId);
                    aNum.Append(studyWithAccessionAndUid.ColumnData["study.accession_number"] as string);
                    sUID.Append(studyWithAccessionAndUid.GlobalStudyId.StudyUid);
                    sts.Append(PACSStudyStatusElement.GetElement(studyWithAccessionAndUid.Status).DatabaseValue);
                    count++;
                }
            kvpString = pID.ToString() + aNum + sUID + sts;
        }

        /// <summary>
        /// Fills visibleString from the visible studies and cycledString from the cycled and
        /// set-aside lists merged into one. Any null input is treated as an empty list.
        /// </summary>
        public void GetStudiesInDisplay(ArrayList visibleStudies, List<PatientStudyList> cycleList, List<PatientStudyList> tabList, ref String visibleString, ref string cycledString)
        {
            if (visibleStudies == null)
                visibleStudies = new ArrayList();

            if (cycleList == null)
                cycleList = new List<PatientStudyList>();

            if (tabList == null)
                tabList = new List<PatientStudyList>();

            log.Debug("GetStudiesInDisplay(ArrayList, List, List, ref string, ref string): sending response for: " + visibleStudies.Count + " visible studies, " + cycleList.Count + " cycled studies and " + tabList.Count + " set aside studies");

            visibleString = GetKeyValuePairs(visibleStudies);
            ArrayList cycleAndTabStudies = new ArrayList();
            // The cycle list is merged first, so for a duplicated UID the cycled entry is kept,
            // and cycled studies come before set-aside ones.
            MergeLists(cycleList, cycleAndTabStudies);
            MergeLists(tabList, cycleAndTabStudies);
            cycledString = GetKeyValuePairs(cycleAndTabStudies);
        }

        /// <summary>
        /// Works like the overload above, except the selected studies go through the array overload
        /// of GetKeyValuePairs. That overload drops studies it cannot resolve instead of falling
        /// back to them.
        /// </summary>
        public void GetStudiesInDisplay(PacsStudy[] selectedStudies, List<PatientStudyList> cycleList, List<PatientStudyList> tabList, ref String selectedString, ref string cycledString)
        {
            log.Debug("GetStudiesInDisplay(PacsStudy[], List, List, ref string, ref string): sending response for: " + selectedStudies.Length + " selected studies, " + cycleList.Count + " cycled studies and " + tabList.Count + " set aside studies");

            GetKeyValuePairs(selectedStudies, ref selectedString);
            ArrayList cycleAndTabStudies = new ArrayList();
            MergeLists(cycleList, cycleAndTabStudies);
            MergeLists(tabList, cycleAndTabStudies);
            cycledString = GetKeyValuePairs(cycleAndTabStudies);
        }

        /// <summary>
        /// Appends each study from every patient list unless a study with the same StudyUid,
        /// compared with string ==, is already present, keeping the order of first appearance. Each
        /// study scans the whole output list, so the cost grows with the square of the total.
        /// </summary>
        private static void MergeLists(IEnumerable<PatientStudyList> whichList, IList cycleAndTabStudies)
        {
            foreach (PatientStudyList plist in whichList)
            {
                foreach (PacsStudy pacsStudy in plist.StudyList)
                {
                    bool gotIt = false;
                    foreach (PacsStudy added in cycleAndTabStudies)
                        if (pacsStudy.GlobalStudyId.StudyUid == added.GlobalStudyId.StudyUid)
                        {
                            gotIt = true;
                            break;
                        }
                    if (!gotIt)
                        cycleAndTabStudies.Add(pacsStudy);
                }
            }
        }

        #endregion

        #region respond to events

        #region UI event handlers

        /// <summary>
        /// Closes the view on its own thread, posting the close with BeginInvoke when called from
        /// another thread.
        /// </summary>
        private void applicationView_closeMe()
        {
            if (applicationView.InvokeRequired)
            {
                ApplicationView.CloseDelegate d = applicationView.Close;
                applicationView.BeginInvoke(d);
            }
            else
            {
                applicationView.Close();
            }
        }

        /// <summary>
        /// Asks the user whether to restart from installedVersion to availableVersion and returns
        /// true only on OK. The restartDialog field is non-null only while the modal dialog is up,
        /// so a second call during that time returns false without showing another dialog.
        /// </summary>
        public bool RestartClient(string installedVersion, string availableVersion)
        {
            bool result = false;

            if (restartDialog == null)
            {
                log.Debug("RestartClient: asking the user if we should restart");
                restartDialog = new RestartDialog
                {
                    Available = availableVersion,
                    Installed = installedVersion
                };
                restartDialog.Initialize();
                DialogResult dialogResult = restartDialog.ShowDialog(applicationView);
                if (dialogResult == DialogResult.OK)
                {
                    log.Debug("RestartClient: user wants to restart");
                    result = true;
                }
                else
                {
                    log.Debug("RestartClient: user does not want to restart");
                }
                // Disposing the dialog and clearing the field lets a later call show it again.
                restartDialog.Dispose();
                restartDialog = null;
            }
            else
            {
                log.Debug("RestartClient: we are already showing the restart dialog");
            }

            return result;
        }
        #endregion UI event handlers

        /// <summary>
        /// Passes key presses to the text area controller when one exists.
        /// </summary>
        private void applicationView_KeyDown(object sender, KeyEventArgs e)
        {
            if (textAreaController != null)
            {
                textAreaController.HandleKeyDown(e);
            }
        }
        #endregion respond to events

        #region other functions

        /// <summary>
        /// Builds a GlobalStudyId from the first STUDY element found anywhere under the root.
        /// Returns null when there is no such element or the XML cannot be parsed, and a parse
        /// failure logs only the exception message.
        /// </summary>
        private GlobalStudyId GetGlobalStudyId(string DescriptionXml)
        {
            GlobalStudyId globalStudyId = null;
            try
            {
                XmlDocument document = new XmlDocument();
                // With no resolver set, DTDs and external entities the XML refers to are not
                // fetched.
                document.XmlResolver = null;
                document.LoadXml(DescriptionXml);
                if (document.DocumentElement != null)
                {
                    XmlNodeList studyNodes = document.DocumentElement.GetElementsByTagName("STUDY");
                    XmlElement studyElement = studyNodes.Item(0) as XmlElement;
                    if (studyElement != null)
                    {
                        globalStudyId = Utilities.GSidFromXML(studyElement);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetGlobalStudyId: " + ex.Message);
            }
            return globalStudyId;
        }

        /// <summary>
        /// Runs on the view's thread. When GetFailedBRSItems returns any item it shows the error
        /// button, and it opens the dialog straight away only if the view can take focus; otherwise
        /// only the button is shown.
        /// </summary>
        private void ShowFailedBRSReportsIfAny()
        {
            if (this.applicationView.InvokeRequired)
            {
                applicationView.BeginInvoke(new System.Action(ShowFailedBRSReportsIfAny));
                return;
            }
            var failedReports = FailedReportsDialogController.GetFailedBRSItems();
            if (failedReports.Count > 0)
            {
                this.applicationView.BRSErrorButtonVisible = true;
                if (applicationView.CanFocus)
                {
                    ShowFailedBRSReportsDialog(failedReports);
                }
            }
            else
            {
                this.applicationView.BRSErrorButtonVisible = false;
            }
        }

        /// <summary>
        /// Shows the failed-report dialog on the view's thread, passing the same list object as
        /// ReportList. If that list is empty once ShowFailedReportDialog returns, the error button
        /// is hidden.
        /// </summary>
        private void ShowFailedBRSReportsDialog(List<PacsStudy> failedReports)
        {
            if (applicationView.InvokeRequired)
            {
                applicationView.BeginInvoke(new System.Action(() => ShowFailedBRSReportsDialog(failedReports)));
                return;
            }
            var failedReportsDialog = new FailedReportsDialogController() { ReportList = failedReports };
            failedReportsDialog.ShowFailedReportDialog();
            if (failedReports.Count == 0)
            {
                this.applicationView.BRSErrorButtonVisible = false;
            }

        }

        /// <summary>
        /// Fetches the failed items again instead of reusing an earlier list, so the dialog shows
        /// the current set.
        /// </summary>
        private void OnBRSErrorButtonClicked(object sender)
        {
            var failedReports = FailedReportsDialogController.GetFailedBRSItems();
            ShowFailedBRSReportsDialog(failedReports);
        }

        public bool HasItemsToCycle
        {
            get
            {
                return displayController.CycleListCount > 0;
            }
        }
        /// <summary>
        /// Marks the study as VIP through the model. Every worklist is refreshed only when that
        /// succeeds and a worklist container exists.
        /// </summary>
        public bool MakeStudyVIP(string studyUid)
        {
            bool success = applicationModel.MakeStudyVIP(studyUid);

            if(success && workListContainerController != null)
            {
                workListContainerController.RefreshAllWorklists();
            }

            return success;
        }

        /// <summary>
        /// Passes the check on to the active worklist controller's undictated-studies test, so
        /// activeWorklistController must be set.
        /// </summary>
        public bool PatientHasNewStudiesAfterReporting(List<PacsStudy> studiesToBeProcessed)
        {
            return this.activeWorklistController.PatientHasUndictatedStudiesAfterReporting(studiesToBeProcessed);
        }

        /// <summary>
        /// Creates a new service instance on every call.
        /// </summary>
        private static IAsyncEnterpriseStudyInfoService GetStudyInfoService()
        {
            return new AsyncEnterpriseStudyInfoService();
        }

        private PacsStudy[] GetDisplaySelectedStudies()
        {
            return displayController.SelectedStudyOnScreen;
        }

        /// <summary>
        /// Calls the ArrayList overload with null, so the stored value is always
        /// "patient_id=&amp;accession_number=&amp;study_uid=&amp;status=".
        /// </summary>
        private void UpdateLastStudyChangedContextValue()
        {
            lastStudyChangedContextValue = GetKeyValuePairs(null);
        }

        #endregion
    }
}
