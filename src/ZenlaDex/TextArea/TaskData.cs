namespace ZenlaDex.TextArea
{
    #region

    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Enterprise;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Instrumentation;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.Pacs.Data;
    using ZenlaDex.Pacs.Framework;
    using ZenlaDex.Ris.Framework;
    using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
    using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
    using ZenlaDex.TextArea.Views;
    using log4net;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Report = ZenlaDex.Ris.Framework.Report;
    using Patient = ZenlaDex.Clinical.Data.Patient;

    #endregion

    /// <summary>
    /// Holds one selection at a time. WorkListItem and Type describe what was opened, and the
    /// Shown* properties describe what has been loaded for it so far. Loaded pieces arrive one
    /// after another through store events, so at any moment some Shown* values may still be null.
    /// Some may also still hold the previous selection's values, because ClearSelection keeps the
    /// patient and the study list.
    /// </summary>
    public class TaskData : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger("TaskData");
        internal const string c_sIdDomainForStudyUids = "MVF Primary Id";
        /// <summary>
        /// Compared with EditReportAndDictationParams.Application in EditReportAndDictation. When
        /// they match, no retry dialog is shown and the first failing result is returned as it is.
        /// </summary>
        private const string BACKGROUND_SIGNOFF_APPLICATION = "BACKGROUNDSIGNAPP";

        public delegate void StudyInfoLoadFailedHandler(string studyUID);

        /// <summary>
        /// Raised with the study UID by TaskDataStore_StudyInfoLoadFailed when the store reports
        /// that a requested study could not be loaded. The shown data is not touched here.
        /// </summary>
        public event StudyInfoLoadFailedHandler StudyInfoLoadFailed;

        public delegate void StudyPriorityUpdated(object sender, PacsStudy study, StudyPriority priority);

        /// <summary>
        /// Relayed unchanged from the store's own priority event by
        /// TaskDataStore_studyPriorityUpdated, with the original sender kept.
        /// </summary>
        public event StudyPriorityUpdated studyPriorityUpdated;

        public delegate void CurrentStudiesUpdated();

        /// <summary>
        /// Raised only by ReplaceRemoteStudy, after a remote entry in the shown study list has been
        /// swapped for a newly fetched local copy. That change is not announced through
        /// ShownDataModified.
        /// </summary>
        public event CurrentStudiesUpdated currentStudiesUpdated;

        public delegate void UpdateGuiStatus(PacsStudy study, PacsStudyStatus status);

        /// <summary>
        /// Raised by SetShownStudyInfo when the status cached in PacsStudyCache differs from the
        /// status on the StudyInfo being shown. Handlers receive the cached study and its status
        /// after the StudyInfo has been corrected.
        /// </summary>
        public event UpdateGuiStatus updateGuiStatus;

        public delegate void EnterpriseSearchStatusHandler(ArrayList commands, bool errorsOccurred);

        /// <summary>
        /// The enterprise status and count events are relayed from the store as they arrive.
        /// TaskData itself keeps no enterprise state.
        /// </summary>
        public event EnterpriseSearchStatusHandler enterpriseSearchStatus;

        public delegate void EnterpriseStudyCountHandler(int enterpriseStudyCount);

        public event EnterpriseStudyCountHandler enterpriseStudyCount;

        public delegate void StudyCommentsUpdated(StudyInfo studyInfo, Comment[] comments);
        /// <summary>
        /// Relayed from the store by TaskDataStore_studyCommentsUpdated without touching the shown
        /// data.
        /// </summary>
        public event StudyCommentsUpdated studyCommentsUpdated;

        /// <summary>
        /// URL set by SetShownDicomReport when the store raises DicomReportLoaded. ClearSelection
        /// and ClearData reset it to null, and the CD path sets it to null through
        /// SetShownDicomReport.
        /// </summary>
        public string ShownDicomReport { get; private set; }

        /// <summary>
        /// StartSearch and StopSearch are relayed from the store. They are also raised in pairs
        /// around each ReportInfo and DicomReport publication, so listeners can bracket that
        /// update.
        /// </summary>
        public event EventHandler StartSearch;

        public event EventHandler StopSearch;

        public delegate void ShownDataChangeEventHandler(TextAreaItem modification);

        /// <summary>
        /// Raised only from PublishModification. It names which part of the shown data changed, and
        /// is not raised for clearance calls.
        /// </summary>
        public event ShownDataChangeEventHandler ShownDataModified;

        public delegate void ShownDataClearEventHandler();

        /// <summary>
        /// Raised by SetShownStudyUid when it gets an empty UID. That happens at the end of
        /// ClearData, and when SetFromStudyListItem finds no shown list and no request running.
        /// </summary>
        public event ShownDataClearEventHandler ShownDataCleared;

        public ISynchronizeInvoke Synchronizer { get; set; }

        /// <summary>
        /// Built on first access to Instance and released by FlushInstance.
        /// </summary>
        private static TaskData _instance;

        /// <summary>
        /// Static, so it outlives FlushInstance. It is read only by SetShownStudyUid for
        /// StudyToReadFromCD tasks; when it is null, a CD study loads nothing at all.
        /// </summary>
        private static ICdDataBroker _cdDataBroker;

        /// <summary>
        /// Set when a Report work-list item is opened. SetFromStudyListItem uses it to restore that
        /// report as the work-list item when its study is picked again from the list. It is cleared
        /// whenever the cycle list is emptied.
        /// </summary>
        private Report activeReport;

        /// <summary>
        /// Mirrors the store's RequestingCurrentStudies callback. While it is true,
        /// SetShownCurrentAndPriorStudies merges incoming lists into the shown one instead of
        /// replacing it. Also, SetFromStudyListItem does not clear the patient when there is no
        /// shown list.
        /// </summary>
        protected bool _requestInProgress;

        /// <summary>
        /// Result of the last report-permission check in SetShownStudyInfo. It is only refreshed
        /// when study info is set with the web-service follow-up, so the CD and remote paths leave
        /// the old value.
        /// </summary>
        public bool ViewReportPermitted;

        private ArrayList unlockedStudies;

        /// <summary>
        /// Created on first read, so callers always get a list and every read returns the same
        /// instance until the object is flushed.
        /// </summary>
        public ArrayList UnlockedStudies
        {
            get
            {
                if (unlockedStudies != null)
                {
                    return unlockedStudies;
                }
                unlockedStudies = new ArrayList();
                return unlockedStudies;
            }
        }

        // this property is used for the implementation of singleton pattern
        public static TaskData Instance
        {
            get
            {
                // The store is built around a new TaskUnit. After FlushInstance, the next read
                // builds a fresh TaskData with a new store and no subscribers, so UI code must
                // subscribe again.
                return _instance ?? (_instance = new TaskData(new TaskDataStore(new TaskUnit())));
            }
        }

        /// <summary>
        /// Does nothing when no instance exists. Otherwise it disposes the instance, which drops
        /// its subscribers and store, and forgets it.
        /// </summary>
        public static void FlushInstance()
        {
            if (_instance != null)
            {
                _instance.Dispose();
                _instance = null;
            }
        }

        /// <summary>
        /// UID of the study whose report the cycle last activated. The Cycle methods compare it
        /// with ShownStudyUid to tell whether the user is still on that report or has moved to
        /// another study.
        /// </summary>
        private string currentStudyUID = "";

        /// <summary>
        /// Protected, so instances come from Instance or a subclass. The store is passed in, which
        /// lets another ITaskDataStore be supplied.
        /// </summary>
        protected TaskData(ITaskDataStore taskDataStore)
        {
            // not public; use singleton patter
            this.TaskDataStore = taskDataStore;

            // These subscriptions are the only route by which loaded data reaches the Shown*
            // properties. Each handler below sets one piece and may request the next.
            this.TaskDataStore.OrderLoaded += TaskDataStore_OrderLoaded;
            this.TaskDataStore.PatientLoaded += TaskDataStore_PatientLoaded;
            this.TaskDataStore.StudyInfoLoaded += TaskDataStore_StudyInfoLoaded;
            this.TaskDataStore.StudiesForPatientLoaded += TaskDataStore_StudiesForPatientLoaded;
            this.TaskDataStore.ReportInfoLoaded += TaskDataStore_ReportInfoLoaded;
            this.TaskDataStore.StartSearch += TaskDataStore_StartSearch;
            this.TaskDataStore.StopSearch += TaskDataStore_StopSearch;
            this.TaskDataStore.StudyInfoLoadFailed += TaskDataStore_StudyInfoLoadFailed;
            this.TaskDataStore.studyPriorityUpdated += TaskDataStore_studyPriorityUpdated;
            this.TaskDataStore.studyCommentsUpdated += TaskDataStore_studyCommentsUpdated;
            this.TaskDataStore.RequestingCurrentStudies += TaskDataStore_RequestingCurrentStudies;
            this.TaskDataStore.enterpriseSearchStatus += TaskDataStore_enterpriseSearchStatus;
            this.TaskDataStore.enterpriseStudyCount += TaskDataStore_enterpriseStudyCount;
            this.TaskDataStore.RequestCompleted += TaskDataStore_RequestCompleted;
            // DicomReportLoaded goes straight to SetShownDicomReport, which stores the URL and
            // publishes DicomReport between StartSearch and StopSearch.
            this.TaskDataStore.DicomReportLoaded += SetShownDicomReport;
        }

        /// <summary>
        /// Static, so it is shared by every TaskData instance and kept across FlushInstance.
        /// </summary>
        public static ICdDataBroker CdDataBroker
        {
            get { return _cdDataBroker; }
            set { _cdDataBroker = value; }
        }
        
        public enum PresenceValues
        {
            present,
            notPresent,
            unknown,
        }

        /// <summary>
        /// Chooses whether PatientChanged also compares the plain patient id text after the patient
        /// identifiers compare equal.
        /// </summary>
        public enum GlobalPatientCompare
        {
            ComparePatientIds,
            IgnorePatientIds
        }

        /// <summary>
        /// These three are read straight from the store each time and are not cached here.
        /// </summary>
        public PresenceValues QuadratRisIsPresent
        {
            get { return TaskDataStore.QuadratRisIsPresent; }
        }

        public RisParameters RisParameters
        {
            get { return TaskDataStore.RisParameters; }
        }

        public RisServerParameters RisServerParameters
        {
            get { return TaskDataStore.RisServerParameters; }
        }

        /// <summary>
        /// Returns the list item of a study if it is in the list, otherwise null
        /// </summary>
        /// <param name="studyUid"></param>
        /// <returns></returns>
        private StudyListItem IsInShownStudylist(string studyUid)
        {
            // Compares GlobalStudyId.StudyUid and returns the first match. StudyListContains
            // compares StudyInfo.ID.IdText instead.
            if (ShownCurrentAndPriorStudies != null)
            {
                foreach (var item in ShownCurrentAndPriorStudies)
                {
                    if (item.StudyInfo.GlobalStudyId.StudyUid == studyUid)
                    {
                        return item;
                    }
                }
            }
            return null;

        }

        #region Encapsulated data

        /// <summary>
        /// Assigned in the constructor and set to null by Dispose.
        /// </summary>
        internal ITaskDataStore TaskDataStore { get; private set; }

        #endregion

        #region Studylist access

        public event UpdateReportCount updateReportCount;

        public event ActivateReportDelegate activateReport;

        public delegate void UpdateReportCount(int current, int total);

        public delegate void ActivateReportDelegate(Report report);

        /// <summary>
        /// One-based position of the activated report in reportCycleList, where 0 means none is
        /// active. For example, after assigning a list of three with an activateReport subscriber
        /// it is 1, and CycleNextReport raises it to 2.
        /// </summary>
        private int currentReportIndex;

        /// <summary>
        /// Captured when the list is assigned. The Cycle methods report it as the total in
        /// updateReportCount.
        /// </summary>
        private int reportCount;

        /// <summary>
        /// The reports to step through with CyclePreviousReport and CycleNextReport. Every report
        /// in it is marked IsCurrentItem while it is assigned.
        /// </summary>
        private List<Report> reportCycleList;

        /// <summary>
        /// Assigning starts a cycle and assigning null ends it. The setter stores the given list
        /// itself (it does not copy it), so later removals by the Cycle methods change the caller's
        /// list too.
        /// </summary>
        public List<Report> ReportCycleList
        {
            get
            {
                return this.reportCycleList;
            }
            set
            {
                // Clears IsCurrentItem on the outgoing list before anything else, so reports that
                // leave the cycle are no longer flagged.
                ResetIsCurrentItemState(this.reportCycleList);
                if (value == null)
                {
                    this.reportCycleList = null;
                    this.currentReportIndex = 0;
                    this.reportCount = 0;
                    this.activeReport = null;
                }
                else
                {
                    this.reportCycleList = value;
                    this.reportCount = this.reportCycleList.Count;
                    // The first report is only activated when someone listens to activateReport.
                    // Without a listener, the index keeps its previous value and nothing is shown.
                    if (this.activateReport != null && this.reportCount > 0)
                    {
                        var firstReport = this.reportCycleList[0];

                        if (firstReport != null)
                        {
                            this.currentStudyUID = firstReport.CorrespStudyUid;
                        }
                        this.activateReport(firstReport);
                        this.currentReportIndex = 1;
                    }
                }
                // Listeners receive (1, n) after a non-empty list is activated, and (0, 0) after
                // null is assigned. For example, a list of 3 gives (1, 3).
                if (this.updateReportCount != null)
                {
                    this.updateReportCount(this.currentReportIndex, this.reportCount);
                }
                // Flags are set last, so the new list ends fully flagged even when it is the same
                // list that was just reset.
                if (value != null)
                {
                    foreach (Report r in value)
                    {
                        r.IsCurrentItem = true;
                    }
                }
            }
        }

        /// <summary>
        /// Found by the shown study, not by the cycle index. It returns null when no cycle is set
        /// or the shown study has no report in it.
        /// </summary>
        public Report CurrentReport
        {
            get
            {
                if (this.reportCycleList != null)
                {
                    foreach (Report r in this.reportCycleList)
                    {
                        if (this.ShownStudyUid == r.CorrespStudyUid)
                        {
                            return r;
                        }
                    }
                }

                return null;
            }
        }

        private void ResetIsCurrentItemState(IEnumerable<Report> reports)
        {
            if (reports == null)
            {
                return;
            }
            foreach (Report r in reports)
            {
                r.IsCurrentItem = false;
            }
        }

        /// <summary>
        /// Linear search by CorrespStudyUid that returns the first match, or null when no cycle is
        /// set.
        /// </summary>
        public Report ReportCycleListContains(string studyUID)
        {
            if (this.reportCycleList == null)
            {
                return null;
            }
            foreach (Report r in this.reportCycleList)
            {
                if (r.CorrespStudyUid == studyUID)
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Steps back one report. If the user has moved to another study that is also in the cycle,
        /// that report is dropped first. If the user is on a study outside the cycle, the index
        /// stays and the last activated report is activated again. Stepping back from index 1 ends
        /// the whole cycle. For example, with [A,B,C] and B active, the index goes 2→1 and A is
        /// activated.
        /// </summary>
        public Report CyclePreviousReport()
        {
            if (this.reportCycleList == null)
            {
                this.updateReportCount(this.currentReportIndex, this.reportCount);
                return null;
            }
            // Still on the report the cycle activated, so the index just moves back by one.
            if (this.currentStudyUID == this.ShownStudyUid)
            {
                foreach (Report r in this.reportCycleList)
                {
                    if (this.currentStudyUID == r.CorrespStudyUid)
                    {
                        this.currentReportIndex--;
                        break;
                    }
                }
            }
            else if (this.ReportCycleListContains(this.ShownStudyUid) != null)
            {
                // The shown report is removed from the cycle and unflagged, and the index moves
                // back. For example, with [A,B,C] at index 2 while C is shown, the list becomes
                // [A,B] at index 1 and A is activated.
                foreach (Report r in this.reportCycleList)
                {
                    if (this.ShownStudyUid == r.CorrespStudyUid)
                    {
                        this.reportCycleList.Remove(r);
                        r.IsCurrentItem = false;
                        this.currentReportIndex--;
                        break;
                    }
                }
            }
            Report nextReport = null;
            // Index 0 means the user stepped back past the first report. The setter clears the
            // cycle and raises updateReportCount(0,0), and the final call raises it a second time.
            if (this.currentReportIndex == 0)
            {
                this.ReportCycleList = null;
                this.currentReportIndex = 0;
                this.reportCount = 0;
                this.activeReport = null;
            }
            else
            {
                // The index is one-based, so the list entry sits one position lower.
                nextReport = this.reportCycleList[this.currentReportIndex - 1];
            }

            if (nextReport != null && this.activateReport != null)
            {
                this.currentStudyUID = nextReport.CorrespStudyUid;
                this.activateReport(nextReport);
            }

            this.updateReportCount(this.currentReportIndex, this.reportCount);
            return nextReport;
        }

        /// <summary>
        /// Mirror of CyclePreviousReport, moving forward. Passing the last report ends the cycle.
        /// For example, with [A,B,C] and C active, the index becomes 4, which is more than 3, so
        /// the cycle is cleared and null is returned.
        /// </summary>
        public Report CycleNextReport()
        {
            if (this.reportCycleList == null)
            {
                this.updateReportCount(this.currentReportIndex, this.reportCount);
                return null;
            }
            // Still on the activated report, so the index only moves forward by one.
            if (this.currentStudyUID == this.ShownStudyUid)
            {
                foreach (Report r in this.reportCycleList)
                {
                    if (this.currentStudyUID == r.CorrespStudyUid)
                    {
                        this.currentReportIndex++;
                        break;
                    }
                }
            }
            else if (this.ReportCycleListContains(this.ShownStudyUid) != null)
            {
                // Dropping the shown report and moving forward lands on the report after it. For
                // example, with [A,B,C] at index 1 while B is shown, the list becomes [A,C] at
                // index 2 and C is activated.
                foreach (Report r in this.reportCycleList)
                {
                    if (this.ShownStudyUid == r.CorrespStudyUid)
                    {
                        this.reportCycleList.Remove(r);
                        r.IsCurrentItem = false;
                        this.currentReportIndex++;
                        break;
                    }
                }
            }

            Report nextReport = null;
            // Compared against the current Count, which already reflects any removal above, rather
            // than reportCount.
            if (this.currentReportIndex > this.reportCycleList.Count)
            {
                this.ReportCycleList = null;
                this.currentReportIndex = 0;
                this.reportCount = 0;
                this.activeReport = null;
            }
            else
            {
                nextReport = this.reportCycleList[this.currentReportIndex - 1];
            }

            if (nextReport != null && this.activateReport != null)
            {
                this.currentStudyUID = nextReport.CorrespStudyUid;
                this.activateReport(nextReport);
            }

            this.updateReportCount(this.currentReportIndex, this.reportCount);
            return nextReport;
        }

        #endregion

        /// <summary>
        /// Opens a work-list item. If the item is a study already present in the shown study list,
        /// it is routed through SetFromStudyListItem so the list is kept. Otherwise it clears
        /// everything, sets Type by the item's kind and starts loading its study. A null item gives
        /// a ViewOnly task with nothing loaded.
        /// </summary>
        public void SetFromWorkListItem(IWorkListItem workListItem)
        {
            // For a study, a performance 'text area init begin' entry is logged only when a
            // different item is being opened. The matching end entry comes from
            // TaskDataStore_RequestCompleted.
            if (workListItem is PacsStudy)
            {
                if (this.WorkListItem != workListItem)
                {

                    var summary = string.Format("modality={0};numberOfImagesInStudy={1};study_uid={2}", ((PacsStudy)workListItem).Modality, ((PacsStudy)workListItem).Attributes["study.num_images"], ((PacsStudy)workListItem).Attributes["study.study_uid"]);

                    using (Timestamp ts = new Timestamp())
                    {
                        ClientPerformanceLogger.TextAreaInitBegin(ts, summary);
                    }
                }

                // A study already in the shown list keeps the list: SetFromStudyListItem is used
                // unless that study is already the current item, in which case nothing happens. A
                // study not in the list but with a GlobalStudyId equal to the current item's is
                // also ignored.
                if (((PacsStudy)workListItem).GlobalStudyId != null)
                {
                    PacsStudy currentWorkListItem = this.WorkListItem as PacsStudy;
                    StudyListItem listItem = this.IsInShownStudylist(((PacsStudy)workListItem).GlobalStudyId.StudyUid);
                    if (listItem != null)
                    {
                        if (currentWorkListItem == null || currentWorkListItem.GlobalStudyId.StudyUid != ((PacsStudy)workListItem).GlobalStudyId.StudyUid)
                        {
                            log.Debug("SetFromWorkListItem:  worklist item exists in current study list, calling SetFromStudyListItem() with Study UID = " + ((PacsStudy)workListItem).GlobalStudyId.StudyUid);
                            this.SetFromStudyListItem(listItem);
                        }
                        return;
                    }
                    if (currentWorkListItem != null)
                    {
                        if (currentWorkListItem.GlobalStudyId != null && currentWorkListItem.GlobalStudyId.Equals(((PacsStudy)workListItem).GlobalStudyId))
                        {
                            return;
                        }
                    }
                }
            }

            // The same reference opened again is a no-op, so the shown data is neither cleared nor
            // reloaded.
            if (this.WorkListItem == workListItem)
            {
                return;
            }

            log.Debug("SetFromWorkListItem:  ShownStudyUid = '" + this.ShownStudyUid + "'");

            // Clears the patient and study list too, and raises ShownDataCleared before the new
            // item is assigned.
            ClearData();

            // Switched off while the new item loads. SetFromStudyListItem switches it back on on
            // its failure paths.
            if (ViewRegistry.Instance.EmbeddedReportingView != null)
            {
                ViewRegistry.Instance.EmbeddedReportingView.UpdateUserInterface = false;
            }

            WorkListItem = workListItem;
            string studyUid = "";
            PatientIdentifier patientId = null;
            // No study UID is set, so the load step below is skipped.
            if (workListItem == null)
            {
                Type = TaskType.ViewOnly;
            }
            else if (workListItem is PacsStudy)
            {
                PacsStudy study = (PacsStudy)workListItem;
                // Type decides how SetShownStudyUid loads the study: from the CD data broker, or
                // asynchronously from the store.
                Type = study.StudyIsOnCD ? TaskType.StudyToReadFromCD : TaskType.StudyToRead;
                studyUid = study.GlobalStudyId != null ? study.GlobalStudyId.StudyUid : "";
                patientId = study.PatientId;
            }
            else if (workListItem is Report)
            {
                // The report becomes activeReport, so picking its study from the list later
                // restores it. The patient is looked up through the cached PacsStudy of its study.
                activeReport = workListItem as Report;
                Type = TaskType.ReportToSignOff;
                Report report = (Report)workListItem;
                studyUid = report.CorrespStudyUid;

                var globalStudyId = new GlobalStudyId { StudyUid = activeReport.CorrespStudyUid };
                var pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);

                if (pacsStudy != null)
                {
                    patientId = pacsStudy.PatientId;
                }

                // Fallback when the study is not cached: the report's global patient id is
                // combined with the 'report.patient_id' attribute. The `as` cast gives null when
                // that attribute is not a string.
                if (patientId == null)
                {
                    string myPatientId = report.Attributes["report.patient_id"] as string;
                    patientId = new PatientIdentifier(report.PatientId.GlobalPatientId, myPatientId);
                }  
            }

            // Only a non-empty UID starts a load. A study without a GlobalStudyId stays cleared
            // with no ShownDataCleared beyond the one raised by ClearData.
            if (!string.IsNullOrEmpty(studyUid))
            {
                SetShownStudyUid(patientId, studyUid);
            }

            // A report opened directly counts as 1 of 1. ReportCycleList itself is not changed.
            if (workListItem is Report && updateReportCount != null)
            {
                updateReportCount(1, 1);
            }
        }

        /// <summary>
        /// Switches to a study picked from the shown current and prior list. Unlike
        /// SetFromWorkListItem, it clears only the selection, so the patient and the list stay
        /// available. Remote entries are shown from the StudyInfo they carry, and local ones are
        /// loaded through the store.
        /// </summary>
        public void SetFromStudyListItem(StudyListItem listItem)
        {
            // An unusable entry clears the selection, turns the embedded reporting UI back on and
            // stops.
            if (listItem == null || listItem.StudyInfo == null || listItem.StudyInfo.ID == null)
            {
                ClearSelection();
                log.Error("SetFromStudyListItem: StudyListItem is null");
                if (ViewRegistry.Instance.EmbeddedReportingView != null)
                {
                    ViewRegistry.Instance.EmbeddedReportingView.UpdateUserInterface = true;
                }
                return;
            }

            // Logged for the work-list item that is current before ClearSelection replaces it, not
            // for the picked entry.
            if (Instance.WorkListItem is PacsStudy)
            {
                PacsStudy study = Instance.WorkListItem as PacsStudy;
                var summary = string.Format("modality={0};numberOfImagesInStudy={1};study_uid={2}", study.Modality, study.Attributes["study.num_images"], study.Attributes["study.study_uid"]);

                using (Timestamp ts = new Timestamp())
                {
                    ClientPerformanceLogger.TextAreaInitBegin(ts, summary);
                }
            }

            // ClearSelection resets order, study, report, DICOM report and WorkListItem, but keeps
            // ShownPatientInfo and the study list, which the lookups below need.
            ClearSelection();

            string studyUid = listItem.StudyInfo.ID.IdText;

            // patient id of selected study
            PatientIdentifier patientId = GetAssociatedPatientIdentifier(studyUid);

            // Falls back to the entry's own PatientId when the list holds no order patient for it,
            // or when both identifier fields are empty.
            if (patientId == null || (patientId.GlobalPatientId.Length == 0 && patientId.PatientId.Length == 0))
            {
                patientId = listItem.PatientId;
            }

            // The selection has already been cleared at this point, so an empty UID leaves nothing
            // shown.
            if (String.IsNullOrEmpty(studyUid))
            {
                log.Error("SetFromStudyListItem: studyUid is null or empty");
                if (ViewRegistry.Instance.EmbeddedReportingView != null)
                {
                    ViewRegistry.Instance.EmbeddedReportingView.UpdateUserInterface = true;
                }
                return;
            }

            // Going back to the study of the opened report restores the report as the work-list
            // item and loads directly, without searching the list.
            if (activeReport != null)
            {
                if (activeReport.CorrespStudyUid == studyUid)
                {
                    WorkListItem = activeReport;
                    SetShownStudyUid(patientId, studyUid);
                    return;
                }
            }

            bool remote = false;
            StudyInfo itemStudy = null;

            bool isInShownCurrentAndPriorStudies = false;
            // If the ShownCurrentAndPriorStudyList already contains the study that the user double clicked on, don't call the webservice
            if (ShownCurrentAndPriorStudies != null)
            {
                log.Info("SetFromStudyListItem: ShownCurrentAndPriorStudies is not NULL ");
                // The entry is looked up by ID.IdText. replaceCurrentWorkListItem turns a
                // non-report entry into a PacsStudy work-list item, and a remote entry also hands
                // over its StudyInfo.
                foreach (StudyListItem itemFromStList in ShownCurrentAndPriorStudies)
                {
                    if (itemFromStList.StudyInfo.ID.IdText.Equals(studyUid))
                    {
                        isInShownCurrentAndPriorStudies = true;
                        if (itemFromStList.IsRemote)
                        {
                            itemStudy = itemFromStList.StudyInfo;
                            remote = true;
                        }
                        replaceCurrentWorkListItem(studyUid, itemFromStList);
                        break;
                    }
                }

                // When no entry matches, ClearData also drops the patient and list and raises
                // ShownDataCleared. Because remote stays false, the study is then still requested
                // below through SetShownStudyUid.
                if (!isInShownCurrentAndPriorStudies)
                {
                    log.Error("SetFromStudyListItem: The study was not found in the studyList.  Clearing out everything!");
                    ClearData();

                    if (ViewRegistry.Instance.EmbeddedReportingView != null)
                    {
                        ViewRegistry.Instance.EmbeddedReportingView.UpdateUserInterface = true;
                    }
                }

                // The remote path caches the new work-list item and records the requested study in
                // the store. It then fills the shown data from the StudyInfo in the entry instead
                // of querying services.
                if (remote)
                {
                    if (WorkListItem is PacsStudy)
                    {
                        PacsStudyCache.GetInstance().UpdatePacsStudy(WorkListItem as PacsStudy);
                    }

                    TaskDataStore.SetRequestedStudyInfo(patientId, studyUid);
                    LoadRemoteStudyData(itemStudy);
                }
                else
                {
                    // The local path is loaded asynchronously; the result arrives through
                    // StudyInfoLoaded.
                    log.Info("SetFromStudyListItem: calling SetShownStudyUid() with studyuid = " + studyUid);
                    SetShownStudyUid(patientId, studyUid);
                }
            }
            else
            {
                // With no shown list, the picked study is not loaded. If no request is running,
                // the patient is dropped and ShownDataCleared is raised. While a request runs, its
                // results are left to fill the view.
                if (!_requestInProgress)
                {
                    log.Info("SetFromStudyListItem:  Not requesting - clearing patient info, studyUID and ending task unit");
                    ShownPatientInfo = null;
                    SetShownStudyUid(null, "");
                }
            }
        }

        /// <summary>
        /// Get patient information for the study with studyUid
        /// </summary>
        /// <param name="studyUid"></param>
        /// <returns></returns>
        private PatientIdentifier GetAssociatedPatientIdentifier(string studyUid)
        {
            // If the ShownCurrentAndPriorStudyList already contains the study that the user double clicked on, don't call the webservice
            if (ShownCurrentAndPriorStudies != null)
            {
                // Returns the identifier of the first matching entry whose order and order patient
                // are present, or null when there is none.
                foreach (StudyListItem itemFromStList in ShownCurrentAndPriorStudies)
                {
                    if (itemFromStList.StudyInfo.ID.IdText.Equals(studyUid) && itemFromStList.StudyInfo.Order != null && itemFromStList.StudyInfo.Order.Patient != null)
                    {
                        return TaskDataUtil.GetPatientIdentifierObjFromPatientObj(itemFromStList.StudyInfo.Order.Patient);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Makes WorkListItem describe the study navigated to in the list by building a PacsStudy
        /// from the entry's StudyInfo. It only assigns WorkListItem and does not clear or load
        /// anything.
        /// </summary>
        private void replaceCurrentWorkListItem(String newStudyUid, StudyListItem newStudyListItem)
        {
            // Don't create a new work list if we're dealing with a report
            if (newStudyListItem.IsReport)
            {
                return;
            }


            // Report entries are skipped above. An item that already names the same study is kept,
            // so its existing attributes are not replaced.
            PacsStudy currentWli = WorkListItem as PacsStudy;
            if (currentWli != null && currentWli.GlobalStudyId.StudyUid == newStudyUid)
            {
                //don't replace a work list item w/ current study info
                return;
            }

            // Column data is filled by hand from the order and patient, because only the StudyInfo
            // is passed to the constructor.
            PacsStudy replacementWorkListItem = new PacsStudy(newStudyListItem.StudyInfo);

            OrderInfo order = newStudyListItem.StudyInfo.Order;
            if (order != null)
            {
                replacementWorkListItem.ColumnData["study.accession_number"] = order.AccessionNumber;
                Patient patient = order.Patient;
                if (patient != null)
                {
                    PatientIdentifier patientIdentifier = TaskDataUtil.GetPatientIdentifierObjFromPatientObj(patient);
                    replacementWorkListItem.ColumnData["patient.global_patient_id"] = patientIdentifier.GlobalPatientId;

                    // The name is the concatenated single-byte name, or an empty string when the
                    // patient has no name.
                    if (patient.Name != null)
                    {
                        replacementWorkListItem.PatientName = MvfUtils.ConcatenateNameType(patient.Name.SingleByteName);
                    }
                    else
                    {
                        replacementWorkListItem.PatientName = "";
                    }
                }
            }

            replacementWorkListItem.RemoteAeTitle = newStudyListItem.StudyInfo.AETitle;
            replacementWorkListItem.ColumnData["client_fill_in.ae_title"] = replacementWorkListItem.RemoteAeTitle;
            // Only remote entries get an AE reference, resolved by AE title from
            // AvailableSearchLocations.Current.
            if (newStudyListItem.IsRemote)
            {
                replacementWorkListItem.RemoteAeRef =
                    AvailableSearchLocations.Current.getAERef(replacementWorkListItem.RemoteAeTitle);
            }

            WorkListItem = replacementWorkListItem;
        }

        /// <summary>
        /// Resets what belongs to the selected study but keeps the patient and the study list.
        /// clearance=true means no ShownDataModified is raised for these resets.
        /// </summary>
        public void ClearSelection()
        {
            SetShownOrderInfo(null, true);
            SetShownStudyInfo(null, true);
            SetShownReportInfo(null, true);
            ShownDicomReport = null;
            WorkListItem = null;
            // remove hidden text while keeping the subtext state (private hidden, etc.)  Fix for :T36016
            if (ControllerRegistry.Instance.TypedOrOnlineController != null && ControllerRegistry.Instance.TypedOrOnlineController.Context != null)
            {
               ControllerRegistry.Instance.TypedOrOnlineController.Context.CurrentState.ClearTextArea(new ClearTextAreaEvent(this, EventArgs.Empty));
            }

        }

        /// <summary>
        /// Helper for log text only. It returns a readable string for null patients and null ids
        /// instead of throwing.
        /// </summary>
        public string GetFormattedPatientId(Patient patient)
        {
            string id = "Patient is null";
            if (patient != null)
            {
                if (patient.Id != null)
                {
                    id = string.Format("Patient.Id.IdText: {0}", patient.Id.IdText);
                }
                else
                {
                    id = "Patient.Id is null";
                }
            }
            return id;
        }

        /// <summary>
        /// Log helper: returns "&lt;null&gt;", "&lt;GlobalStudyId is null&gt;" or the study UID.
        /// </summary>
        public string GetStudyInfoInfo(StudyInfo studyInfo)
        {
            if (studyInfo == null)
            {
                return "<null>";
            }

            string studyInfoInfo = "<GlobalStudyId is null>";
            if (studyInfo.GlobalStudyId != null)
            {
                studyInfoInfo = string.Format("StudyUid: {0}", studyInfo.GlobalStudyId.StudyUid);
            }
            return studyInfoInfo;
        }

        /// <summary>
        /// Log helper: returns the accession number, or "null" when it is missing, followed by the
        /// formatted patient id.
        /// </summary>
        public string GetOrderInfoInfo(OrderInfo orderInfo)
        {
            if (orderInfo == null)
            {
                return "<null>";
            }

            return string.Format("AccessionNumber: {0}, {1}",
                                 orderInfo.AccessionNumber ?? "null",
                                 GetFormattedPatientId(orderInfo.Patient));
        }

        /// <summary>
        /// Fills the shown study, order and patient straight from a remote entry's StudyInfo,
        /// bypassing SetShown*. That way no order or patient requests are made. Only the report is
        /// requested, with the cache flushed.
        /// </summary>
        private void LoadRemoteStudyData(StudyInfo remoteStudyInfo)
        {
            try
            {
                log.Info("loadRemoteStudyData: Navigating to a study that is remote loading data found in the StudyInfo.");
                // For remote studies, the study info field in listItem will be populated with all of the required fields needs for Order and patient data. therefore
                // this method does not need to query the web services for full information on Order and Patient.
                TaskDataStore.CacheRemoteStudyInformation(remoteStudyInfo);

                // ShownStudyInfo is assigned directly, so no order request, status check or
                // permission check runs, and ViewReportPermitted keeps its old value.
                log.InfoFormat("{0}Setting ShownStudyInfo to {1}", "loadRemoteStudyData: ", GetStudyInfoInfo(remoteStudyInfo));
                //Initial fix to LTS to set the following three values
                ShownStudyInfo = remoteStudyInfo;
                log.InfoFormat("{0}Setting ShownOrderInfo to {1}", "loadRemoteStudyData: ", GetOrderInfoInfo(remoteStudyInfo.Order));
                ShownOrderInfo = remoteStudyInfo.Order;
                // Without an order patient, ShownPatientInfo keeps what it held before, which
                // after ClearSelection is the previously shown patient.
                if (ShownOrderInfo != null && remoteStudyInfo.Order.Patient != null)
                {
                    ShownPatientInfo = remoteStudyInfo.Order.Patient;
                }
                // A None notification goes out before the report request, and StudyInfo is
                // published after it.
                PublishModification(TextAreaItem.None);
                RequestReportInfo(remoteStudyInfo, true);
                PublishModification(TextAreaItem.StudyInfo);
                return;
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so the shown data may be left partly set.
                ExceptionLogger.LogException(ex, "loadRemoteStudyData: Error loading remote study data");
                return;
            }
        }

        /// <summary>
        /// Asks for the shown study's report without flushing the store's cache.
        /// </summary>
        private void RequestDictationAndReportInfo()
        {
            RequestReportInfo(ShownStudyInfo,false);
        }

        #region Shown data properties

        /// <summary>
        /// Built fresh on each read from the shown UID, with an empty domain. It returns null when
        /// no study is shown.
        /// </summary>
        public IdType ShownStudyId
        {
            get
            {
                if (!string.IsNullOrEmpty(ShownStudyUid))
                {
                    var studyId = new IdType { IdText = ShownStudyUid, IdDomain = "" };
                    return studyId;
                }
                else
                {
                    return null;
                }
            }
        }

        public string ShownStudyUid
        {
            get
            {
                // An empty string, not null, when no study is shown. ShownDataCleared and the
                // Cycle comparisons rely on that.
                return ShownStudyInfo == null ? "" : ShownStudyInfo.GlobalStudyId.StudyUid;
            }
        }

        #endregion

        public void ClearCacheOfReportInfoForStudy(string studyUID)
        {
            this.TaskDataStore.RemoveReportFromCache(studyUID);
        }

        /// <summary>
        /// Removes every cached piece tied to the study and patient, then clears the view, so the
        /// next selection reloads it all from the services.
        /// </summary>
        public void ClearCacheInCaseOfPatientKeyMismatch(string studyUid, string orderUid, string patientId)
        {
            this.TaskDataStore.RemoveStudyFromCache(studyUid);
            this.TaskDataStore.RemoveOrderFromCache(studyUid, orderUid);
            this.TaskDataStore.RemoveOrderAttachmentsFromCache(studyUid, orderUid);
            this.TaskDataStore.RemovePatientFromCache(patientId);
            this.TaskDataStore.RemoveReportFromCache(studyUid);
            ClearData();
        }

        /// <summary>
        /// Drops the cached and shown report and asks for it again when a study is shown. The new
        /// report arrives through ReportInfoLoaded.
        /// </summary>
        public void ForceRefreshOfShownReportInfo()
        {
            // One of the two settings flags changes per call. A pending IsSaveDoneByEndSession is
            // consumed; otherwise MustResizePanes is turned off.
            if (XPanderSettings.Instance.IsSaveDoneByEndSession)
            {
                XPanderSettings.Instance.IsSaveDoneByEndSession = false;
            }
            else
            {
                XPanderSettings.Instance.MustResizePanes = false;
            }
            // The cache entry must go first, or the re-request could be answered with the stale
            // report.
            this.TaskDataStore.RemoveReportFromCache(ShownStudyUid);
            ShownReportInfo = null;
            if (ShownStudyInfo != null)
            {
                RequestDictationAndReportInfo();
            }
        }

        #region Shown data

        /// <summary>
        /// Replaced through SetFromWorkListItem, SetFromStudyListItem and
        /// replaceCurrentWorkListItem, and set to null by ClearSelection. ClearData leaves it as it
        /// is.
        /// </summary>
        public IWorkListItem WorkListItem { get; private set; }

        public TaskType Type { get; private set; }

        /// <summary>
        /// The list that was shown before the latest replacement. SetShownCurrentAndPriorStudies
        /// saves it only when its IDs are not all in the current list.
        /// </summary>
        public List<StudyListItem> ShownPreviousStudies { get; private set; }

        /// <summary>
        /// May be null or empty. While a current-studies request runs, it is merged into in place
        /// rather than replaced.
        /// </summary>
        public List<StudyListItem> ShownCurrentAndPriorStudies { get; private set; }

        public StudyInfo ShownStudyInfo { get; private set; }

        public OrderInfo ShownOrderInfo { get; private set; }

        public Patient ShownPatientInfo { get; private set; }

        public ReportInfo ShownReportInfo { get; private set; }

        #endregion

        #region Check/Get setting security

        public static TaUseContexts GetDefaultUseContext()
        {
            return TaUseContexts.PerformedStudies;
        }

        #endregion

        #region Flags

        /// <summary>
        /// True once study info is set, including the CD and remote paths.
        /// </summary>
        public bool StudyLoaded => ShownStudyInfo != null;

        /// <summary>
        /// True while the store holds a requested study UID, whether or not its data has arrived
        /// yet.
        /// </summary>
        public bool StudyRequested => !String.IsNullOrEmpty(TaskDataStore.RequestedStudyUID);

        /// <summary>
        /// Normally set by presenter to match checkbox on search panel.
        /// </summary>
        /// <remarks>Added here so that we can remember this setting for the Worklist</remarks>
        public bool FilterPriorStudies
        {
            // Write-only from outside. It is copied onto the patient object before each current
            // and prior studies request.
            private get; set;
        }

        #endregion

        /// <summary>
        /// Gets the appropriate use context for the currently displayed study.
        /// </summary>
        /// <param name="verifyAndCorrect">If true, checks to confirm that shown study has appropriate status, and corrects if necessary</param>
        /// <returns>Appropriate use context</returns>
        public TaUseContexts GetUseContextForShownStudy(bool verifyAndCorrect)
        {
            // Maps the shown study's PACS status to a use context. Approved gives ReportedStudies;
            // the preliminary and revised statuses give PreliminaryReportedStudies; all others
            // give PerformedStudies. No shown study gives Unknown.
            TaUseContexts taUseContext;
            if (ShownStudyInfo == null)
            {
                taUseContext = TaUseContexts.Unknown;
            }
            else
            {
                switch (ShownStudyInfo.PacsStatus)
                {
                    case PacsStudyStatus.Unknown:
                        taUseContext = TaUseContexts.PerformedStudies;
                        break;
                    case PacsStudyStatus.Arrived:
                        taUseContext = TaUseContexts.PerformedStudies;
                        break;
                    case PacsStudyStatus.PreliminaryBefore:
                    case PacsStudyStatus.PreliminaryAfter:
                    case PacsStudyStatus.Revised:
                        taUseContext = TaUseContexts.PreliminaryReportedStudies;
                        break;
                    case PacsStudyStatus.Approved:
                        taUseContext = TaUseContexts.ReportedStudies;
                        break;
                    case PacsStudyStatus.Dictated:
                        taUseContext = TaUseContexts.PerformedStudies;
                        break;

                    default:
                        // Default to PerformedStudies use context
                        taUseContext = TaUseContexts.PerformedStudies;
                        log.ErrorFormat("{0}Unexpected StudyStatus value of {1}, setting useContexts to {2}", "GetUseContextForShownStudy: ", ShownStudyInfo.PacsStatus, taUseContext);
                        break;
                }
            }
            return taUseContext;
        }

        /// <summary>
        /// Goes straight to the store. Unlike SetShownStudyUid, it does not record a requested
        /// study or patient first.
        /// </summary>
        public void RequestStudyInfo(string studyUID)
        {
            TaskDataStore.RequestStudyInfo(studyUID);
        }

        #region Protected methods

        /// <summary>
        /// Empties all shown data without publishing each piece, clears the text area, and then
        /// raises a single ShownDataCleared through SetShownStudyUid.
        /// </summary>
        protected void ClearData()
        {
            log.Info("ClearData: clearing data");

            // A null list with clearance always ends null in SetShownCurrentAndPriorStudies, after
            // the old list has been saved as ShownPreviousStudies where it differs.
            SetShownPatientInfo(null, true);
            SetShownCurrentAndPriorStudies(null, true);
            SetShownOrderInfo(null, true);
            SetShownStudyInfo(null, true);
            SetShownReportInfo(null, true);
            ShownDicomReport = null;
            // remove hidden text while keeping the subtext state (private hidden, etc.)  Fix for :T36016
            if (ControllerRegistry.Instance.TypedOrOnlineController != null && ControllerRegistry.Instance.TypedOrOnlineController.Context != null)
            {
               ControllerRegistry.Instance.TypedOrOnlineController.Context.CurrentState.ClearTextArea(new ClearTextAreaEvent(this, EventArgs.Empty));
            }

            // An empty UID only raises ShownDataCleared and makes no store request.
            SetShownStudyUid(null, "");

            log.Info("ClearData: finished clearing data");
        }

        protected void SetShownStudyUid(PatientIdentifier patientId, string studyUid)
        {
            log.InfoFormat("{0}Setting shown study uid to '{1}'", "SetShownStudyUid: ", studyUid);
            // If we get any data then it does not matter what state we are in.
            // The following will get all the data and change the state
                if (!String.IsNullOrEmpty(studyUid))
                {
                    // The requested study and patient are recorded before any load, so
                    // StudyRequested is true from here on.
                    TaskDataStore.SetRequestedStudyInfo(patientId, studyUid);
                    if(Type == TaskType.StudyToReadFromCD)
                    {
                        // The StudyInfo we need is present on the CD
                        if(_cdDataBroker != null)
                        {
                            // CD studies are read synchronously from the broker. The order, report
                            // and DICOM report are set to null, and the list holds just this one
                            // study. WorkListItem is a PacsStudy here, because only PacsStudy
                            // items get this task type.
                            Patient patient;
                            StudyInfo studyInfo;
                            PacsStudy study = (PacsStudy) WorkListItem;
                            _cdDataBroker.GetDetailsForCdStudy(study, out patient, out studyInfo);
                            SetShownStudyInfo(studyInfo, false, false);
                            SetShownPatientInfo(patient, false);
                            SetShownOrderInfo(null, false, false);
                            SetShownReportInfo(null, false);
                            SetShownDicomReport(null);
                            // Each setter above publishes its own change, including the null
                            // DicomReport, which raises StartSearch and StopSearch.
                            List<StudyListItem> list = new List<StudyListItem> {new StudyListItem(studyInfo, true)};
                            SetShownCurrentAndPriorStudies(list, false);
                        }
                    }
                    else
                    {
                        // The result arrives later through StudyInfoLoaded, which starts the
                        // order, patient and study-list chain.
                        TaskDataStore.RequestStudyInfo(studyUid);
                    }
                }
                else
                {
                    if (ShownDataCleared != null)
                    {
                        ShownDataCleared();
                    }
                }

            log.Info("SetShownStudyUid: finished setting shown study uid");
        }

        /// <summary>
        /// Publishes PatientInfo unless clearance is set.
        /// </summary>
        protected void SetShownPatientInfo(Patient patientInfo, bool clearance)
        {
            ShownPatientInfo = patientInfo;
            if (!clearance)
            {
                PublishModification(TextAreaItem.PatientInfo);
            }
        }

        /// <summary>
        /// Decides whether a new list replaces the shown one or is merged into it. It replaces when
        /// nothing is shown or no request is running, and merges while the store is still gathering
        /// current studies. It publishes StudyList unless clearance is set.
        /// </summary>
        protected void SetShownCurrentAndPriorStudies(List<StudyListItem> currentAndPriorStudies, bool clearance)
        {
            // The outgoing list is kept as ShownPreviousStudies only when the old snapshot is not
            // already contained in it.
            if (ShownCurrentAndPriorStudies != null && !IsEqualToCurrentStudyList(ShownPreviousStudies))
            {
                log.Info("SetShownCurrentAndPriorStudies:  _shownCurrentAndPriorStudies holds count: " + ShownCurrentAndPriorStudies.Count);
                ShownPreviousStudies = ShownCurrentAndPriorStudies;
            }

            // An empty or missing shown list is always simply replaced, even by null.
            if (ShownCurrentAndPriorStudies == null || ShownCurrentAndPriorStudies.Count == 0)
            {
                log.Info("SetShownCurrentAndPriorStudies:  _shownCurrentAndPriorStudies is NULL or empty ");
                ShownCurrentAndPriorStudies = currentAndPriorStudies;
            }
            else
            {
                // Merge example: shown [A local, B remote] and incoming [A remote, C], with both A
                // entries equal. A stays local because a remote copy never overwrites a local one,
                // and C is appended, giving [A, B, C].
                if (this._requestInProgress)
                {
                    if (currentAndPriorStudies != null)
                    {
                        log.Info("SetShownCurrentAndPriorStudies: currentAndPriorStudies holds count: " + currentAndPriorStudies.Count);

                        // Entries are matched with StudyListItem.Equals, and the first equal shown
                        // entry is the one updated.
                        foreach (StudyListItem listItem in currentAndPriorStudies)
                        {
                            bool matchFound = false;
                            int matchIndex = -1;
                            for (int i = 0; i < ShownCurrentAndPriorStudies.Count; i++)
                            {
                                StudyListItem currentItem = ShownCurrentAndPriorStudies[i];
                                if (listItem.Equals(currentItem))
                                {
                                    matchIndex = i;
                                    matchFound = true;
                                    break;
                                }
                            }
                            // Unmatched items are appended in place to the shown list.
                            if (!matchFound)
                            {
                                ShownCurrentAndPriorStudies.Add(listItem);
                            }
                            else
                            {
                                StudyListItem curListItem = ShownCurrentAndPriorStudies[matchIndex];
                                if (curListItem != null)
                                {
                                    // A report placeholder is always replaced. When a real study
                                    // replaces it, the work-list item and the PacsStudy cache
                                    // follow that study.
                                    if (curListItem.IsReport)
                                    {
                                        ShownCurrentAndPriorStudies[matchIndex] = listItem;
                                        if (!listItem.IsReport)
                                        {
                                            replaceCurrentWorkListItem(listItem.StudyInfo.ID.IdText, listItem);
                                            if (WorkListItem is PacsStudy)
                                            {
                                                PacsStudyCache.GetInstance().UpdatePacsStudy(WorkListItem as PacsStudy);
                                            }
                                        }
                                    }
                                    else if (!listItem.IsRemote && !listItem.IsReport)
                                    {
                                        // Otherwise an incoming local study replaces the shown
                                        // one, and a remote item replaces only another remote
                                        // item. A remote copy arriving for a local entry leaves
                                        // the local entry in place.
                                        ShownCurrentAndPriorStudies[matchIndex] = listItem;
                                    }
                                    else if (listItem.IsRemote && curListItem.IsRemote)
                                    {
                                        ShownCurrentAndPriorStudies[matchIndex] = listItem;
                                    }
                                }
                                else
                                {
                                    log.Error(
                                        $"{"SetShownCurrentAndPriorStudies: "} Object is not a StudyListItem _shownCurrentAndPriorStudies[{matchIndex}] is {ShownCurrentAndPriorStudies[matchIndex]}, ignoring this item");
                                }
                            }
                        }
                    }
                    else if (clearance)
                    {
                        // A null list while a request runs only empties the shown list during
                        // clearance. Otherwise it leaves the list untouched.
                        log.Debug("SetShownCurrentAndPriorStudies: setting _shownCurrentAndPriorStudies to null");
                        ShownCurrentAndPriorStudies = null;
                    }
                }
                else
                {
                    log.Info("SetShownCurrentAndPriorStudies: setting passed in list 'currentAndPriorStudies' into _shownCurrentAndPriorStudies");
                    // Without a running request, the passed list replaces the shown list
                    // wholesale, even when it is null.
                    ShownCurrentAndPriorStudies = currentAndPriorStudies;
                }
            }

            // clearance suppresses the StudyList notification.
            if (!clearance)
            {
                log.Info("SetShownCurrentAndPriorStudies: calling PublishModification()");
                PublishModification(TextAreaItem.StudyList);
            }
        }

        /// <summary>
        /// Checks one direction only: every item of items that has an ID must appear in the shown
        /// list. For example, a previous [A,B] against a current [A,B,C] counts as equal, so no new
        /// snapshot is taken.
        /// </summary>
        private bool IsEqualToCurrentStudyList(IEnumerable<StudyListItem> items)
        {
            // The same reference, including both null, counts as equal.
            if (items == ShownCurrentAndPriorStudies)
            {
                return true;
            }
            if (items == null)
            {
                return false;
            }
            // Items without StudyInfo or ID are skipped. A list made only of such items is
            // therefore equal to anything.
            foreach (StudyListItem item in items)
            {
                // ignore items with null entries
                if (item.StudyInfo != null && item.StudyInfo.ID != null)
                {
                    if (!StudyListContains(item.StudyInfo.ID.IdText))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The two-argument form always does the web-service follow-up.
        /// </summary>
        protected void SetShownStudyInfo(StudyInfo value, bool clearance)
        {
            SetShownStudyInfo(value, true, clearance);
        }

        /// <summary>
        /// Sets the shown study and, for a real load, requests its order, checks its cached status
        /// and report permission, and requests its report. The follow-up is skipped for null
        /// studies, clearances, and when receiveAdditionalDataFromWebServices is false.
        /// </summary>
        protected void SetShownStudyInfo(StudyInfo studyInfo, bool receiveAdditionalDataFromWebServices, bool clearance)
        {
            log.InfoFormat("{0}Setting ShownStudyInfo to {1}", "SetShownStudyInfo: ", GetStudyInfoInfo(studyInfo));
            ShownStudyInfo = studyInfo;
            // The study is assigned before the checks below, so a throw still leaves it shown but
            // unpublished.
            if (studyInfo != null && !clearance)
            {
                //make sure we have Order info...
                if (receiveAdditionalDataFromWebServices)
                {
                    // A study whose order UID cannot be found stops here with
                    // DataNotAvailableException, so no order, report or StudyInfo notification
                    // follows.
                    string orderUid = TaskDataUtil.GetOrderUidFromStudy(studyInfo);
                    if (orderUid == null)
                    {
                        throw new DataNotAvailableException("Failed to retrieve the order Id of the current study." +
                                                            "Study Id=" + ComparableIdType.IdTypeToString(studyInfo.ID, true));
                    }
                    // The order arrives through OrderLoaded, which may in turn request the
                    // patient.
                    RequestOrderInfo(orderUid, studyInfo.ID.IdText);

                    // Only the status attribute is queried, to compare it with the status carried
                    // by the StudyInfo.
                    PacsStudy pacsStudy = PacsStudyCache.GetInstance().QueryForStudyAttributes(studyInfo.GlobalStudyId, new[] { "study.status" });

                    bool allowReportAccess;
                    if (pacsStudy != null)
                    {
                        // If the status of the shown study is different from what is held in the cache then update the object.
                        if (studyInfo.PacsStatus != pacsStudy.Status)
                        {
                            // Do not raise a partial data update otherwise we will loop forever reloading information
                            studyInfo.PacsStatus = pacsStudy.Status;
                  
                            // Update the GUI
                            if (updateGuiStatus != null)
                            {
                                updateGuiStatus(pacsStudy, pacsStudy.Status);
                            }

                            // If we have just loaded new data then dont continue on with this method as we will double load data
                            if (ShownStudyInfo == null)
                            {
                                return;
                            }
                        }
                        // With a cached study, permission is checked for that study; without one,
                        // any-status permission is checked by GlobalStudyId.
                        allowReportAccess = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS", pacsStudy);
                    }
                    else
                    {
                        allowReportAccess = LoginSessionManager.IsAuthorizedForStudyAnyStatus("ZENLADEX.PACS_CLIENT.TEXT_AREA.SHOW_REPORTS", studyInfo.GlobalStudyId);
                    }
                    ViewReportPermitted = allowReportAccess;

                    if (allowReportAccess)
                    {
                        //Based on the Study Uid+ Report Status finds the dictations and report sent from service  to display. 
                        RequestDictationAndReportInfo();
                    }
                    else
                    {
                        log.Info("SetShownStudyInfo: No permission to display report with id " + studyInfo.ID.IdText);
                        // Publishes an empty report so the view does not keep a report the user
                        // may not see.
                        SetShownReportInfo(null, false);
                    }
                }
            }

            // StudyInfo is published after the order and report requests have been issued. It is
            // skipped when the handler above cleared the study.
            if (!clearance)
            {
                PublishModification(TextAreaItem.StudyInfo);
            }
        }

        protected void SetShownOrderInfo(OrderInfo orderInfo, bool clearance)
        {
            SetShownOrderInfo(orderInfo, true, clearance);
        }
        
        /// <summary>
        /// Publishes the order and, when its patient differs from the shown one, requests that
        /// patient. When the patient is unchanged, no patient load occurs, so the current and prior
        /// list is not re-requested either.
        /// </summary>
        protected void SetShownOrderInfo(OrderInfo orderInfo, bool retrieveAdditionalDataFromWebServices, bool clearance)
        {
            log.InfoFormat("{0}Setting ShownOrderInfo to {1}", "SetShownOrderInfo: ", GetOrderInfoInfo(orderInfo));
            ShownOrderInfo = orderInfo;

            // The order is published before the patient check, even when that check then requests
            // a patient.
            if (!clearance)
            {
                PublishModification(TextAreaItem.OrderInfo);
            }

            // Orders without a patient never trigger a patient request.
            if (ShownOrderInfo != null && ShownOrderInfo.Patient != null && !clearance)
            {
                // ComparePatientIds also reloads when only the plain patient id text differs.
                if (retrieveAdditionalDataFromWebServices
                    && PatientChanged(GlobalPatientCompare.ComparePatientIds))
                {
                    IdType id = new IdType();
                    if (ShownOrderInfo.Patient.Id != null)
                    {
                        id = ShownOrderInfo.Patient.Id;
                        // For a teaching-file patient, the patient is asked for by a copy of the id
                        // with the text of a linked non-teaching-file patient id; the order's own id
                        // stays. If several qualify, the last one in the list wins. The domain stays
                        // as it was on the teaching-file id.
                        if (IdTypeExtensions.IsATeachingFile(id))
                        {
                            var pat = TaskDataUtil.GetPatientIdentifierObjFromPatientObj(ShownOrderInfo.Patient);
                            var linkedPatientIds = PatientLinkManager.Instance.GetLinkedPatientsIds(pat);
                            foreach (var linkedPatientId in linkedPatientIds)
                            {
                                if (!linkedPatientId.IsATeachingFilePatient)
                                {
                                    id = new IdType { IdText = linkedPatientId.PatientId, IdDomain = id.IdDomain };
                                }
                            }
                        }
                    }
                    else
                    {
                        // A patient without an Id is requested with empty id text and domain.
                        id.IdText = "";
                        id.IdDomain = "";
                    }
                    // The answer arrives through PatientLoaded, which then asks for the current
                    // and prior studies.
                    RequestPatientInfo(id);
                }
            }
        }

        /// <summary>
        /// Handler for the store's DicomReportLoaded. It is also called with null on the CD path.
        /// It publishes between StartSearch and StopSearch.
        /// </summary>
        private void SetShownDicomReport(string reportUrl)
        {
            ShownDicomReport = reportUrl;
            StartSearch(this, null);
            PublishModification(TextAreaItem.DicomReport);
            StopSearch(this, null);
        }

        /// <summary>
        /// Publishes ReportInfo between StartSearch and StopSearch unless clearance is set.
        /// </summary>
        protected void SetShownReportInfo(ReportInfo reportInfo, bool clearance)
        {
            ShownReportInfo = reportInfo;

            if (!clearance)
            {
                StartSearch(this, null);
                PublishModification(TextAreaItem.ReportInfo);
                StopSearch(this, null);
            }
        }

        /// <summary>
        /// The only place ShownDataModified is raised.
        /// </summary>
        private void PublishModification(TextAreaItem item)
        {
            if (ShownDataModified != null)
            {
                ShownDataModified(item);
            }
        }

        /// <summary>
        /// Study info from the store goes through the full follow-up, which starts the order,
        /// patient and study-list chain.
        /// </summary>
        private void TaskDataStore_StudyInfoLoaded(object obj, StudyInfoLoadedEventArgs args)
        {
            SetShownStudyInfo(args.StudyInfo, false);
        }

        /// <summary>
        /// Requests report - flushCache indicates when data is express loaded
        /// </summary>
        /// <param name="study"></param>
        /// <param name="flushCache"></param>
        private void RequestReportInfo(StudyInfo study, bool flushCache)
        {
            // flushCache is true only from LoadRemoteStudyData.
            this.TaskDataStore.RequestReportInfoStart(study, flushCache);
        }

        /// <summary>
        /// Shows the loaded report, then checks it when the task is a sign-off whose shown study is
        /// in the report cycle.
        /// </summary>
        private void TaskDataStore_ReportInfoLoaded(object obj, ReportInfoLoadedEventArgs args)
        {

            ReportInfo reportInfo = args.ReportInfo;
            SetShownReportInfo(reportInfo, args.Clearance);
            bool isInReportCycleList = false;
            // The store decides clearance through its event args, so a cleared report is set
            // without publishing.
            if (this.reportCycleList != null && this.reportCycleList.Any(report => report.CorrespStudyUid == ShownStudyUid))
            {
                isInReportCycleList = true;
            }

            if (Type == TaskType.ReportToSignOff)
            {
                if (isInReportCycleList)
                {
                    if (reportInfo != null)
                    {
                        // The report has already been published when this throws
                        // DataIntegrityException, so the view keeps showing it.
                        if (reportInfo.LinkedStudies.Length == 0)
                        {
                            log.Error("TaskDataStore_ReportInfoLoaded: Report info contains zero 'LinkedStudies'; at least one should always be present.");
                            throw new DataIntegrityException("Report info contains zero 'LinkedStudies'");
                        }
                    }
                    else
                    {
                        // A missing report on a sign-off is only logged; the report remains null.
                        log.Error("TaskDataStore_ReportInfoLoaded: Failed to retrieved the report info of this Sign-off worklist item.");
                    }
                }
            }
        }

        #endregion Protected methods
        #region Pull-through accessors

        #region get data
        // Pull-through accessors to TaskDataStore:

        /// <summary>
        /// A function that allows requesting a standardreport for a given user.
        /// Private templates of the current user having a higher priority than
        /// public templates having the same code.
        /// </summary>
        /// <param name="StandardReportKey">
        ///   The DictationTemplate that we are requesting.
        /// </param>
        /// <returns>
        ///   The standardreport requested or <code>null</code> if the standardreportname doesnt occur in
        ///	  the local collection.
        ///	</returns>
        /// <remarks>
        ///	This  function assumes that the current user is not a reviewer (e.g. X-application
        ///    requested a specific template,
        /// </remarks>
        public StandardReport GetStandardReport(string StandardReportKey)
        {
            return TaskDataStore.GetStandardReport(StandardReportKey);
        }

        public StandardReport GetStandardReportByKey(int key)
        {
            return TaskDataStore.GetStandardReportByKey(key);
        }

        /// <summary>
        /// A function that allows requesting a standardreport for a given user.
        /// Private templates of the current user having a higher priority than
        /// public templates having the same code.
        /// </summary>
        /// <remarks>
        /// This function assumes that the current user is not a reviewer 
        /// (in other terms: private reports cannot be reviewed...)
        /// </remarks>
        /// <param name="standardtextcode">The code that was requested</param>
        /// <returns>
        ///	The StandardText requested or <code>null</code> if the standardtextcode doesnt occur in
        ///	the local collection.
        /// </returns>
        public StandardReport GetStandardReportByUserAndCode(string standardtextcode)
        {
            return TaskDataStore.GetStandardReportByUserAndCode(standardtextcode);
        }

        /// <summary>
        /// A function that allows requesting a standardreport for a given user.
        /// Private templates of the current user having a higher priority than
        /// public templates having the same code.
        /// </summary>
        /// <param name="code">The code of the standard report that we are requesting.</param>
        /// <param name="departmentCode">The department of the standard report.</param>
        /// <returns>
        ///   The standardreport requested or <code>null</code> if the standardreportname 
        ///   doesnt occur in the local collection.
        ///	</returns>
        public StandardReport GetStandardReportByCode(string code, string departmentCode)
        {
            return TaskDataStore.GetStandardReportByCode(code, departmentCode);
        }

        public List<StandardReport> GetStandardReportsForDepartment(string departmentCode)
        {
            return TaskDataStore.GetStandardReportsForDepartment(departmentCode);
        }

        public List<StandardReport> GetStandardReportsForUser()
        {
            return TaskDataStore.GetStandardReportsForUser();
        }

        /// <summary>
        /// The result of either overload is whatever the store returns. Nothing shown here changes.
        /// </summary>
        public bool UpdateStandardReportCache(StandardReport standardReport)
        {
            return TaskDataStore.UpdateStandardReportCache(standardReport);
        }

        public bool UpdateStandardReportCache(List<int> keysToDelete)
        {
            return TaskDataStore.UpdateStandardReportCache(keysToDelete);
        }

        public void SetVorLevel(int vorlevel)
        {
            TaskDataStore.SetVorLevel(vorlevel);
        }

        public SpeechInteractive GetSpeechUserSettings()
        {
            return (TaskDataStore.GetSpeechUserSettings());
        }

        public IAGrammar[] GetGrammarFilesForLanguage(string LanguageID)
        {
            return (TaskDataStore.GetGrammarFilesForLanguage(LanguageID));
        }

        public IAGrammar[] GetAllGrammarFiles()
        {
            return (TaskDataStore.GetAllGrammarFiles());
        }

        public Boolean GetIADataList(out IADataLists datalist)
        {
            return(TaskDataStore.GetIADataList(out datalist));
        }

        public Boolean GetPrefixSuffixList(out IANavigationCommandList iaNavigationCommandList)
        {
            return (TaskDataStore.GetPrefixSuffixList(out iaNavigationCommandList));
        }
       

        /// <summary>
        /// Despite the name, this makes a direct request to the store and returns its array,
        /// instead of going through an event.
        /// </summary>
        public Attachment[] GetOrderInfoAttachments(string orderUid, string studyUid)
        {
            return TaskDataStore.RequestOrderInfoAttachments(orderUid, studyUid);
        }

        private void RequestOrderInfo(string orderUid, string studyUid)
        {
            TaskDataStore.RequestOrderInfo(orderUid, studyUid);
        }

        /// <summary>
        /// Orders loaded by the store get the web-service follow-up, so a new patient is requested
        /// when the order's patient differs.
        /// </summary>
        private void TaskDataStore_OrderLoaded(object obj, OrderLoadedEventArgs args)
        {
            SetShownOrderInfo(args.OrderInfo, true, false);
        }

        private void RequestPatientInfo(IdType patientId)
        {
            TaskDataStore.RequestPatientInfo(patientId);
        }

        /// <summary>
        /// Shows the loaded patient, then requests that patient's current and prior studies. This
        /// is the only place a loaded patient starts a list request.
        /// </summary>
        private void TaskDataStore_PatientLoaded(object obj, PatientLoadedEventArgs args)
        {
            log.DebugFormat("{0} args.Patient: {1}", "TaskDataStore_PatientLoaded: ", GetFormattedPatientId(args.Patient));

            SetShownPatientInfo(args.Patient, false);

            log.DebugFormat("{0}ShownOrderInfo: {1}", "TaskDataStore_PatientLoaded: ", GetOrderInfoInfo(ShownOrderInfo));

            // The list arrives through StudiesForPatientLoaded and is merged or replaced by
            // SetShownCurrentAndPriorStudies.
            RequestCurrentAndPriorStudies(args.Patient);
        }

        /// <summary>
        /// Updates voice calip status on server
        /// </summary>
        /// <param name="sopInstanceUid">ex 'voice.sop_instance_uid'</param>
        /// <returns>Full path (including file name) of voice clip file on success</returns>
        /// <returns><code>null</code> on failure</returns>
        public string UpdateVoiceClip(string sopInstanceUid)
        {
            return TaskDataStore.UpdateVoiceClip(sopInstanceUid);
        }

        /// <summary>
        /// Adds voice clip to patient
        /// </summary>
        /// <param name="studyRef">ex 'voice.study_ref'</param>
        /// <param name="path">Full path (including file name)</param>
        /// <returns>voice.sop_instance_uid</returns>
        public string AddVoiceClip(long studyRef, string path)
        {
            return TaskDataStore.AddVoiceClip(studyRef, path);
        }

        /// <summary>
        /// Request a voice clip
        /// </summary>
        /// <param name="sopInstanceUid">ex 'voice.sop_instance_uid'</param>
        /// <returns>Full path (including file name)</returns>
        public string RequestVoiceClip(string sopInstanceUid)
        {
            return TaskDataStore.RequestVoiceClip(sopInstanceUid);
        }

        /// <summary>
        /// Request a temporary voice clip file, to be used before adding a voice clip
        /// </summary>
        /// <returns>Full path (including file name)</returns>
        /// <remarks>The creator must delete the file when it is no longer used</remarks>
        public string RequestTemporaryVoiceClipPath()
        {
            return TaskDataStore.RequestTemporaryVoiceClipPath();
        }

        /// <summary>
        /// Protect the voice clip cache from deletion when a different patient is chosen,
        /// used by popups that might require voice clips from another patient
        /// </summary>
        public void ProtectVoiceClipCache()
        {
            TaskDataStore.ProtectVoiceClipCache();
        }

        /// <summary>
        /// Remove protection of the voice clip cache from deletion when a different patient is chosen,
        /// used by popups that might require voice clips from another patient
        /// </summary>
        public void UnprotectVoiceClipCache()
        {
            TaskDataStore.UnprotectVoiceClipCache();
        }

        /// <summary>
        /// When patient has changed, the voice clip cache has to be updated
        /// </summary>
        public void UpdateVoiceClipCache()
        {
            // Uses IgnorePatientIds, so the cache is cleared only when the patient identifiers
            // differ, or when no patient is shown.
            if (PatientChanged(GlobalPatientCompare.IgnorePatientIds))
            {
                TaskDataStore.ClearVoiceClipCache();
            }
        }

        /// <summary>
        /// Compares the shown patient with the shown order's patient. It reports a change when no
        /// patient is shown, and no change when no order is shown. It then compares identifiers
        /// and, with ComparePatientIds, the plain id text too.
        /// </summary>
        protected bool PatientChanged(GlobalPatientCompare compare = GlobalPatientCompare.IgnorePatientIds)
        {
            if (ShownPatientInfo == null)
            {
                return true;
            }
            // With a patient but no order, there is nothing to compare against, so this counts as
            // unchanged.
            if (ShownOrderInfo == null)
            {
                return false;
            }
            var cPatientId = TaskDataUtil.GetPatientIdentifierObjFromPatientObj(ShownPatientInfo);
            var oPatientId = TaskDataUtil.GetPatientIdentifierObjFromPatientObj(ShownOrderInfo.Patient);

            // The identifiers differ by PatientIdentifier.Equals, which counts as a change
            // whichever compare mode is used.
            if (!oPatientId.Equals(cPatientId))
            {
                return true;
            }

            // For example, equal identifiers whose PatientId texts differ count as changed only
            // under ComparePatientIds.
            return compare != GlobalPatientCompare.IgnorePatientIds && oPatientId.PatientId != cPatientId.PatientId;
        }
    
        /// <summary>
        /// Copies the filter flag onto the patient object itself, then asks the store for studies.
        /// </summary>
        private void RequestCurrentAndPriorStudies(Patient patient)
        {
            // Specifies whether the GUI has a filter window checked or unchecked for Prior Studies window.
            patient.FilterPriorStudies = FilterPriorStudies;
            // Enterprise search needs both site enablement and enterprise configuration.
            // Auto-search comes from a user preference that defaults to false.
            TaskDataStore.RequestCurrentAndPriorStudies(patient, 
                ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled && EnterpriseUtilities.IsEnterpriseConfigured,
                UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxTextAreaSticky", "TextAreaAutoSearchEnterpriseForStudies", false, false));
        }

        /// <summary>
        /// Forces both enterprise flags on for the shown patient.
        /// </summary>
        public void RequestCurrentAndPriorStudiesEnterprise()
        {
            ShownPatientInfo.FilterPriorStudies = FilterPriorStudies;
            TaskDataStore.RequestCurrentAndPriorStudies(ShownPatientInfo, true, true);
        }

        /// <summary>
        /// Does nothing when no patient is shown. Both enterprise flags are off.
        /// </summary>
        public void RequestCurrentAndPriorStudies()
        {
            if (ShownPatientInfo == null) return;
            // Specifies whether the GUI has a filter window checked or unchecked for Prior Studies window.
            ShownPatientInfo.FilterPriorStudies = FilterPriorStudies;
            TaskDataStore.RequestCurrentAndPriorStudies(ShownPatientInfo, false, false);
        }
        
        /// <summary>
        /// Retrieve all unique  'study - external system type - external system description' categorical keys.
        /// </summary>
        /// <returns>all unique  'study - external system type - external system description' categorical keys.</returns>
        public ObjectLinkCategory[] RequestObjectLinkCategoriesForStudy()
        {
            return TaskDataStore.RequestObjectLinkCategoriesForStudy();

        }

        /// <summary>
        /// Retrieve all unique 'request - external system type - external system description' categorical keys
        /// </summary>
        public ObjectLinkCategory[] RequestObjectLinkCategoriesForRequest()
        {
            return TaskDataStore.RequestObjectLinkCategoriesForRequest();
        }

        /// <summary>
        /// Requeries those commands in the arrayList
        /// </summary>
        /// <param name="commandsToRequery">a list requery commands as defined in the TaskDataStore </param>
        public void RequerySources(ArrayList commandsToRequery)
        {
            // The commands are passed as given; their format is defined by the store.
            TaskDataStore.RequerySources(commandsToRequery);
        }

        /// <summary>
        /// Store lists are never published with clearance, so StudyList is published after each
        /// merge or replace.
        /// </summary>
        private void TaskDataStore_StudiesForPatientLoaded(object obj, StudiesForPatientLoadedEventArgs args)
        {
            SetShownCurrentAndPriorStudies(args.StudiesForPatient, false);
        }
        #endregion

        #region set/save data 

        /// <summary>
        /// Identifies a shown data item, which has enough info to get and update underlying data.
        /// </summary>
        public class TaskPropertyInfo
        {
            /// <summary>
            /// Says which shown object holds the value; PropertyPath names the value within it.
            /// </summary>
            public SourceObjects SourceObject;
            public string PropertyPath;

            public TaskPropertyInfo(SourceObjects sourceObject, string propPath)
            {
                this.SourceObject = sourceObject;
                this.PropertyPath = propPath;
            }

            /// <summary>
            /// Enum.Parse here is case-sensitive and throws ArgumentException for a name that is
            /// not a SourceObjects member.
            /// </summary>
            public TaskPropertyInfo(string sourceObjectName, string propPath)
            {
                this.SourceObject = (SourceObjects)Enum.Parse(typeof(SourceObjects), sourceObjectName);
                this.PropertyPath = propPath;
            }

            /// <summary>
            /// For example, a StudyInfo source with an empty or null path gives
            /// "StudyInfo.{empty}".
            /// </summary>
            public override string ToString()
            {
                if (!string.IsNullOrEmpty(PropertyPath))
                {
                    return SourceObject.ToString() + "." + PropertyPath;
                }
                return SourceObject.ToString() + ".{empty}";
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                // An exact type match is required, so instances of different types are never
                // equal.
                if (GetType() != obj.GetType())
                {
                    return false;
                }

                TaskPropertyInfo item = (TaskPropertyInfo)obj;

                if (SourceObject != item.SourceObject)
                {
                    return false;
                }

                // String equality is ordinal and case-sensitive, so paths that differ only in case
                // are not equal.
                return PropertyPath == item.PropertyPath;


            }

            /// <summary>
            /// Derived from ToString, so equal instances hash alike. A null path and an empty path
            /// hash alike but are not equal.
            /// </summary>
            public override int GetHashCode()
            {
                return ToString().GetHashCode();
            }

            /// <summary>
            /// These converters parse case-insensitively and throw ArgumentException when the path
            /// names no member of the enum.
            /// </summary>
            public PatientProperty PropertyPathAsPatientProperty
            {
                get
                {
                    return (PatientProperty)Enum.Parse(typeof(PatientProperty), PropertyPath, true);
                }
            }

            public OrderProperty PropertyPathAsOrderProperty
            {
                get
                {
                    return (OrderProperty)Enum.Parse(typeof(OrderProperty), PropertyPath, true);
                }
            }

            public StudyProperty PropertyPathAsStudyProperty
            {
                get
                {
                    return (StudyProperty)Enum.Parse(typeof(StudyProperty), PropertyPath, true);
                }
            }

            public ReportProperty PropertyPathAsReportProperty
            {
                get
                {
                    return (ReportProperty)Enum.Parse(typeof(ReportProperty), PropertyPath, true);
                }
            }
        }

        /// <summary>
        /// Selects which Shown* object a TaskPropertyInfo reads or writes.
        /// </summary>
        public enum SourceObjects
        {
            StudyInfo,
            OrderInfo,
            PatientInfo,
            ReportInfo
        }

        public enum PossibleNameTypes
        {
            Ideographic,
            Phonetic,
            SingleByte
        }

        /// <summary>
        /// Reads from whichever object is shown now, so the result follows the current selection.
        /// </summary>
        public object GetProperty(TaskPropertyInfo propInfo)
        {
            switch (propInfo.SourceObject)
            {
                case SourceObjects.StudyInfo:
                    return TaskDataUtil.GetProperty(ShownStudyInfo, propInfo.PropertyPath);

                case SourceObjects.OrderInfo:
                    return TaskDataUtil.GetProperty(ShownOrderInfo, propInfo.PropertyPath);

                case SourceObjects.PatientInfo:
                    return TaskDataUtil.GetProperty(ShownPatientInfo, propInfo.PropertyPath);

                case SourceObjects.ReportInfo:
                    return TaskDataUtil.GetProperty(ShownReportInfo, propInfo.PropertyPath);

                // Only reachable with a value outside the enum, for example one produced by a
                // cast.
                default:
                    log.ErrorFormat("{0}Unexpected sourceObject value of {1} returning null", "GetProperty: ", propInfo.SourceObject.ToString());
                    return null;
            }
        }

        /// <summary>
        /// Changes the shown object in memory only and publishes when TaskDataUtil reports a
        /// change. PersistProperty is what writes the value back through the store. A value outside
        /// the enum does nothing.
        /// </summary>
        public void SetProperty(TaskPropertyInfo propInfo, object newValue)
        {
            switch (propInfo.SourceObject)
            {
                case SourceObjects.StudyInfo:
                    if (TaskDataUtil.SetProperty(ShownStudyInfo, propInfo.PropertyPath, propInfo.SourceObject, newValue))
                    {
                        PublishModification(TextAreaItem.StudyInfo);
                    }
                    break;

                case SourceObjects.OrderInfo:
                    if (TaskDataUtil.SetProperty(ShownOrderInfo, propInfo.PropertyPath, propInfo.SourceObject, newValue))
                    {
                        PublishModification(TextAreaItem.OrderInfo);
                    }
                    break;

                case SourceObjects.PatientInfo:
                    if (TaskDataUtil.SetProperty(ShownPatientInfo, propInfo.PropertyPath, propInfo.SourceObject, newValue))
                    {
                        PublishModification(TextAreaItem.PatientInfo);
                    }
                    break;

                case SourceObjects.ReportInfo:
                    if (TaskDataUtil.SetProperty(ShownReportInfo, propInfo.PropertyPath, propInfo.SourceObject, newValue))
                    {
                        PublishModification(TextAreaItem.ReportInfo);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the current in-memory value of the shown object for that path. A value outside
        /// the enum does nothing.
        /// </summary>
        public void PersistProperty(TaskPropertyInfo propInfo)
        {
            switch (propInfo.SourceObject)
            {
                case SourceObjects.StudyInfo:
                    PersistStudyProperty(propInfo.PropertyPath);
                    break;

                case SourceObjects.OrderInfo:
                    PersistOrderProperty(propInfo.PropertyPath);
                    break;

                case SourceObjects.PatientInfo:
                    PersistPatientProperty(propInfo.PropertyPath);
                    break;

                case SourceObjects.ReportInfo:
                    PersistReportProperty(propInfo.PropertyPath);
                    break;
            }
        }

        /// <summary>
        /// The overloads below persist an explicitly passed StudyInfo instead of the shown one; the
        /// three-argument form also passes a context to the store.
        /// </summary>
        public void PersistStudyProperty(string propPath)
        {
            TaskDataStore.PersistStudyProperty(ShownStudyInfo, propPath);
        }

        public void PersistStudyProperty(string propPath, StudyInfo studyInfo)
        {
            TaskDataStore.PersistStudyProperty(studyInfo, propPath);
        }

        public void PersistStudyProperty(string propPath, StudyInfo studyInfo, object context)
        {
            TaskDataStore.PersistStudyProperty(studyInfo, propPath, context);
        }

        public void PersistOrderProperty(string propPath)
        {
            TaskDataStore.PersistOrderProperty(ShownOrderInfo, propPath);
        }

        public void PersistPatientProperty(string propPath)
        {
            TaskDataStore.PersistPatientProperty(ShownPatientInfo, propPath);
        }

        public void PersistReportProperty(string propPath)
        {
            TaskDataStore.PersistReportProperty(ShownReportInfo, propPath);
        }

        #endregion set/save

        #region Flags
        /// <summary>
        /// DataRetrieved is a public delegate field, not an event, so any caller can invoke it, and
        /// assigning with = replaces earlier handlers.
        /// </summary>
        public delegate void DataRetrievedDelegate();
        public DataRetrievedDelegate DataRetrieved;

        /// <summary>
        /// True when all data are retrieved.
        /// 
        /// </summary>
        /// <remarks>
        /// This is primarily intended for automation scripts.
        /// </remarks>
        private void TaskDataStore_RequestCompleted()
        {
            // Handler for the store's RequestCompleted. It raises DataRetrieved, then writes the
            // performance 'init end' entries for study work-list items.
            if (DataRetrieved != null)
            {
                DataRetrieved();
            }
            // Reads the singleton's WorkListItem, which is this object in normal use.
            if (Instance.WorkListItem is PacsStudy)
            {
                PacsStudy workListItem = Instance.WorkListItem as PacsStudy;
                PacsStudy workListItemFromCache = null;
                if (PacsStudyCache.GetInstance().Contains(workListItem.GlobalStudyId))
                {
                    workListItemFromCache = PacsStudyCache.GetInstance().GetPacsStudy(workListItem.GlobalStudyId);
                }
                // Attributes come from the cached study. "Not available, study not in cache" is
                // logged when the study is not cached.
                if (ClientPerformanceLogger.IsEnabled()) 
                {
                    var outputWorkListItem = "Not available, study not in cache";
                    if (workListItemFromCache != null)
                    {
                        outputWorkListItem = string.Format("modality={0};numberOfImagesInStudy={1};study_uid={2}", workListItemFromCache.Modality, workListItemFromCache.Attributes["study.num_images"], workListItemFromCache.Attributes["study.study_uid"]);
 
                    }

                    using (Timestamp ts = new Timestamp())
                    {
                        ClientPerformanceLogger.TextAreaInitEnd(ts, outputWorkListItem);
                        ClientPerformanceLogger.LogOpenStudyEnd(ts, outputWorkListItem);
                    }
                }
            }
        }
        
        #endregion Flags

        #region Studylist access

        /// <summary>
        /// Matches StudyInfo.ID.IdText and skips entries without StudyInfo or ID. The ref overloads
        /// leave their arguments untouched when nothing matches.
        /// </summary>
        public bool StudyListContains(string studyUid)
        {
            if (ShownCurrentAndPriorStudies != null)
            {
                foreach (StudyListItem item in ShownCurrentAndPriorStudies)
                {
                    if (item.StudyInfo != null)
                    {
                        if (item.StudyInfo.ID != null)
                        {
                            if (item.StudyInfo.ID.IdText == studyUid)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public bool StudyListContains(string studyUid, ref string aeTitle)
        {
            if (ShownCurrentAndPriorStudies != null)
            {
                foreach (StudyListItem item in ShownCurrentAndPriorStudies)
                {
                    if (item.StudyInfo != null)
                    {
                        if (item.StudyInfo.ID != null)
                        {
                            if (item.StudyInfo.ID.IdText == studyUid)
                            {
                                aeTitle = item.StudyInfo.AETitle;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public bool StudyListContains(string studyUid, ref bool isReport, ref string aeTitle)
        {
            if (ShownCurrentAndPriorStudies != null)
            {
                foreach (StudyListItem item in ShownCurrentAndPriorStudies)
                {
                    if (item.StudyInfo != null)
                    {
                        if (item.StudyInfo.ID != null)
                        {
                            if (item.StudyInfo.ID.IdText == studyUid)
                            {
                                isReport = item.IsReport;
                                aeTitle = item.StudyInfo.AETitle;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        #endregion
        #endregion Pull-through accessors

        private void TaskDataStore_StartSearch(object sender, EventArgs e)
        {
            if (this.StartSearch != null)
            {
                this.StartSearch(sender, e);
            }
        }

        private void TaskDataStore_StopSearch(object sender, EventArgs e)
        {
            if (this.StopSearch != null)
            {
                this.StopSearch(sender, e);
            }
        }

        /// <summary>
        /// Clears the listed subscribers and DataRetrieved, then disposes the store and forgets it.
        /// A second call only clears the already-null fields again.
        /// </summary>
        public void Dispose()
        {
            DataRetrieved = null;
            studyPriorityUpdated = null;
            currentStudiesUpdated = null;
            updateGuiStatus = null;
            enterpriseSearchStatus = null;
            enterpriseStudyCount = null;
            StartSearch = null;
            StopSearch = null;
            ShownDataModified = null;
            ShownDataCleared = null;
            updateReportCount = null;
            activateReport = null;
            // Disposing the store also ends the store subscriptions made in the constructor.
            if (TaskDataStore != null)
            {
                TaskDataStore.Dispose();
                TaskDataStore = null;
            }
        }

        private void TaskDataStore_studyPriorityUpdated(object sender, PacsStudy study, StudyPriority priority)
        {
            if (studyPriorityUpdated != null)
            {
                studyPriorityUpdated(sender, study, priority);
            }
        }

        #region Thread safety command blocking

        /// <summary>
        /// Enables a calling thread to find out whether a request is in progress from main TaskDataStore thread
        /// </summary>
        /// <param name="requesting"></param>
        private void TaskDataStore_RequestingCurrentStudies(bool requesting)
        {
            // Called by the store before and after it gathers current studies. It governs merging
            // in SetShownCurrentAndPriorStudies and clearing in SetFromStudyListItem.
            this._requestInProgress = requesting;
        }
        #endregion

        #region Enterprise view

        private void TaskDataStore_enterpriseSearchStatus(ArrayList commands, bool errorsOccurred)
        {
            if (enterpriseSearchStatus != null)
            {
                enterpriseSearchStatus(commands, errorsOccurred);
            }
        }

        private void TaskDataStore_enterpriseStudyCount(int enterpriseStudies)
        {
            if (enterpriseStudyCount != null)
            {
                enterpriseStudyCount(enterpriseStudies);
            }
        }

        #endregion

        /// <summary>
        /// Replaces the first shown entry with the given GlobalStudyId.StudyUid by a local copy
        /// fetched synchronously from the store. Nothing changes when no entry matches or no local
        /// copy is found.
        /// </summary>
        public void ReplaceRemoteStudy(string currentStudyUid)
        {
                StudyListItem entStudy = null;
                log.Info("ReplaceRemoteStudy: Attempting to remove a remote copy of a study to replace with a newly arrived local copy.");
                foreach (StudyListItem study in ShownCurrentAndPriorStudies)
                {
                    if (study.StudyInfo.GlobalStudyId.StudyUid == currentStudyUid)
                    {
                        log.Info("ReplaceRemoteStudy: Found existing copy of study, removing it.");
                        entStudy = study;
                        break;
                    }
                }
                if (entStudy != null)
                {

                    // Fetched before removing the old entry, so a failed fetch leaves the remote
                    // entry in place.
                    StudyInfo studyInfo = TaskDataStore.RequestStudyInfoNow(currentStudyUid);
                    if (studyInfo != null)
                    {
                        log.Info("ReplaceRemoteStudy: Successfully fetched local study for UID: " + currentStudyUid);
                        // The new entry is appended at the end, so the study's position in the
                        // list changes. Only currentStudiesUpdated announces it.
                        ShownCurrentAndPriorStudies.Remove(entStudy);                       
                        ShownCurrentAndPriorStudies.Add(new StudyListItem(studyInfo));

                        if (currentStudiesUpdated != null)
                        {
                            currentStudiesUpdated();
                        }
                    }
                    else
                    {
                        log.Info("ReplaceRemoteStudy: Could not find local instance of study for UID: " + currentStudyUid);
                    }

                }
                else
                {
                    log.Info("ReplaceRemoteStudy: No exisiting copy of the study found in the study list.");
                }
        }


        #region dictation and report

        /// <summary>
        /// Save a new dictation
        /// </summary>
        /// <param name="examKeys">Keys of exams that will be linked to this dictation, may not be null</param>
        /// <param name="dictationInfo">dictation body, voice clip, and device type, must not be null</param>
        /// <param name="newStatus">Status of dictation</param>
        /// <param name="authorKey">Author of dictation</param>
        /// <param name="templateKey">Template used for dictation</param>
        /// <param name="isPreliminary">New report should be preliminary</param> 
        /// <param name="reviewerKey">Reviewer</param> 
        /// <param name="abnormalFlagCode">Abnormal flag</param> 
        /// <returns>status, dictation key and (if applicable) report key, see Dictation for error status</returns>
        public ReportEditResult SaveNewDictation(
            int[] examKeys,
            DictationInfo dictationInfo,
            string newStatus,
            int authorKey,
            int templateKey,
            bool isPreliminary,
            int reviewerKey,
            string abnormalFlagCode)
        {
            // Stamps the caller's DictationInfo object itself with this machine and the TEXTAREA
            // application before the first save.
            dictationInfo.LastDictatingWorkstation = Environment.MachineName;
            dictationInfo.Application = "TEXTAREA";

            // Only DictationSaveToDiskError leads to a prompt; every other result code is returned
            // at once.
            ReportEditResult rer = TaskDataStore.SaveNewDictation(
                examKeys,
                dictationInfo,
                newStatus,
                authorKey,
                templateKey,
                isPreliminary,
                reviewerKey,
                abnormalFlagCode);

            // ask to retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                // Each Yes resends the same arguments. No returns the last failing result. The
                // loop ends as soon as a save returns another code.
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(
                            ViewRegistry.Instance.ApplicationForm,
                            LR.GetString("LR_ERROR_DO_RETRY"),
                            LR.GetString("LR_ERROR"),
                            GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.SaveNewDictation(
                            examKeys,
                            dictationInfo,
                            newStatus,
                            authorKey,
                            templateKey,
                            isPreliminary,
                            reviewerKey,
                            abnormalFlagCode);
                    }
                    else
                    {
                        retry = false;
                    }
                }

            }

            return rer;
        }

        /// <summary>
        /// Previously introduced for more multiple properties update feature for a dictation object
        /// </summary>
        /// <param name="dictationKey">The key of the dictation to be updated</param>
        /// <param name="priority">priority</param>
        /// <param name="typist">Typist</param>
        /// <param name="dictationBodies">the dictationbodies</param>
        /// <param name="isPreliminary"></param>
        /// <param name="dictMode"></param>
        /// <param name="recogDate"></param>
        /// <param name="waveLength"></param>
        /// <returns></returns>
        public ReportEditResult EditDictation(int dictationKey, string newStatus, int priority, int typist, DictationBody[] dictationBodies, bool isPreliminary, int reviewerKey, DictationMode dictMode, DateTime recogDate, int waveLength)
        {
            // The workstation name is passed along with every attempt; the retry works as in
            // SaveNewDictation.
            ReportEditResult rer = TaskDataStore.EditDictation(dictationKey, newStatus, priority, typist, dictationBodies, isPreliminary, Environment.MachineName, reviewerKey, dictMode, recogDate, waveLength);

            // ask retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.EditDictation(dictationKey, newStatus, priority, typist, dictationBodies, isPreliminary, Environment.MachineName, reviewerKey, dictMode, recogDate, waveLength);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return rer;
        }

        /// <summary>
        /// marks a dictation as imported for recogntion 
        /// </summary>
        /// <param name="DictationKey">The key of the dictation to be updated</param>
        ///<returns>ReportEditResultCode.DictationStatusUpdated on success, another ReportEditResultCode on failure.</returns>
        public ReportEditResultCode MarkDictationImportedForRecognition(int DictationKey)
        {
            //user can retry until sucsessfull message or they click cancel.
            ReportEditResultCode result = ReportEditResultCode.DictationSaveToDiskError;
            // Unlike the other retry loops, any result other than DictationStatusUpdated prompts.
            // Answering No returns that failing code. The initial value is always overwritten by
            // the first call.
            bool retry = true;
            while (retry)
            {
                result = TaskDataStore.MarkDictationImportedForRecognition(DictationKey);

                if (result == ReportEditResultCode.DictationStatusUpdated)
                    retry = false;
                else if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                    String.Format("{0} {1}", LR.GetString("LR_ERROR_UPDATE_SUBMITTED_DICTATION"),
                    LR.GetString("LR_ASK_RETRY")), LR.GetString("LR_ERROR"),
                    GenericDialog.GenericDialogButtons.YesNo)
                    == GenericDialog.GenericDialogResult.No)
                {
                    retry = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Cancels the dictation/report editing session including the unlocking.
        /// </summary>
        /// <param name="DictationKey">The key of the dictation to be cancelled</param>
        public ReportEditResult CancelEditDictation(int DictationKey)
        {
            // No retry prompt; the store's result is returned directly.
            ReportEditResult rer = TaskDataStore.CancelEditDictation(DictationKey);
            return rer;
        }

        /// <summary>
        /// Edit a report without a dictation
        /// </summary>
        /// <param name="examKeys">Keys of examinations to be linked to report. Must contain at least one key.</param>
        /// <param name="reportDetails">Report details</param>
        /// <returns>status, report key, if successful</returns>
        public ReportEditResult MakeNewReport(int[] examKeys, ZenlaDex.Clinical.Data.Report.ReportDetailsContainer reportDetails)
        {
            // Sent with this machine's name and TEXTAREA. It is retried only on
            // DictationSaveToDiskError.
            ReportEditResult rer = TaskDataStore.MakeNewReport(examKeys, reportDetails, Environment.MachineName, "TEXTAREA");

            // ask retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.MakeNewReport(examKeys, reportDetails, Environment.MachineName, "TEXTAREA");
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return rer;
        }

        public ReportEditResult EditReportAndDictation(EditReportAndDictationParams editReportAndDictationParams)
        {
            // Three result codes can be retried, and each shows its own message.
            ReportEditResult rer = TaskDataStore.EditReportAndDictation(editReportAndDictationParams);

            // ask retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError
                || rer.resultCode == ReportEditResultCode.TableSpaceFullError
                || rer.resultCode == ReportEditResultCode.SaveEmptyDictationBodyError)
            {
                bool retry = true;
                while (retry && (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError
                        || rer.resultCode == ReportEditResultCode.TableSpaceFullError
                        || rer.resultCode == ReportEditResultCode.SaveEmptyDictationBodyError))
                {
                    string displayText;
                    switch (rer.resultCode)
                    {
                        case ReportEditResultCode.TableSpaceFullError:
                            displayText = LR.GetString("LR_ERROR_TABLE_SPACE_DO_RETRY");
                            break;
                        case ReportEditResultCode.SaveEmptyDictationBodyError:
                            displayText = LR.GetString("LR_ERROR_SAVE_DICTATION_DO_RETRY");
                            break;
                        default:
                            displayText = LR.GetString("LR_ERROR_DO_RETRY");
                            break;
                    }
                    // With the background sign-off application, or with no application form, no
                    // dialog is shown and the first failing result is returned. The dialog is only
                    // evaluated when both earlier conditions hold.
                    if (editReportAndDictationParams.Application != BACKGROUND_SIGNOFF_APPLICATION &&
                        ViewRegistry.Instance.ApplicationForm != null &&
                        GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, displayText,
                        LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.EditReportAndDictation(editReportAndDictationParams);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return rer;
        }

        public void ChangeReportReviewer(int reportKey, int reviewerKey)
        {
            // The store result, if any, is not used, and no retry is offered.
            string workstation = Environment.MachineName;
            TaskDataStore.ChangeReportReviewer(reportKey, reviewerKey, workstation, null);
        }



        /// <summary>
        /// Change the properties of the dictation (also status and priority)
        /// </summary>
        /// <param name="dictationKey">dictation key of the dictation to be updated</param>
        /// <param name="examKeys">New list of exam-keys for the dictation</param>
        /// <param name="dictationInfo">New dictation properties</param>
        ///<returns>status</returns>
        public ReportEditResult EditDictationProperties(int dictationKey, int[] examKeys, DictationInfo dictationInfo, string lastChangeDateTime)
        {
            string workstationName = Environment.MachineName;
            // Sent with this machine's name, TEXTAREA and the caller's last change time. It is
            // retried only on DictationSaveToDiskError.
            ReportEditResult rer = TaskDataStore.EditDictationProperties(dictationKey, examKeys, dictationInfo, workstationName, "TEXTAREA", lastChangeDateTime);

            // ask to retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.EditDictationProperties(dictationKey, examKeys, dictationInfo, workstationName, "TEXTAREA", lastChangeDateTime);
                    }
                    else
                    {
                        retry = false;
                    }
                }

            }

            return rer;
        }

        /// <summary>
        /// Updates the properties of a report and any associated exams.
        /// The action that saves the report without a dictation
        /// </summary>
        /// <param name="reportKey">The key of the report to be updated</param>
        /// <param name="examKeys">Keys of examinations to be linked to report. Must contain at least one key.</param>
        /// <param name="reportDetails">Report details</param>
        /// <returns>status</returns>
        public ReportEditResult EditReportProperties(int reportKey, int[] examKeys, ZenlaDex.Clinical.Data.Report.ReportDetailsContainer reportDetails, string LastChangeDateTime)
        {
           
            string workstationName = Environment.MachineName;
            // Retries the same three codes as EditReportAndDictation, but always shows the dialog,
            // with no background-application check.
            ReportEditResult rer = TaskDataStore.EditReportProperties(reportKey, examKeys, reportDetails, workstationName, "TEXTAREA", LastChangeDateTime);

            // ask to retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError
                || rer.resultCode == ReportEditResultCode.TableSpaceFullError
                || rer.resultCode == ReportEditResultCode.SaveEmptyDictationBodyError)
            {
                bool retry = true;
                while (retry && (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError
                        || rer.resultCode == ReportEditResultCode.TableSpaceFullError
                        || rer.resultCode == ReportEditResultCode.SaveEmptyDictationBodyError))
                {
                    string displayText;
                    switch (rer.resultCode)
                    {
                        case ReportEditResultCode.TableSpaceFullError:
                            displayText = LR.GetString("LR_ERROR_TABLE_SPACE_DO_RETRY");
                            break;
                        case ReportEditResultCode.SaveEmptyDictationBodyError:
                            displayText = LR.GetString("LR_ERROR_SAVE_DICTATION_DO_RETRY");
                            break;
                        default:
                            displayText = LR.GetString("LR_ERROR_DO_RETRY");
                            break;
                    }
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        displayText, LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.EditReportProperties(reportKey, examKeys, reportDetails, workstationName, "TEXTAREA", LastChangeDateTime);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return rer;
        }

        /// <summary>
        /// Comsumer can call LockDictationAndExams to lock a dictation (and all exams of which the dictation is linked to) 
        /// </summary>
        /// <param name="dictationKey">The key of the dictation to be locked</param>
        /// <returns>status</returns>
        /// <remarks>This method is part of the Dictation.Lock interface</remarks>
        public ReportEditResult LockDictationAndExams(int dictationKey, string LastChangeDateTime)
        {
            string workstationName = Environment.MachineName;
            // The lock request carries the caller's last change time, and the retry works as in
            // the other save methods.
            ReportEditResult rer = TaskDataStore.LockDictationAndExams(dictationKey, workstationName, "TEXTAREA", LastChangeDateTime);

            // ask retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.LockDictationAndExams(dictationKey, workstationName, "TEXTAREA", LastChangeDateTime);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return rer;
        }


        /// <summary>
        /// Consumer can call LockReportAndExams to lock a report/addendum (waits when locked or timed out?) 
        /// </summary>
        /// <param name="reportKey">The key of the report to be locked</param>
        /// <returns>status</returns>
        /// <remarks>On a recoverable failure, the user is asked whether to retry.</remarks>
        public ReportEditResult LockReportAndExams(int reportKey, string LastChangeDateTime)
        {
            string workstationName = Environment.MachineName;
            // Same retry as LockDictationAndExams, applied to the report key.
            ReportEditResult rer = TaskDataStore.LockReportAndExams(reportKey, workstationName, "TEXTAREA", LastChangeDateTime);

            // ask retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.LockReportAndExams(reportKey, workstationName, "TEXTAREA", LastChangeDateTime);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return rer;
        }


        public AddendumLock LockReportAndAssociatedExamsForAddendum(int reportKey, string lastChangeDateTime, DictationMode dictationMode)
        {
            string workstationName = Environment.MachineName;
            // Locking for an addendum returns an AddendumLock instead of a ReportEditResult.
            AddendumLock addendumLock = TaskDataStore.LockReportAndAssociatedExamsForAddendum(reportKey, workstationName, "TEXTAREA", lastChangeDateTime, dictationMode);

            // Only LockedFailedUnknownReason prompts; every other code is returned as it is.
            if (addendumLock.resultCode == AddendumLockResultCode.LockedFailedUnknownReason)
            {
                bool retry = true;
                while (retry && addendumLock.resultCode == AddendumLockResultCode.LockedFailedUnknownReason)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        addendumLock = TaskDataStore.LockReportAndAssociatedExamsForAddendum(reportKey, workstationName, "TEXTAREA", lastChangeDateTime, dictationMode);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return addendumLock;
        }


        public AddendumLock UnlockReportAndAssociatedExamsForAddendum(int reportKey, DictationMode dictationMode)
        {
            string workstationName = Environment.MachineName;
            // Returns the last AddendumLock after the user stops retrying or a different code
            // comes back.
            AddendumLock addendumLock = TaskDataStore.UnlockReportAndAssociatedExamsForAddendum(reportKey, workstationName, "TEXTAREA", dictationMode);

            // Only UnlockedFailedUnknownReason is retried on unlock.
            if (addendumLock.resultCode == AddendumLockResultCode.UnlockedFailedUnknownReason)
            {
                bool retry = true;
                while (retry && addendumLock.resultCode == AddendumLockResultCode.UnlockedFailedUnknownReason)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        addendumLock = TaskDataStore.UnlockReportAndAssociatedExamsForAddendum(reportKey, workstationName, "TEXTAREA", dictationMode);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }
            return addendumLock;
        }

        public void UnLockReportAndExams(string[] reportUids)
        {
            // Unlocks by report UID with no retry and no result.
            this.TaskDataStore.UnLockReportAndExams(reportUids);
        }

        /// <summary>
        /// Consumer can call LockReportAndExams to lock a report/addendum (waits when locked or timed out?) 
        /// </summary>
        /// <param name="reportKey">The key of the report to be locked</param>
        /// <returns>status</returns>
        /// <remarks>On a recoverable failure, the user is asked whether to retry.</remarks>
        public ReportEditResult LockBackgroundReportingServiceReportAndExams(int reportKey, string LastChangeDateTime, ZenlaDex.Clinical.Data.Report.ValidationMode validationMode, string studyUid, int examKey)
        {
            string workstationName = Environment.MachineName;
            // Passes the validation mode, study UID and exam key. It always shows the retry dialog
            // on DictationSaveToDiskError.
            ReportEditResult rer = TaskDataStore.LockBackgroundReportingServiceReportAndExams(reportKey, workstationName, "TEXTAREA", LastChangeDateTime, validationMode, studyUid, examKey);

            // ask retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.LockBackgroundReportingServiceReportAndExams(reportKey, workstationName, "TEXTAREA", LastChangeDateTime, validationMode, studyUid, examKey);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return rer;
        }


        /// <summary>
        /// after the a lock is entered a check is done to see if someone changed the report since the client loaded the data so the client can prompt
        /// if they quicksign a report while someone else is deleting they could delete it. service will also need to hanlde this for notification events
        /// </summary>
        /// <param name="reportKey"></param>
        /// <param name="lastChangeDateTime"></param>
        /// <returns></returns>
        public bool ReportWasChanged(int reportKey, string lastChangeDateTime)
        {
            string workStationName = Environment.MachineName;
            // The store also receives this machine's name along with the last change time.
            return TaskDataStore.ReportWasChanged(reportKey, workStationName, lastChangeDateTime);
        }

        public void UnlockBackgroundReportingServiceReportsAndExams(string[] reportUids)
        {
            TaskDataStore.UnlockBackgroundReportingServiceReportsAndExams(reportUids);
        }

        /// <summary>
        /// Consumer can call  to release the locks of a dictation (contained by the passed key parameter) and all exams of which the dictation is linked to
        /// </summary>
        /// <param name="dictationKey">The key of the dictation to be unlocked</param>
        /// <returns></returns>
        /// <remarks>This method is part of the Dictation.Lock interface.</remarks>
        public void UnLockDictationAndExams(int dictationKey, string previousStatus)
        {
            TaskDataStore.UnLockDictationAndExams(dictationKey, previousStatus);
        }

        /// <summary>
        /// Unlocks a report and all associated examinations
        /// </summary>
        /// <param name="reportKey">
        /// Key of the report to unlock
        /// </param>
        /// <returns>
        /// True on success, false on error
        /// </returns>
        public bool UnlockReport(int reportKey)
        {
            // Returns the store's success flag; there is no retry.
            return TaskDataStore.UnlockReport(reportKey);
        }

        /// <summary>
        /// Queries if either the dictation locked or the report locked
        /// </summary>
        /// <param name="dictationKey"></param>
        /// <param name="reportKey"></param>
        /// <returns></returns>
        public bool IsDictationOrReportLocked(int dictationKey, int reportKey)
        {
            return TaskDataStore.IsDictationOrReportLocked(dictationKey, reportKey);
        }

        /// <summary>
        /// Consumer can call DeleteDictation to delete the (pending) dictation 
        /// (when committed, the underlying report will be deleted)
        /// </summary>
        /// <param name="dictationKey">The key of the dictation to be deleted</param>
        public ReportEditResult DeleteDictation(int dictationKey)
        {
            // Retries only on DictationSaveToDiskError with the same key.
            ReportEditResult rer = TaskDataStore.DeleteDictation(dictationKey);

            // ask retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        rer = TaskDataStore.DeleteDictation(dictationKey);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }

            return rer;
        }

        /// <summary>
        /// Deletes a report and all exams that are connected with this report.
        /// </summary>
        /// <param name="reportKey">Key of the report to be deleted</param>
        /// <returns>status</returns>
        public ReportEditResult DeleteReport(int reportKey, bool CheckOnReportAndDictation)
        {
            ReportEditResult rer = TaskDataStore.DeleteReport(reportKey, Environment.MachineName, "TEXTAREA", CheckOnReportAndDictation);
            // ask retry if the save had a recoverable error
            if (rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
            {
                bool retry = true;
                while (retry && rer.resultCode == ReportEditResultCode.DictationSaveToDiskError)
                {
                    if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                        LR.GetString("LR_ERROR_DO_RETRY"), LR.GetString("LR_ERROR"),
                        GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Yes)
                    {
                        // A zero key is logged on retry, but the delete is still sent.
                        if (reportKey == 0)
                        {
                            log.Error("TaskData (after retry): Delete of Report with Key 0");
                        }
                        rer = TaskDataStore.DeleteReport(reportKey, Environment.MachineName, "TEXTAREA", CheckOnReportAndDictation);
                    }
                    else
                    {
                        retry = false;
                    }
                }
            }
            return rer;

        }

        public bool SaveReportComment(int reportKey, string reportComment)
        {
            // The comment is filed with the shown study's ID text, so a study must be shown when
            // this is called.
            return TaskDataStore.SaveReportComment(reportKey, reportComment, ShownStudyInfo.ID.IdText);
        }

        #endregion dictation and report

        #region Access to data accessors, that are only dependent on the TaskItemDataCollection
        /// <summary>
        /// Get all templates for the user and their types.
        /// </summary>
        /// <param name="templates">Lists of templates/items inside a tree. First level of templates, types are grouped by inheritance. Second level
        ///                         are the actual templates</param>
        /// <returns>returns false if no templates were retrieved</returns>
        public bool GetTemplatesAndTypes(ZenlaDex.Clinical.Data.Report.TemplateType templateType, string departmentCode, 
                                         out ZenlaDex.Clinical.Data.Report.ReportTemplate[] templates, 
                                         out ZenlaDex.Clinical.Data.Report.ReportTemplateType[] templateTypes,
                                         out int[][][] allLinks)
        {
            // Pass-through; the three arrays come back from the store unchanged.
            return TaskDataStore.GetTemplatesAndTypes(templateType, departmentCode, out templates, out templateTypes, out allLinks);
        }

        /// <summary>
        /// Gets the author of the current session.
        /// </summary>
        /// <param name="author">The author</param>
        /// <param name="IsResident"></param> 
        /// <param name="DepartmentCodes"> The department codes to which the author belongs</param>
        public bool GetUserAsAuthor(out PersonInfoType author, out bool IsResident, out string[] DepartmentCodes, out List<int> arrProxyFromList)
        {
            // The list exists before the store call, so callers get an empty list when the store
            // returns no proxies.
            arrProxyFromList = new List<int>();
            int[] proxyFromList;
            bool result = TaskDataStore.GetUserAsAuthor(out author, out  IsResident, out DepartmentCodes, out proxyFromList);
            // The store's array is copied entry by entry into the new list.
            if (proxyFromList != null)
            {
                foreach (int proxyKey in proxyFromList)
                {
                    arrProxyFromList.Add(proxyKey);
                }
            }
            return result;

        }

        public bool GetUserAsAuthor(out PersonInfoType author, out bool IsResident, out string[] DepartmentCodes, out int[] proxyFromList)
        {
            // Array form of the same call, returning the store's array as it is.
            return TaskDataStore.GetUserAsAuthor(out author, out  IsResident, out DepartmentCodes, out proxyFromList);
        }

	    /// <summary>
        /// Gets the reviewers
        /// </summary>
        /// <param name="DepartmentCode">Department for which to request list of reviewers</param>
        /// <param name="Reviewers">userreferences to all reviewers that are associated with the current user's department</param>
        public bool GetReviewers(string DepartmentCode, out PersonInfoType[] Reviewers)
        {
            return TaskDataStore.GetReviewers(DepartmentCode, out Reviewers);
        }

        /// <summary>
        /// Gets the abnormal flags
        /// </summary>
        /// <param name="abnormalFlags"></param>
        /// <returns></returns>
        public bool GetAbnormalFlags(out List<ZenlaDex.Clinical.Data.Report.AbnormalFlag> abnormalFlags)
        {
            return TaskDataStore.GetAbnormalFlags(out abnormalFlags);
        }

        /// <summary>
        /// Check if user is active in the hospital or is active that day (scheduled or external rotation)
        /// </summary>
        /// <returns>if user is active in the hospital or is acive that day</returns>
        public bool IsUserActiveInHospital()
        {
            return TaskDataStore.IsUserActiveInHospital();
        }

	    /// <summary>
        /// GetProceduresForServiceRequest. (needed for newly created report (without dictation))
        /// </summary>
        /// <param name="RequestKey"></param>
        /// <param name="Procedures"></param>
        /// <returns></returns>
        public bool GetProceduresForServiceRequest(int RequestKey, out StudyReportInfo[] Procedures)
        {
            return TaskDataStore.GetProceduresForServiceRequest(RequestKey, out Procedures);
        }

        /// <summary>
        /// Locks all the exams in the list
        /// </summary>
        public ReportEditResult LockExamsForDictation(int[] examKeys)
        {
            // Locking and unlocking exams for dictation pass straight to the store with no retry
            // prompt.
            return TaskDataStore.LockExamsForDictation(examKeys);
        }

        /// <summary>
        /// Unlocks all the exams in the list
        /// </summary>
        public ReportEditResult UnlockExamsForDictation(int[] examKeys)
        {
            return TaskDataStore.UnlockExamsForDictation(examKeys);
        }

        public void UpdateStudiesPartially(StudyInfo[] studies, StudyProperty[] UpdatedProperties)
        {
            // The partial update goes straight to the store; the shown StudyInfo is not
            // republished.
            TaskDataStore.UpdateStudiesPartially(studies, UpdatedProperties);
        }

        public string TranslateCode(string code, string searchType)
        {
            return TaskDataStore.TranslateCode(code, searchType);
        }

        public string GetStatusName(string status, string type)
        {
            return TaskDataStore.GetStatusName(status, type);
        }

        public void ClearRisParameterCache()
        {
            // Clears the store's RIS parameter cache; the next read of RisParameters goes to the
            // store again.
            TaskDataStore.ClearRisParameterCache();
        }

        /// <summary>
        /// Relayed only when someone listens; TaskData keeps no copy of the comments.
        /// </summary>
        private void TaskDataStore_studyCommentsUpdated(StudyInfo studyInfo, Comment[] comments)
        {
            if (studyCommentsUpdated != null)
            {
                studyCommentsUpdated(studyInfo, comments);
            }
        }

        /// <summary>
        /// Only the UID from the event args is passed on to listeners.
        /// </summary>
        private void TaskDataStore_StudyInfoLoadFailed(object obj, StudyInfoLoadFailedEventArgs args)
        {
            if (StudyInfoLoadFailed != null)
            {
                StudyInfoLoadFailed(args.StudyUID);
            }
        }

        public string GetAutoTexts(int patientKey, int reportKey, string extraParameters, string fields)
        {
            return TaskDataStore.GetAutoTexts(patientKey, reportKey, extraParameters, fields);
        }

        public string GetATextgenPkgVersion()
        {
            return TaskDataStore.GetAtextgenPkvVersion();
        }

        /// <summary>
        /// Asynchronously checks whether PP text generator license or G-force license is present.
        /// </summary>
        /// <returns>bool, as whether checking is successful or not.</returns>
        public bool CheckLicense()
        {
            return TaskDataStore.CheckLicense();
        }

        /// <summary>
        /// Change abnormal flag on report
        /// </summary>
        /// <param name="reportKey"></param>
        /// <param name="abnormalFlagCode"></param>
        /// <returns></returns>
        public ReportEditResult ChangeReportAbnormalFlag(int reportKey, string abnormalFlagCode)
        {
            // No retry prompt; the store's result is returned directly.
            string workstationName = Environment.MachineName;
            // The last change time comes from the shown report, or null when none is shown.
            return TaskDataStore.ChangeReportAbnormalFlag(reportKey, abnormalFlagCode, workstationName, ShownReportInfo == null ? null : ShownReportInfo.LastChangeDateTime);
        }

        #endregion access
    }
}
