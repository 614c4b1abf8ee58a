/*
 * Dictation controller logic turns dictation application events into study status changes.
 * OnDictationApplEventOccured runs a small state machine: a New study gets dictation started, and
 * a DictationStarted or INPROCESS study gets it completed. When no start or complete call is made,
 * it publishes the status changes itself through StudiesByStatusListBuilder. The list overloads
 * call the per-item overloads, which resolve a global study id through AppendGlobalStudyId and
 * then ask the application model for the status change, counting StatusNotChanged as success.
 * Failed studies are collected, returned and listed in one error dialog. Script entry points build
 * a temporary PacsStudy and go through the same per-item path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using log4net;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Scripting;


namespace ZenlaDex.Pacs.Application.DictationControllers
{
    public class BaseDictationController : BaseController, IScriptDictation
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(BaseDictationController));
        /// <summary>
        /// Model layer used for status changes and global study id lookups. While it is unset,
        /// every start or complete attempt returns false and discards report failure in the log.
        /// </summary>
        private IApplicationModel thisApplicationModel;
        /// <summary>
        /// Set only from Initialize, and only for ClassicDictationController instances. When true,
        /// a New study is started and then completed by the same dictation event.
        /// </summary>
        private bool singleClickToDictate;

        /// <summary>
        /// Write-only; must be assigned before the dictation methods can change any study status.
        /// </summary>
        public IApplicationModel ThisApplicationModel
        {
            set { thisApplicationModel = value; }
        }

        public virtual object ScriptImplementor
        {
            get { return this; }
        }

        public virtual bool VASite { get; set; }
        public virtual int VAStringLength { get; set; }

        public bool SingleClickToDictate
        {
            set { singleClickToDictate = value; }
        }

        public BaseDictationController(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }

        /// <summary>
        /// Reads the SingleClickDictate flag from the ReportingPreferences element before base
        /// initialization. Only ClassicDictationController instances, including its subclasses,
        /// read it, so other controllers keep the default of false.
        /// </summary>
        public override bool Initialize()
        {
            if (this is ClassicDictationController)
            {
                XmlElement ReportingPreferences = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
                if (null != ReportingPreferences)
                {
                    XmlNode ReportingPreferences_SingleClickDictate = ReportingPreferences["SingleClickDictate"];
                    if (ReportingPreferences_SingleClickDictate != null)
                    {
                        // Convert.ToBoolean accepts only "True" or "False" in any case, with
                        // surrounding whitespace allowed. Any other text throws FormatException
                        // out of Initialize.
                        SingleClickToDictate = Convert.ToBoolean(ReportingPreferences_SingleClickDictate.InnerText);
                    }
                }
            }

            return base.Initialize();
        }

        public virtual void OnDictationApplEventOccured(object sender, DictationEventArgs args)
        {
            // A null args, null Items or empty list is logged and ignored, with no status event
            // fired.
            if (null == args || null == args.Items || 0 == args.Items.Count)
            {
                log.Debug("OnDictationApplEventOccured: caught a NULL Dictation event.");
                return;
            }

            log.Debug("OnDictationApplEventOccured: caught Dictation event for: " + args.Items.Count + " items");

            // Only the first item's status is read, and every item in args.Items is then handled
            // as if it had that status. A null first item means nothing happens at all, even if
            // later items exist.
            PacsStudy study = args.Items[0];
            if (null != study)
            {
                PacsStudyStatus status = study.Status;
                bool forwardStatusEvents = true;    // in case we do not pass the event on for dictation loading, we will force the UpdateStatus event here. 

                // When the dictation system is not ready, no start or complete is attempted and
                // the event falls through to status forwarding.
                if (ApplicationConfiguration.dictationSystemReady)
                {
                    // -- Simple State Engine applied
                    // -- ---------------------------
                    if (PacsStudyStatus.New == status)
                    {
                        // use the first selected study to check if we need to start dict

                        if (singleClickToDictate)
                        {
                            log.Debug("OnDictationApplEventOccured: single click to dictate - calling start dictation");
                            if (ActionSupported(DictationActions.StartDictation))
                            {
                                forwardStatusEvents = false;
                                StartDictation(sender, args.Items);
                            }

                            // Advancing the local status makes the check below true. With start
                            // and complete supported, one event therefore runs StartDictation and
                            // then CompleteDictation on the same list. Even when starting is
                            // unsupported, the status still advances, so forwarding uses the
                            // dictated lists.
                            status = PacsStudyStatus.DictationStarted;
                        }
                        else
                        {
                            log.Debug("OnDictationApplEventOccured: calling start dictation");
                            if (ActionSupported(DictationActions.StartDictation))
                            {
                                forwardStatusEvents = false;
                                StartDictation(sender, args.Items);
                            }
                        }
                    }

                    // Reached for studies already in progress, and for New studies in single-click
                    // mode after the start above.
                    if (PacsStudyStatus.DictationStarted == status || PacsStudyStatus.INPROCESS == status)
                    {
                        log.Debug("OnDictationApplEventOccured: calling complete dictation");
                        if (ActionSupported(DictationActions.CompleteDictation))
                        {
                            forwardStatusEvents = false;
                            CompleteDictation(sender, args.Items);
                        }
                    }
                }
                else
                {
                    log.Debug("OnDictationApplEventOccured: no dictation system, or it's not ready to handle this event");
                }

                // Runs only when no start or complete call was made. A study matching neither
                // permission gets no status event, and statuses other than New, DictationStarted
                // or INPROCESS queue nothing before the builder fires.
                if (forwardStatusEvents)
                {
                    log.Debug("OnDictationApplEventOccured: sending status update event");
                    StudiesByStatusListBuilder Builder = new StudiesByStatusListBuilder(this);
                    foreach (PacsStudy ListItem in args.Items)
                    {
                        if (status == PacsStudyStatus.New)
                        {
                            // Radiologist permission is checked first, so a user holding both
                            // permissions is treated as a radiologist.
                            if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", ListItem.GlobalStudyId))
                            {
                                Builder.AddDictationStartedStudy(ListItem);
                            }
                            else if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", ListItem.GlobalStudyId))
                            {
                                Builder.AddTraineeDictationStartedStudy(ListItem);
                            }
                        }
                        else if (status == PacsStudyStatus.DictationStarted || status == PacsStudyStatus.INPROCESS)
                        {
                            if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", ListItem.GlobalStudyId))
                            {
                                Builder.AddDictatedStudy(ListItem);
                            }
                            else if (LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", ListItem.GlobalStudyId))
                            {
                                Builder.AddTraineeDictatedStudy(ListItem);
                            }
                        }
                    }

                    Builder.FireUpdateStatusEvents();
                }
            }
        }


        /////////////////////////////////////////////////////////////////////
        // 
        // Public Methods to Support Dictation Scripting
        // 
        /////////////////////////////////////////////////////////////////////   

        #region Public Methods to Support Dictation Scripting

        // -- Actions supported = Start & Complete Dictation
        // -- ---------------------------

        public virtual bool ActionSupported(DictationActions action)
        {
            // Because this returns false, OnDictationApplEventOccured never calls start or
            // complete on the base class and forwards status events instead. Subclasses override
            // it to enable actions.
            return false;       // base class:  actions NOT supported
        }


        // -- Start dictation
        // -- ---------------------------

        public virtual List<PacsStudy> StartDictation(object sender, List<PacsStudy> listItems)
        {
            // Collects studies whose per-item start failed. Null entries are skipped and count as
            // neither success nor failure, and the list is empty when everything succeeded.
            List<PacsStudy> UnsuccessfullyStartedDictationStudies = new List<PacsStudy>();

            // Non-generic list of GlobalStudyId values, converted to a typed array for
            // ShowErrorMessage.
            ArrayList gsidList = new ArrayList();
            bool success;

            foreach (PacsStudy WorkListItem in listItems)
            {
                if (null != WorkListItem)
                {
                    // Dispatches to the IWorkListItem overload, which subclasses may override.
                    success = StartDictation(sender, WorkListItem);

                    if (false == success)
                    {
                        UnsuccessfullyStartedDictationStudies.Add(WorkListItem);
                        gsidList.Add(WorkListItem.GlobalStudyId);
                    }
                }
            }

            // -- Check for errors
            // -- ----------------
            if (gsidList.Count > 0 && !(sender is ZenlaDex.ContextServer.ContextServerController))
            {
                // One dialog lists every failed study. Requests whose sender is the context server
                // controller get no dialog and learn of failures only through the returned list.
                ShowErrorMessage((GlobalStudyId[])gsidList.ToArray(typeof(GlobalStudyId)));
            }

            return UnsuccessfullyStartedDictationStudies;
        }


        // -- Complete dictation
        // -- ------------------

        public virtual List<PacsStudy> CompleteDictation(object sender, List<PacsStudy> listItems)
        {
            // Same flow as the list StartDictation: complete each item, collect and return
            // failures, and show one error dialog unless the context server controller sent the
            // request.
            List<PacsStudy> UnsuccessfullCompletedDictationStudies = new List<PacsStudy>();

            ArrayList gsidList = new ArrayList();
            bool success;

            foreach (PacsStudy WorkListItem in listItems)
            {
                if (null != WorkListItem)
                {
                    success = CompleteDictation(sender, WorkListItem);

                    if (false == success)
                    {
                        UnsuccessfullCompletedDictationStudies.Add(WorkListItem);
                        gsidList.Add(WorkListItem.GlobalStudyId);
                    }
                }
            }

            // -- Check for errors
            // -- ----------------
            if (gsidList.Count > 0 && !(sender is ZenlaDex.ContextServer.ContextServerController))
            {
                ShowErrorMessage((GlobalStudyId[])gsidList.ToArray(typeof(GlobalStudyId)));
            }

            return UnsuccessfullCompletedDictationStudies;
        }


        // -- Core dictation
        // -- ---------------------------

        // -- Start dictation
        // -- ---------------------------

        public virtual bool StartDictation(object sender, IWorkListItem item)
        {
            // Items that are not a PacsStudy become null here and fail in AppendGlobalStudyId
            // without reaching the model.
            PacsStudy Study = item as PacsStudy;

            // -- Append globalStudyId if missing, fail if it cannot be retrieved
            // -- 
            if(false == AppendGlobalStudyId(Study)) return false;

            // -- Call model layer to update the status of the selected study
            // -- 
            StudyStatusUpdateResult result = StudyStatusUpdateResult.Failure;
            // Without a model the result stays Failure, so the method logs the failure and returns
            // false.
            if (null != thisApplicationModel)
            {
                result = thisApplicationModel.StartDictation(sender, item);
            }

            // -- Check the return value from the data layer. Indicate success if the
            // -- update was successful OR the status was not changed because of a workflow error.
            // -- The latter occurs in multiple workstation environments. It is not
            // -- correct to error out in this case because the reporter wants to have
            // -- the study for dictation...
            // -- 
            if (StudyStatusUpdateResult.Success == result || StudyStatusUpdateResult.StatusNotChanged == result)
            {
                return true;
            }
            else
            {
                // GetErrorString turns the result code into text for the log entry; the accession
                // number is read from the study's column data.
                if(null != Study)
                    log.ErrorFormat("{0}Failed to start dictation for accession # {1}, error code is {2}", "StartDictation: ", Study.ColumnData["study.accession_number"], GetErrorString(result));
                return false;
            }
        }

        // -- Complete dictation
        // -- ------------------

        public virtual bool CompleteDictation(object sender, IWorkListItem item)
        {
            // Mirrors the single-item StartDictation, calling the model's CompleteDictation
            // instead.
            PacsStudy Study = item as PacsStudy;

            // -- Append globalStudyId if missing, fail if it cannot be retrieved
            // --
            if(false == AppendGlobalStudyId(Study)) return false;

            // -- Call model layer to update the status of the selected study
            // -- 
            StudyStatusUpdateResult result = StudyStatusUpdateResult.Failure;
            if (null != thisApplicationModel)
            {
                result = thisApplicationModel.CompleteDictation(sender, item);
            }

            // -- Check the return value from the data layer. Indicate success if the
            // -- update was successful OR the status was not changed because of a workflow error.
            // -- The latter occurs in multiple workstation environments. It is not
            // -- correct to error out in this case because the reporter wants to have
            // -- the study for dictation...
            // -- 
            if (StudyStatusUpdateResult.Success == result || StudyStatusUpdateResult.StatusNotChanged == result)
            {
                return true;
            }
            else
            {
                if(null != Study)
                    log.ErrorFormat("{0}Failed to complete dictation for accession # {1}, error code is {2}", "CompleteDictation: ", Study.ColumnData["study.accession_number"], GetErrorString(result));
                return false;
            }
        }


        // -- Discard Dictation:  List of Studies
        // -- -----------------------------------

        public virtual void DiscardDictation(object sender, List<PacsStudy> listItems, PacsStudyStatus status)
        {
            // -- For VA, stored studies have "VA-" even though the controller is stripping this.
            // -- Therefore, we must add back the string that was stripped (e.g. "VA-")
            foreach (PacsStudy WorkListItem in listItems)
            {
                // Null entries are skipped. VASite here comes from
                // VoiceReporting.Integration.Controller, not from this controller's own VASite
                // property.
                if (null != WorkListItem)
                {
                    if (VoiceReporting.Integration.Controller.VASite)
                    {
                        // Writes into each study's own column data, so the caller's objects
                        // change, and discarding the same objects again prepends the characters a
                        // second time. Example: with VACharsStripped "VA-" and accession "123",
                        // the study holds "VA-123" before its status is updated.
                        WorkListItem.ColumnData["study.accession_number"] = VoiceReporting.Integration.Controller.VACharsStripped + WorkListItem.ColumnData["study.accession_number"];
                    }
                    DiscardDictation(sender, WorkListItem, status);
                }
            }
        }


        // -- Discard Dictation:  Single Study
        // -- --------------------------------

        public virtual void DiscardDictation(Object sender, IWorkListItem item, PacsStudyStatus status)
        {
            // Stays false when there is no model, so the error below is logged.
            bool success = false;
            PacsStudy Study = item as PacsStudy;

            // -- Update the status of the selected study
            // -- ---------------------------------------
            if (null != thisApplicationModel)
            {
                // The caller picks the target status. No workflow check happens here, and a
                // failure is only logged, not returned.
                success = thisApplicationModel.UpdateStudyStatus(item, status);
            }


            if (false == success)
            {
                log.ErrorFormat("{0}Failed to update status for discarded dictation. Accession # {1}", "DiscardDictation: ", Study.ColumnData["study.accession_number"]);
            }
        }      


        // -- Utility Methods
        // -- ---------------------------

        private string GetErrorString(StudyStatusUpdateResult result)
        {
            string message;
            // Codes other than Failure and StatusNotChanged read "Unspecified".
            switch (result)
            {
                case StudyStatusUpdateResult.Failure:
                    message = "Failure";
                    break;

                case StudyStatusUpdateResult.StatusNotChanged:
                    message = "Status not changed";
                    break;

                default:
                    message = "Unspecified";
                    break;
            }

            return message;
        }

        private bool AppendGlobalStudyId(PacsStudy study)
        {
            // Null covers both a missing study and an item that was not a PacsStudy.
            if (null == study) return false;

            // A study counts as identified only with both a non-empty StudyUid and a non-zero
            // StudyRef; otherwise the model is asked for the full id. Example: a study built from
            // a patient id and accession number has no UID, so the lookup runs.
            if (string.IsNullOrEmpty(study.GlobalStudyId.StudyUid) || study.GlobalStudyId.StudyRef == 0)
            {
                GlobalStudyId gsid = null;

                // -- Try to get the GSID for the study
                // -- ---------------------------------
                if (null != thisApplicationModel)
                {
                    gsid = thisApplicationModel.GetGlobalStudyId(study);
                }

                // -- Use the GSID if found, otherwise return failure
                // -- ---------------------------------------------- 
                if (null != gsid && null != gsid.StudyUid)
                {
                    // Replaces the study's whole GlobalStudyId in place, so the caller's object
                    // and later status events see the resolved id.
                    study.GlobalStudyId = gsid;
                }
                else
                {
                    // No model, no id, or an id without a UID: the caller treats this as a failed
                    // start or complete.
                    return false;
                }
            }

            return true;
        }


        // -- ShowErrorMessage
        // -- ----------------
        // -- Show error message listing the studies that could not be updated
        protected void ShowErrorMessage(GlobalStudyId[] gsidList)
        {
            // Null or empty input shows nothing.
            if (null != gsidList && gsidList.Length > 0)
            {
                // The message is the localized failure header, a blank line, then one line per
                // study giving description, date and time, and (#accession).
                string errorMessage = LR.GetString("LR_DICTATION_FAILED") + "\r\n\r\n";
                string empty = LR.GetString("LR_EMPTY");
                string[] requiredTags = new string[] { "study.study_description", "study.accession_number", "study.study_date", "study.study_time" };

                // Study details come from PacsStudyCache by global id, requesting only the four
                // columns read below. If the cache returns null, the dialog shows only the header.
                List<PacsStudy> list = PacsStudyCache.GetInstance().GetPacsStudies(gsidList, requiredTags);
                if (null != list)
                {
                    foreach (PacsStudy study in list)
                    {
                        string description = study.ColumnData["study.study_description"] as string;
                        if (string.IsNullOrEmpty(description)) description = empty;

                        string accession = study.ColumnData["study.accession_number"] as string;
                        if (string.IsNullOrEmpty(accession)) accession = empty;

                        string d = null;
                        string t = null;
                        string date = study.ColumnData["study.study_date"] as string;
                        if (!string.IsNullOrEmpty(date)) d = Utilities.FormatData(DataTypes.Date, date);

                        string time = study.ColumnData["study.study_time"] as string;
                        if (!string.IsNullOrEmpty(time)) t = Utilities.FormatData(DataTypes.Time, time);

                        // Date and time are shown only as a pair; if either is missing, the
                        // LR_EMPTY string replaces both. Example: a date with an empty time gives
                        // "<description> <LR_EMPTY text> (#<accession>)".
                        string studyDate;
                        if (null != d && null != t) studyDate = string.Format("{0} {1}", d, t);
                        else studyDate = empty;

                        string message = string.Format("{0} {1} (#{2})\r\n", description, studyDate, accession);
                        errorMessage += message;
                    }
                }

                // Show error message box
                ErrorDialog dlg = new ErrorDialog(LR.GetString("LR_DICTATION_SYSTEM_ERROR"), errorMessage, MessageBoxButtons.OK);
                // Modal: the caller of StartDictation or CompleteDictation waits here until the
                // user closes the dialog.
                dlg.ShowDialog();
            }
        }

        // === Dictation script ===
        public virtual bool Login(string userName, string password)
        {
            // The base controller accepts any credentials, and the script hooks below do nothing
            // unless overridden.
            return true;
        }
        public virtual void Logout() { }
        public virtual void PatientChange(IPatient patient, StudyCollection studies) { }
        public virtual void SyncReportingList(List<PacsStudy> workListItemList, List<PacsStudy> selectedWorkListItemList) { }
        public virtual void SendToCorrectionist() { }
        public virtual void SyncPacsList() { }
        public virtual void ShowHideReportingFacility() { }

        /// <summary>
        /// Wraps a study UID in a temporary PacsStudy and reuses the per-item path. That path asks
        /// the model for the rest of the global study id when StudyRef is zero.
        /// </summary>
        public virtual bool StartDictation(object sender, string sStudyUid)
        {
            PacsStudy tempStudy = new PacsStudy();
            tempStudy.GlobalStudyId.StudyUid = sStudyUid;

            return StartDictation(sender, tempStudy);
        }
        /// <summary>
        /// These void overloads are no-ops here; ClassicDictationController overrides them to route
        /// through the list overloads.
        /// </summary>
        public virtual void StartDictation(string patientId, string accessionNumber) { }
        public virtual void StartDictation(string studyUid) { }

        public virtual void CompleteDictation(string patientId, string accessionNumber) { }
        public virtual void CompleteDictation(string studyUid) { }

        /// <summary>
        /// No study UID is assigned, so AppendGlobalStudyId must get an id from the model for this
        /// temporary study; a failed lookup fails the start.
        /// </summary>
        public virtual bool StartDictation(Object sender, string sPatientId, string sAccessionNumber)
        {
            PacsStudy tempStudy = new PacsStudy();
            tempStudy.ColumnData.Add("study.accession_number", sAccessionNumber);
            tempStudy.ColumnData.Add("patient.patient_id", sPatientId);

            return StartDictation(sender, tempStudy);
        }

        /// <summary>
        /// Completion counterpart of the UID-based StartDictation above.
        /// </summary>
        public virtual bool CompleteDictation(Object sender, string sStudyUid)
        {
            PacsStudy tempStudy = new PacsStudy();
            tempStudy.GlobalStudyId.StudyUid = sStudyUid;

            return CompleteDictation(sender, tempStudy);
        }

        public virtual bool CompleteDictation(Object sender, string sPatientId, string sAccessionNumber)
        {
            PacsStudy tempStudy = new PacsStudy();
            tempStudy.ColumnData.Add("study.accession_number", sAccessionNumber);
            tempStudy.ColumnData.Add("patient.patient_id", sPatientId);

            return CompleteDictation(sender, tempStudy);
        }

        #endregion


    }
}
