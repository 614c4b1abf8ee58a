/*
 * Adapts the base dictation controller to an external reporting application that is reached
 * through the static Controller class. Initialize hooks the Controller's events and ShutDown
 * unhooks them and uninitializes it. Outgoing calls such as StartDictation, CompleteDictation,
 * SyncReportingList and PatientChange reduce PacsStudy lists to accession numbers and push them to
 * the Controller. Incoming event handlers turn accession lists back into PacsStudy objects,
 * resolving GlobalStudyId through the shared ApplicationModel and, where needed, the
 * PacsStudyCache. Study status is chosen by authorization: the radiologist dictate permission
 * gives the plain status and the resident dictate permission gives the speech-capture variant, and
 * the result is published as a StatusUpdateEvent alongside the matching base-class call. When
 * Controller.VASite is set, accession numbers carry a prefix that is stripped when compared with
 * the Controller's list and added back when studies are rebuilt.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using log4net;
using ZenlaDex.LanguageResources;
using ZenlaDex.VoiceReporting.Integration;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;

#endregion

namespace ZenlaDex.Pacs.Application.DictationControllers
{
    /// <summary>
    /// DictationController for launching Viascribe's Talk product within Impax.
    /// </summary>
    public class TalkDictationController : BaseDictationController
    {
        #region Private Constants

        /// <summary>
        /// One logger is shared by every instance of this controller.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(TalkDictationController));
        #endregion

        #region Contructor(s)
        /// <summary>
        /// Creates a new instance of <c>TalkDictationController</c>.
        /// </summary>
        public TalkDictationController(IEventAggregator eventAggregator, ApplicationModel applicationModel) : base(eventAggregator)
        {
            // The ApplicationModel is used by every handler that has to turn a bare accession
            // number into a GlobalStudyId.
            this.applicationModel = applicationModel;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Set once the Controller's events are hooked. It keeps a repeated Initialize from
        /// subscribing each handler a second time, and ShutDown clears it so that a later
        /// Initialize hooks them again.
        /// </summary>
        private bool initialized = false;
        private readonly ApplicationModel applicationModel;
        #endregion
        #region RadWorks Overrides
        /// <summary>
        /// Initializes the Talk integration controller and hooks its events.
        /// </summary>
        public override bool Initialize()
        {
            log.Debug("Initialize: Setting up the dictation system");

            // On a repeat call this returns true at once, without calling base.Initialize again.
            if (initialized) 
            {
                log.Debug("Initialize: Dictation system is already initialized.  Carrying on...");
                return initialized;
            }

            // If Controller.Initialize fails, no handlers are hooked and initialized stays false.
            // base.Initialize still runs and its result is what gets returned, so a Controller
            // failure alone does not make this method return false.
            if (Controller.Initialize())
            {
                // Add Events
                Controller.LoginComplete += new Controller.LoginCompleteDelegate(LoginComplete);
                Controller.LoginFailed += new Controller.LoginFailedDelegate(LoginFailed);
                Controller.LogoffComplete += new Controller.LogoffCompleteDelegate(LogoffComplete);
                Controller.SignoffComplete += new Controller.SignoffCompleteDelegate(SignoffComplete);
                Controller.IntegrationStateChanged += new Controller.IntegrationStateChangedDelegate(IntegrationStateChanged);
                Controller.AccessionListChanged += new Controller.AccessionListChangedDelegate(AccessionListChanged);
                Controller.ReportDirty += new Controller.ReportDirtyDelegate(ReportDirty);
                Controller.LoadReportFailed += new Controller.LoadReportFailedDelegate(Controller_LoadReportFailed);
                Controller.DictationModeChange += new Controller.DictationModeChangeDelegate(Controller_DictationModeChange);
                Controller.ResetStatus += new Controller.ResetStatusDelegate(Controller_ResetStatus);

                //Variant Analytical settings.
                Controller.VASite = VASite;
                // VASite and VAStringLength are copied from the base class on each successful
                // initialization. VAStringLength is the number of leading characters that
                // CompleteDictation removes from an accession number on VA sites.
                Controller.VAStripLength = VAStringLength;

                initialized = true;
            }
            return base.Initialize();
        }

        /// <summary>
        /// Handles the Controller's signoff notification. For each signed-off accession, the cached
        /// study is added only when it is found and not yet approved or dictated. A bare study
        /// holding the accession is then added in every case, so each accession yields one or two
        /// entries. The list is passed to base.CompleteDictation, and a Dictated or
        /// DictatedSpeechCapture status is published for all of it.
        /// </summary>
        private void SignoffComplete(ArrayList accessions)
        {
            List<PacsStudy> studies = new List<PacsStudy>();
            foreach (string accession in accessions)
            {
                PacsStudy study = new PacsStudy();
                study.ColumnData.Add("study.accession_number", accession);
                // The throwaway study carries only the accession number. The ApplicationModel
                // resolves it to a GlobalStudyId, and that id fetches the full study from the
                // cache, which gives null when the study is not cached.
                GlobalStudyId globalStudyId = applicationModel.GetGlobalStudyId(study);
                study = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                // Studies missing from the cache, or already approved or dictated under either role,
                // are left out of this first add so their status is not set again.
                if ((study != null) && (study.Status != PacsStudyStatus.Approved) && (study.Status != PacsStudyStatus.ApprovedSpeechCapture)
                  && (study.Status != PacsStudyStatus.DictatedSpeechCapture) && (study.Status != PacsStudyStatus.Dictated))
                {
                    studies.Add(study);
                }
                if (Controller.VASite)
                {
                    // The Controller reports accessions without the VA prefix, so it is put back
                    // here. For example, with VACharsStripped "AB" and accession "123", the bare
                    // study gets "AB123".
                    String tempAccession = Controller.VACharsStripped + accession;
                    PacsStudy tempStudy = new PacsStudy();
                    tempStudy.ColumnData.Add("study.accession_number", tempAccession);
                    studies.Add(tempStudy);
                }
                else
                {
                    PacsStudy newStudy = new PacsStudy();
                    newStudy.ColumnData.Add("study.accession_number", accession);
                    studies.Add(newStudy);
                }
            }
            if (studies.Count > 0)
            {
                base.CompleteDictation(this,studies);
                // Dictated is the default and stays in force when the user holds neither dictate
                // permission. Only the first entry's GlobalStudyId is checked, and the chosen
                // status is applied to every study in the event.
                PacsStudyStatus status = PacsStudyStatus.Dictated;
                PacsStudy firstStudy = studies[0];
                if (firstStudy != null)
                {
                    if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", firstStudy.GlobalStudyId))
                    {
                        status = PacsStudyStatus.Dictated;
                    }
                    else if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", firstStudy.GlobalStudyId))
                    {
                        status = PacsStudyStatus.DictatedSpeechCapture;
                    }
                    StatusUpdateEvent evt = new StatusUpdateEvent(this, studies, status);
                    base.Publish<StatusUpdateEvent>(evt);
                }
            }
        }

        /// <summary>
        /// Handles the Controller's request to reset the listed accessions to the given status.
        /// Each accession becomes a study with a resolved GlobalStudyId, base.DiscardDictation is
        /// called for all of them with that status, and the same status is then published. A null
        /// or empty list does nothing.
        /// </summary>
        private void Controller_ResetStatus(ArrayList accessions, PacsStudyStatus status)
        {
            List<PacsStudy> studyCollection = new List<PacsStudy>();
            if (accessions != null && accessions.Count > 0)
            {
                foreach (string accession in accessions)
                {
                    log.Debug("Controller_ResetStatus(ArrayList, PacsStudyStatus): Processing Accession Number = '" + accession + "'");
                    PacsStudy study = new PacsStudy();
                    study.ColumnData.Add("study.accession_number", accession);
                    study.GlobalStudyId = applicationModel.GetGlobalStudyId(study);
                    studyCollection.Add(study);
                }
                base.DiscardDictation(this, studyCollection, status);

                StatusUpdateEvent evt = new StatusUpdateEvent(this, studyCollection, status);
                base.Publish<StatusUpdateEvent>(evt);
            }
        }

        /// <summary>
        /// Both states are forwarded to the application as a ReportingListReadyEventArgs carrying
        /// the flag; only the log message differs between them.
        /// </summary>
        private void IntegrationStateChanged(bool validIntegration)
        {
            if (validIntegration)
            {
                log.Debug("IntegrationStateChanged: Talk integration is in a VALID state.");
            }
            else
            {
                log.Debug("IntegrationStateChanged: Talk integration is in an INVALID state.");
            }

            FireApplicationEvent(this, new ReportingListReadyEventArgs(validIntegration));
        }

        /// <summary>
        /// Rebuilds the Controller's new accession list as studies with resolved GlobalStudyIds and
        /// fires ReportingListLoadedEventArgs. An empty list still fires the event, with an empty
        /// collection.
        /// </summary>
        private void AccessionListChanged(ArrayList accessions)
        {
            log.Debug("AccessionListChanged: Caught an AccessionListChanged event from Talk.");
            ArrayList studyCollection = new ArrayList();
            if (accessions.Count > 0)
            {
                foreach (string accession in accessions)
                {
                    PacsStudy study = new PacsStudy();
                    study.ColumnData.Add("study.accession_number", accession);
                    study.GlobalStudyId = applicationModel.GetGlobalStudyId(study);
                    studyCollection.Add(study);
                }
            }
           
            FireApplicationEvent(this, new ReportingListLoadedEventArgs(studyCollection));
        }

        /// <summary>
        /// Returns the worklist of studies for the accessions currently loaded in Talk.
        /// </summary>
        /// <returns></returns>
        private ArrayList WorkListFromTalk()
        {
            ArrayList accessions = Controller.GetTalkAccessions();
            ArrayList workList = new ArrayList();

            try
            {
                if (accessions != null && accessions.Count > 0)
                {
                    // TalkOrderIsTemp takes no accession, so it gives the same answer for each
                    // pass. When it is true, every accession is left out and TemporaryOrderError
                    // is called once per accession.
                    foreach (string accession in accessions)
                    {
                        if (!Controller.TalkOrderIsTemp())
                        {
                            PacsStudy study = new PacsStudy();
                            study.ColumnData.Add("study.accession_number", accession);
                            workList.Add(study);
                        }
                        else
                        {
                            Controller.TemporaryOrderError();
                        }
                    }
                }
                else
                {
                    // With no accessions loaded, a temporary report still triggers the same error
                    // call, and the returned list stays empty.
                    if (Controller.TalkReportIsTemp())
                    {
                        Controller.TemporaryOrderError();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged rather than thrown, so the caller gets whatever studies
                // were gathered before the failure, possibly none.
                log.Error("WorkListFromTalk: could not get worklist from TalkStation", ex);
            }

            return workList;
        }

        /// <summary>
        /// Converts the Impax worklist to a list of accessions, and then makes the necessary calls to load the
        /// Reports into Talk.
        /// </summary>
        /// <param name="workListItemList">List of WorkListItem's</param>
        private bool LoadWorkListIntoTalk(List<PacsStudy> workListItemList, List<PacsStudy> selectedWorkListItemList)
        {
            // Returns false without contacting the Controller when both lists give no usable
            // accession numbers. Otherwise Controller.ImpaxStudyStatus is set from the first study
            // of the first list, and the Controller's LoadReport result is returned.
            bool successful = false;
            //convert the list to an array that talk understands
            ArrayList workList = BuildAccessionList(workListItemList);
            ArrayList selectedWorkList = BuildAccessionList(selectedWorkListItemList);
            if (workList.Count > 0 || selectedWorkList.Count > 0)
            {
                PacsStudy study = workListItemList[0];
                if (study != null)
                {
                    Controller.ImpaxStudyStatus = study.Status;
                }
                successful = Controller.LoadReport(workList,selectedWorkList);
            }

            return successful;
        }

        /// <summary>
        /// Reduces studies to their accession strings. A study whose accession is null, empty or
        /// not stored as a string is skipped. If an InvalidCastException escapes the loop, it is
        /// logged and the accessions gathered before it are returned.
        /// </summary>
        private ArrayList BuildAccessionList(List<PacsStudy> workListItemList)
        {
            ArrayList workList = new ArrayList();
            try
            {
                //convert the list to an array that talk understands
                foreach (PacsStudy pacsStudy in workListItemList)
                {
                    string accessionNumber = pacsStudy.ColumnData["study.accession_number"] as string;

                    if (!string.IsNullOrEmpty(accessionNumber))
                    {
                        log.Debug("BuildAccessionList: Accession number: " + accessionNumber);
                        workList.Add(accessionNumber);
                    }
                }
            }
            catch (InvalidCastException ice)
            {
                ExceptionLogger.LogException(ice, "BuildAccessionList: could not get study from list: ", true, true);
            }

            return workList;
        }

        /// <summary>
        /// The Controller logon is attempted only after the base login succeeds. The return value
        /// reflects the base login alone; the Controller's outcome arrives later through the
        /// LoginComplete or LoginFailed events.
        /// </summary>
        public override bool Login(string userName,string passWord)
        {
            log.Debug("Login:  method called with user \"" + userName + "\".");
            bool successfulLogin = base.Login(userName, passWord);

            if (successfulLogin)
            {
                Controller.Logon(userName,passWord);
            }

            return successfulLogin;
        }

        /// <summary>
        /// Only logs. No state here depends on the Controller login succeeding.
        /// </summary>
        private void LoginComplete()
        {
            log.Debug("LoginComplete(): Successfully logged in to TalkStation.");
        }

        private void LoginFailed()
        {
            log.Debug("LoginFailed(): Failed to log in to TalkStation.");
        }

        /// <summary>
        /// The base logout runs first, then the Controller is logged off. Completion is reported
        /// back through LogoffComplete.
        /// </summary>
        public override void Logout()
        {
            log.Debug("LogOut(): logging out of talkstation.");
            base.Logout();
            Controller.Logoff();
        }

        /// <summary>
        /// Notification that the TalkStation application has logged off the user .
        /// </summary>
        public void LogoffComplete()
        {
            log.Debug("LogoffComplete(): Successfully logged out of TalkStation.");
        }

        #endregion

        #region Application Controller Overrides
        /// <summary>
        /// Removes the same ten handlers that Initialize adds. A new delegate instance works for
        /// removal because delegate equality compares the target and the method. Clearing
        /// initialized lets the next Initialize rehook them.
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown: Unhooking events in Talk Integration Controller.");
            //Unhook our events and uninitialize the integration controller
            Controller.LoginComplete -= new Controller.LoginCompleteDelegate(LoginComplete);
            Controller.LoginFailed -= new Controller.LoginFailedDelegate(LoginFailed);
            Controller.LogoffComplete -= new Controller.LogoffCompleteDelegate(LogoffComplete);
            Controller.IntegrationStateChanged -= new Controller.IntegrationStateChangedDelegate(IntegrationStateChanged);
            Controller.AccessionListChanged -= new Controller.AccessionListChangedDelegate(AccessionListChanged);
            Controller.ReportDirty -= new Controller.ReportDirtyDelegate(ReportDirty);
            Controller.LoadReportFailed -= new Controller.LoadReportFailedDelegate(Controller_LoadReportFailed);
            Controller.DictationModeChange -= new Controller.DictationModeChangeDelegate(Controller_DictationModeChange);
            Controller.ResetStatus -= new Controller.ResetStatusDelegate(Controller_ResetStatus);
            Controller.SignoffComplete -= new Controller.SignoffCompleteDelegate(SignoffComplete);
            Controller.Uninitialize();
            initialized = false;
        }

        /// <summary>
        /// Exactly nine actions are reported as supported; any other value gives false.
        /// </summary>
        public override bool ActionSupported(DictationActions action)
        {
            bool isSupported = false;

            switch (action)
            {
                case DictationActions.Login:
                case DictationActions.Logout:
                case DictationActions.StartDictation:
                case DictationActions.CompleteDictation:
                case DictationActions.PatientChange:
                case DictationActions.SyncReportingList:
                case DictationActions.SyncPacsList:
                case DictationActions.ShowHideReportingFacility:
                case DictationActions.SendToCorrectionist:
                    isSupported = true;
                    break;
                default:
                    break;
            }

            return isSupported;
        }

        //Both To and Resume Dictation
        public override List<PacsStudy> StartDictation(object sender, List<PacsStudy> workListItemList)
        {
            // A null or empty list returns a new empty list without contacting the Controller or
            // publishing anything.
            if (workListItemList == null || workListItemList.Count <= 0)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("StartDictation: try to dictate with an null list of items.");
                }

                return new List<PacsStudy>();
            }

            if (log.IsDebugEnabled)
            {
                log.Debug("StartDictation: dictating " + workListItemList.Count + " accession numbers.");
            }

            List<PacsStudy> selectedWorkListItemList = new List<PacsStudy>();
            if (workListItemList.Count > 0)
            {
                selectedWorkListItemList.Add(workListItemList[0]);
            }

            // Load the study in to Talk:
            if (LoadWorkListIntoTalk(selectedWorkListItemList, workListItemList))
            {
                // Set the status of the selected study in Impax:
                PacsStudy firstWorkListItem = workListItemList[0];
                // DictationStarted is the default and stays when the user holds neither dictate
                // permission. The resident permission gives DictatingSpeechCapture. Only the first
                // study's GlobalStudyId is checked, and on VA sites the result is also pushed to
                // Controller.ImpaxStudyStatus.
                PacsStudyStatus status = PacsStudyStatus.DictationStarted;

                if (firstWorkListItem != null)
                {
                    if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", firstWorkListItem.GlobalStudyId))
                    {
                        status = PacsStudyStatus.DictationStarted;
                    }
                    else if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", firstWorkListItem.GlobalStudyId))
                    {
                        status = PacsStudyStatus.DictatingSpeechCapture;
                    }

                    if (Controller.VASite)
                    {
                        Controller.ImpaxStudyStatus = status;
                    }
                }

                StatusUpdateEvent evt = new StatusUpdateEvent(this, workListItemList, status);
                base.Publish<StatusUpdateEvent>(evt);

                // On success, the status is published for every study in the list and the base
                // result is returned. On failure, the input list comes back unchanged and no
                // status is published.
                return base.StartDictation(sender, workListItemList);
            }
            else
            {
                log.Error("StartDictation:  failed to load worklist into Talk.");
                return workListItemList;
            }
        }

        /// <summary>
        /// Called when user hits SEND key. Closes Talk and initiates Impax COMPLETE script.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="workListItemList"></param>
        /// <returns></returns>
        public override List<PacsStudy> CompleteDictation(object sender, List<PacsStudy> workListItemList)
        {            
            // The first study decides the path. If its accession is not loaded in the Controller,
            // the call is treated as a resume and sent to StartDictation. Otherwise, the report is
            // closed and the loaded accessions are completed.
            PacsStudy firstStudy = workListItemList[0];

            if (firstStudy != null)
            {
                string accessionNumber = firstStudy.ColumnData["study.accession_number"] as String;
                ArrayList talkAccessions = Controller.GetTalkAccessions();

                if (talkAccessions != null)
                {
                    string tempAcc = accessionNumber;
                    if (VASite && tempAcc != null)
                    {
                        // Example: with VAStringLength 3, "ABC12345" becomes "12345", which is the
                        // form the Controller lists.
                        tempAcc = accessionNumber.Remove(0, VAStringLength);
                    }

                    // When the first study has no accession, the resume check is skipped and the
                    // method goes straight on to closing the report.
                    if (tempAcc != null && !talkAccessions.Contains(tempAcc))
                    {
                        // If the current accession number is not loaded in Talk, just call StartDictation, since
                        // the call to complete dictation must really just be a call to Resume Dictation. 
                        log.Debug("CompleteDictation: Accession number is NOT currently loaded in Talk, so Display must want to resume a dictation.  Calling StartDictation().");
                        return StartDictation(sender, workListItemList);
                    }

                    // Make sure the Talk instance is visible before closing the report.
                    Controller.Visible = true;
                    bool exists;
                    // Accessions open in Talk but missing from the worklist are added as bare
                    // studies, so they are completed along with the rest. The first study's
                    // accession is never added twice. Worklist numbers are stripped of VA coding
                    // first, as in the completion loop below.
                    foreach (string taccession in talkAccessions)
                    {
                        exists = false;
                        foreach (PacsStudy workListItem in workListItemList)
                        {
                            string workListAccessionNumber = workListItem.ColumnData["study.accession_number"] as string;
                            if (Controller.VASite)
                            {
                                workListAccessionNumber = Controller.StripVACoding(workListAccessionNumber);
                            }
                            if (taccession == workListAccessionNumber)
                            {
                                exists = true;
                                break;
                            }
                        }

                        if (!exists && taccession != tempAcc)
                        {
                            PacsStudy study = new PacsStudy();
                            study.ColumnData["study.accession_number"] = taccession;
                            workListItemList.Add(study);
                        }
                    }

                    log.Debug("CompleteDictation: Closing the report currently loaded in Talk.");
                    // If CloseReport fails, no status is published and the method falls through to
                    // return the list, which may already hold the appended studies.
                    if (Controller.CloseReport())
                    {
                        // The Controller is hidden again after closing unless it is set to stay
                        // displayed after login.
                        if (!Controller.DisplayAfterLogin)
                        {
                            Controller.Visible = false;
                        }

                        // The completion status comes from the first study's permissions: Dictated
                        // for the radiologist permission, DictatedSpeechCapture for the resident
                        // permission, and Dictated for neither.
                        PacsStudyStatus status = PacsStudyStatus.Dictated;
                        if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", firstStudy.GlobalStudyId))
                        {
                            status = PacsStudyStatus.Dictated;
                        }
                        else if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", firstStudy.GlobalStudyId))
                        {
                            status = PacsStudyStatus.DictatedSpeechCapture;
                        }

                        // studyCollection is the same list object as workListItemList, not a copy.
                        // The Remove below therefore shrinks the list being enumerated, and the
                        // break that follows ends the inner loop before its enumerator advances
                        // again.
                        List<PacsStudy> studyCollection = workListItemList;

                        foreach (string taccession in talkAccessions)
                        {
                            foreach (PacsStudy study in workListItemList)
                            {
                                string workListAccessionNumber = study.ColumnData["study.accession_number"] as string;
                                if (Controller.VASite)
                                {
                                    workListAccessionNumber = Controller.StripVACoding(workListAccessionNumber);
                                }
                                // A GlobalStudyId is resolved for every study visited, including
                                // the bare studies appended above, before it is compared.
                                study.GlobalStudyId = applicationModel.GetGlobalStudyId(study);
                                if (taccession == workListAccessionNumber)
                                {
                                    string talkStatus = Controller.AccessionLoadedOrderStatus(workListAccessionNumber);
                                    // When the integration is active and the Controller reports
                                    // this order as "Complete", the status switches to New. The
                                    // study's dictation is discarded and the study is dropped from
                                    // the list given to base.CompleteDictation.
                                    // DiscardDictationOccurred stays true only until the publish
                                    // below has run.
                                    if ((Controller.IntegratedState) && talkStatus == "Complete")   /*DIC-1054*/
                                    {
                                        status = PacsStudyStatus.New;
                                        log.Debug("CompleteDictation: Study status for study with accession number " + workListAccessionNumber + " has been reset to 'Complete' in Talkstation. Discarding dictation for this study.");
                                        base.DiscardDictation(this, study, status);
                                        studyCollection.Remove(study);
                                        Controller.DiscardDictationOccurred = true;
                                    }
                                    // Each matched study gets its own StatusUpdateEvent, and the
                                    // Controller is told the status that was published for it.
                                    StatusUpdateEvent evt = new StatusUpdateEvent(this, study, status);
                                    base.Publish(evt);
                                    Controller.ImpaxStudyStatus = status;
                                    Controller.DiscardDictationOccurred = false;
                                    break;
                                }
                            }
                        }
                    
                        // Only studies that were not discarded reach the base completion, and its
                        // result is returned.
                        return base.CompleteDictation(sender, studyCollection);
                    }
                }
            }

            // Reached when the first study is null, the Controller gives no accession list, or
            // CloseReport fails.
            return workListItemList;
        }

        /// <summary>
        /// Checks to see if Worklist in Window points to a Report that's currently being dictated, and if so, continues with Report.
        /// Otherwise, closes current Report.
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="studies"></param>
        public override void PatientChange(IPatient patient, StudyCollection studies)
        {
            // The loaded report is kept only when one of its accessions exactly equals an
            // accession of the new patient's studies. No VA prefix is stripped before comparing.
            // With no accessions loaded or a null study collection, found stays false and
            // CloseReport is called anyway.
            log.Debug("PatientChange: caught a patient change - checking if Talk is showing one of these studies");
            bool found = false;
            ArrayList talkAccessions = Controller.GetTalkAccessions();

            if (talkAccessions != null && talkAccessions.Count > 0 && studies != null)
            {
                // See if we are currently in a dictation session...
                foreach (string accession in talkAccessions)
                {
                    foreach(PacsStudy study in studies)
                    {
                        string studyAccession = study.ColumnData["study.accession_number"] as string;
                        
                        if (studyAccession != null && studyAccession == accession)
                        {
                            found = true;
                            // This break leaves only the inner loop. The outer loop keeps running,
                            // but found cannot go back to false.
                            break;
                        }
                    }
                }
            }

            if (!found)
            {
                log.Debug("PatientChange: Clearing current Talk report.");
                Controller.CloseReport();
            }
        }

        /// <summary>
        /// Send the current worklist to Talk.
        /// </summary>
        public override void SyncReportingList(List<PacsStudy> workListItemList, List<PacsStudy> selectedWorkListItemList)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("SyncReportingList: Loading " + workListItemList.Count + " accession numbers into Talk.");
            }

            // A failed load is only logged; the caller gets no indication of it.
            if (LoadWorkListIntoTalk(workListItemList, selectedWorkListItemList) == false)
            {
                log.Error("SyncReportingList:  failed to load report into Talk. Synchronization Failed.");
            }
        }

        /// <summary>
        /// Raises a LoadReportingList event with the list of accessions currently loaded in Talk.
        /// </summary>
        public override void SyncPacsList()
        {
            // When we fire this event, we dont want Report to load
            bool temp = Controller.NavigationOption;
            // The saved setting is restored after the event has been fired, so the Controller's
            // navigation option is unchanged once this returns normally.
            Controller.NavigationOption = false;
            log.Debug("SyncPacsList: Received SyncPacsList event from Impax.  Raising LoadReportingList event with fresh list of accessions from Talk");
            FireApplicationEvent(this, new LoadReportingListEventArgs(WorkListFromTalk()));
            Controller.NavigationOption = temp;
        }

        public override void SendToCorrectionist()
        {
            log.Debug("SendToCorrectionist: sending to correctionist");
            ArrayList talkAccessions = Controller.GetTalkAccessions();
            // The correctionist hand-off is done entirely by the Controller; no status is
            // published from here.
            Controller.SendToCorrectionist();
        }

        public override void ShowHideReportingFacility()
        {
            log.Debug("ShowHideReportingFacility: Received ShowHideReportingFacility event from Impax.  Toggling Talk view.");
            // Each call flips the Controller's visibility, so two calls in a row restore the
            // original state.
            Controller.Visible = !Controller.Visible;
        }

        /// <summary>
        /// Handles the Controller's notice that reports for these accessions have changed. Each
        /// accession is rebuilt, with the VA prefix added back when needed, resolved to a cached
        /// study that loads only the accession column, and kept only if the user holds one of the
        /// two dictate permissions. The kept studies are then published with a status and passed to
        /// base.StartDictation.
        /// </summary>
        private void ReportDirty(ArrayList accessions)
        {
            // See what changed for each accession:
            if (accessions.Count > 0)
            {
                List<PacsStudy> studyCollection = new List<PacsStudy>();
                // One status variable is shared across the loop, so the last authorized study
                // decides the status sent for the whole collection. For example, a
                // radiologist-authorized study followed by a resident-authorized one publishes
                // DictatingSpeechCapture for both.
                PacsStudyStatus status = PacsStudyStatus.DictationStarted;
                foreach (string accession in accessions)
                {
                    PacsStudy study = new PacsStudy();
                    if (Controller.VASite)
                    {
                        // In the case of VA Talk, we need to add back in the site/battery info.
                        if (Controller.VACharsStripped != null)
                        {
                            string tempAccession = Controller.VACharsStripped + accession;
                            study.ColumnData.Add("study.accession_number", tempAccession);
                        }
                    }
                    else
                    {
                        study.ColumnData.Add("study.accession_number", accession);
                    }
                    bool authorized = false;
                    GlobalStudyId globalid = applicationModel.GetGlobalStudyId(study);
                    PacsStudy returnStudy = null;
                    // The cache is queried only when a GlobalStudyId was found. A study that is
                    // not found, or that the user lacks both permissions for, is dropped.
                    if (globalid != null)
                    {
                        returnStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalid, new string[] { "study.accession_number" });
                    }
                    if (returnStudy != null)
                    {
                        // Set Report mode based on authorizations
                        if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", returnStudy.GlobalStudyId))
                        {
                            status = PacsStudyStatus.DictationStarted;
                            authorized = true;
                        }
                        else if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", returnStudy.GlobalStudyId))
                        {
                            status = PacsStudyStatus.DictatingSpeechCapture;
                            authorized = true;
                        }
                        if (authorized)
                        {
                            studyCollection.Add(returnStudy);
                        }
                    }
                }
                if (studyCollection.Count > 0)
                {
                    // put in dictation
                    StatusUpdateEvent evt = new StatusUpdateEvent(this, studyCollection, status);
                    base.Publish<StatusUpdateEvent>(evt);
                    base.StartDictation(this, studyCollection);
                }
            }
        }

        private void Controller_LoadReportFailed(uint error)
        {
            // An error code of zero is ignored. Any other value shows a localized dialog, which
            // blocks this handler until it is dismissed.
            if (error != 0u)
            {
                ErrorDialog errorDialog = new ErrorDialog(LR.GetString("LR_TALK"), LR.GetString("LR_TALKTECH_NO_ORDER"), MessageBoxButtons.OK);
                errorDialog.ShowDialog();
            }
        }

        private void Controller_DictationModeChange(ArrayList accessionsLoaded, bool dictationMode, ref bool cancel)
        {
            // Entering dictation mode with no accessions loaded shows a warning. The cancel flag
            // is left as received, so the mode change itself is not stopped here.
            if (dictationMode && accessionsLoaded.Count == 0)
            {
                ErrorDialog errorDialog = new ErrorDialog(LR.GetString("LR_TALK"), LR.GetString("LR_TALKTECH_NO_ORDER_WARNING"), MessageBoxButtons.OK);
                errorDialog.ShowDialog();
            }
        }
        #endregion
    }
}
