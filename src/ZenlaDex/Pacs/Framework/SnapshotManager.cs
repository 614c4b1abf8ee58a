using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// SnapshotManager class
    /// Singleton for screens
    /// </summary>
    
    public class SnapshotManager
    {
        #region static

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Framework.SnapshotManager");

        /// <summary>
        /// Store the total distinct SnapshotManager object
        /// </summary>
        private static Hashtable instance = new Hashtable();

        /// <summary>
        /// Store current private key value is studyRef and value type is StudySnapshotList
        /// </summary>
        private static Hashtable studySnapshotListTable = new Hashtable();

        /// <summary>
        /// Delegate to allow calling outside classes to act on our events
        /// </summary>
        public delegate void SnapshotModelChangeHandler(SnapshotManager source);
        public delegate void DefaultSnapshotHandler(SnapshotManager source, bool firstApplySnapshot);
        public delegate void ShowDefaultSnapshotHandler(SnapshotManager source, bool showDefaultSnapshot);
        public delegate void SnapshotDeleteHandler(SnapshotManager source, SnapshotInfo info, bool isInUse);

        /// <summary>
        /// Event to be fired when the selected snapshot changes
        /// </summary>
        public event SnapshotModelChangeHandler SnapshotNavigate;

        /// <summary>
        /// Event to be fired to notify apply default snapshot
        /// </summary>
        public event DefaultSnapshotHandler DefaultSnapshotEvent;

        public event ShowDefaultSnapshotHandler ShowDefaultSnapshotEvent;

        /// <summary>
        /// When notify above event, will send the new SnapshotList to subscriber
        /// </summary>
        public event SnapshotModelChangeHandler SnapshotListChanged;

        /// <summary>
        /// Event to be fired when delete snapshot
        /// </summary>
        public event SnapshotDeleteHandler SnapshotDelete;
        
        /// <summary>
        /// Hide snapshot menu indicator
        /// </summary>
        private bool hideSnapshotMenu = true;

        /// <summary>
        /// StudyRef of SnapshotManager, initial value is ERROR_STUDYREF
        /// </summary>
        protected int studyRef = ERROR_STUDYREF;

        /// <summary>
        /// The value of StudyRef when an error occurs
        /// </summary>
        public const int ERROR_STUDYREF = -1;

        private SnapshotManager()
        {
        }

        /// <summary>
        /// Create a unique SnapshotManager object
        /// </summary>
        /// <param name="screenNumber"></param>
        /// <returns></returns>
        public static SnapshotManager GetInstance(int screenNumber)
        {
            log.Debug("GetInstance(): Get SnapshotManager instance for screen: " + screenNumber);
            if (screenNumber < 0) throw new IndexOutOfRangeException("ScreenNumber invalid,value = " + screenNumber);

            SnapshotManager manager;
            lock (instance)
            {
                if (!instance.ContainsKey(screenNumber))
                {
                    manager = new SnapshotManager();
                    instance.Add(screenNumber, manager);
                }
            }
            return instance[screenNumber] as SnapshotManager;
        }

        /// <summary>
        /// Directily raises a SnapshotListChangedEvent on this SnapshotManager.  This method should be
        /// used when you dont want to change the list for a particular SnapshotManager but you want
        /// to notify it to render.
        /// </summary>
        public void RaiseListChangedEvent()
        {
            log.Debug("RaiseListChangedEvent(): Firing SnapshotListChanged event.");
            if (SnapshotListChanged != null)
            {
                SnapshotListChanged(this);
            }
        }
        #endregion

        #region private

        /// <summary>
        /// Flag for rolling back to the snapshot that was associated with 
        /// a study upon opening it.  Specifically, it is used to track 
        /// what snapshot the IM was opened with so that the user can easily 
        /// roll back to the original snapshot - without going through a bunch
        /// of clicks.  It is also used to carry the default snapshot when
        /// a snapshot is applied for the first time for a presentation
        /// </summary>
        public bool rollBackOrginalSnapshotInUse = false;

        /// <summary>
        /// Current study's snapshot list
        /// </summary>
        private StudySnapshotList currentSnapshots = null;

        private bool snapshotMenuShowing = false;

        #endregion

        #region public properties

        /// <summary>
        /// Get or set RollBackOrginalSnapshotInUse which tell caller whether should rollback
        /// </summary>
        public bool RollBackOrginalSnapshotInUse
        {
            get
            {
                return this.rollBackOrginalSnapshotInUse;
            }
            set
            {
                this.rollBackOrginalSnapshotInUse = value;
            }
        }

        /// <summary>
        /// Get or set default snapshot
        /// </summary>
        private SnapshotInfo defaultSnapshot = null;
        public SnapshotInfo DefaultSnapshot
        {
            get
            {
                return this.defaultSnapshot;
            }
            set
            {
                this.defaultSnapshot = value;
            }
        }

        /// <summary>
        /// Tell whether snapshot menu show or not
        /// </summary>
        public bool SnapshotMenuShowing
        {
            get
            {
                return this.snapshotMenuShowing;
            }
            set
            {
                this.snapshotMenuShowing = value;
            }
        }

        /// <summary>
        /// Get or set studyRef
        /// </summary>
        public int StudyRef
        {
            get 
            { 
                return studyRef; 
            }
            set 
            { 
                studyRef = value; 
            }
        }

        public bool HideSnapshotMenu
        {
            get
            {
                return hideSnapshotMenu;
            }
            set
            {
                this.hideSnapshotMenu = value;
            }
        }

        /// <summary>
        /// Property to access the snapshot list currently associated with this SnapshotManager.
        /// </summary>
        public StudySnapshotList CurrentSnapshots
        {
            get
            {
                if (studyRef != ERROR_STUDYREF)
                {
                    currentSnapshots = studySnapshotListTable[studyRef] as StudySnapshotList;
                }
                return currentSnapshots;
            }
            set
            {
                #region studyRef doesn't equal to value.StudyRef

                //
                // If value is not null
                // And studyRef doesn't equal to value.StudyRef
                //
                if (value != null && studyRef != value.StudyRef)
                {
                    log.Debug("CurrentSnapshots set: StudyRef of SnapshotManager doesn't equal studyRef of new study snapshot list. StudyRef of SnapshotManager: " + studyRef + ", StudyRef of new study snapshot list: " + value.StudyRef);
                    // The manager takes the list's study only long enough to look up the selection
                    // already stored for that study, then drops back to ERROR_STUDYREF so the
                    // branch below treats this as a first assignment and adds the list only if the
                    // study is not yet stored.
                    studyRef = (int)value.StudyRef;
                    //
                    // If current studyRef has snapshot list
                    //
                    if (studySnapshotListTable[studyRef] != null)
                    {
                        // A stored list for this study carries the snapshot another screen last
                        // selected; the matching item in the incoming list becomes its current
                        // snapshot so the selection survives the list being replaced.
                        SnapshotInfo snapshotInfo = (studySnapshotListTable[studyRef] as StudySnapshotList).CurrentSnapshot;
                        //
                        // If current snapshotInfo is not null
                        //
                        if (snapshotInfo != null)
                        {
                            log.Debug("CurrentSnapshots set: New snapshotInfo. Name: " + snapshotInfo.Name + ", StudySnapshotRef: " + snapshotInfo.StudySnapshotRef + ", StudyRef: " + snapshotInfo.StudyRef);
                            //
                            // Loop snapshot list of current study
                            //
                            foreach (SnapshotInfo item in value.Snapshots)
                            {
                                log.Debug("CurrentSnapshots set: SnapshotInfo item. Name: " + item.Name + ", StudySnapshotRef: " + item.StudySnapshotRef + ", StudyRef: " + item.StudyRef);
                                //
                                // If vlaue and snapshotInfo are the same
                                //
                                if (item.CompareTo(snapshotInfo) == 0)
                                {
                                    value.CurrentSnapshot = item;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        log.Debug("CurrentSnapshots set: Study " + StudyRef + " is not in studySnapshotListTable.");
                    }
                    // Reset on purpose: with studyRef at ERROR_STUDYREF the "value is not null"
                    // branch takes its second path and adds the list only when the study has none
                    // stored, so an existing shared list is not overwritten here.
                    studyRef = ERROR_STUDYREF;
                }

                #endregion

                #region studyRef equals to value.StudyRef

                //
                // If currentSnapshots is not null
                // And value is not null
                // And studyRef equals to value.StudyRef
                //
                else if (currentSnapshots != null && value != null && studyRef == value.StudyRef)
                {
                    log.Debug("CurrentSnapshots set: StudyRef of SnapshotManager doesn't equal studyRef of new study snapshot list. StudyRef of SnapshotManager: " + studyRef + ", StudyRef of new study snapshot list: " + value.StudyRef);
                    //
                    // Loop snapshot list of current study
                    //
                    foreach (SnapshotInfo item in value.Snapshots)
                    {
                        log.Debug("CurrentSnapshots set: SnapshotInfo item. Name: " + item.Name + ", StudySnapshotRef: " + item.StudySnapshotRef + ", StudyRef: " + item.StudyRef);
                        //
                        // If currentSnapshots.CurrentSnapshot and item are the same
                        //
                        if (item.CompareTo(currentSnapshots.CurrentSnapshot) == 0)
                        {
                            value.CurrentSnapshot = item;
                            break;
                        }
                    }
                }

                #endregion

                #region value is null

                //
                // If value is null
                //
                if (value == null)
                {
                    log.Debug("CurrentSnapshots set: The new study snapshots list of current activated study is null.");
                    // A null list detaches this manager from any study; the shared table keeps its
                    // entry, so other screens on the same study are unaffected.
                    studyRef = ERROR_STUDYREF;
                }

                #endregion

                #region value is not null

                else
                {
                    log.Debug("CurrentSnapshots set: The new study snapshots list of current activated study, StudyRef of new study snapshot list: " + value.StudyRef + ", studyRef of SnapshotManager : " + studyRef);
                    // Both sides name a real study, so the table entry is refreshed whenever no
                    // list is cached or the snapshot collections differ; the assignment just above
                    // makes the first part of the test always false, leaving only those checks.
                    if (studyRef != ERROR_STUDYREF && value.StudyRef != ERROR_STUDYREF)
                    {
                        log.Debug("CurrentSnapshots set: Both studyRef and value.StudyRef are valid");
                        studyRef = (int)value.StudyRef;
                        if (studyRef != value.StudyRef || currentSnapshots == null || !currentSnapshots.Snapshots.Equals(value.Snapshots))
                        {
                            log.Debug("CurrentSnapshots set: Store new study snapshot list for study: " + studyRef);
                            studySnapshotListTable[studyRef] = value;
                        }
                    }
                    else if (studyRef == ERROR_STUDYREF && value.StudyRef != ERROR_STUDYREF)
                    {
                        log.Debug("CurrentSnapshots set: studyRef is ERROR_STUDYREF, and value.StudyRef is valid.");
                        //
                        // if e-search -> open a new studyA, there will be new study snapshot list for studyA in 
                        // snapshotManager,  but the studyRef of snapshotManger is not change, it's -1
                        //
                        studyRef = (int)value.StudyRef;
                        if (!studySnapshotListTable.ContainsKey(studyRef))
                        {
                            log.Debug("CurrentSnapshots set: Add new study snapshot list for study: " + studyRef);
                            studySnapshotListTable.Add(studyRef, value);
                        }
                    }
                }

                #endregion

                // Stored even when the table kept an older list, so this manager can briefly hold
                // a list object different from the shared one for its study.
                currentSnapshots = value;

                //
                // try to find to more managers for the same study.  This could happen if the user
                // drags an IM out of a study.  This will cause a new IM to be created and added to 
                // the Screen Manager. 
                // In this case, we want to make sure that ALL of the managers for this study are notified
                // when the snapshot list changes. 
                //
                log.Debug("CurrentSnapshots set: Starting to notify instance's snapshot menu list to update.");
                // Every screen is notified, including this one and screens on other studies, so
                // each can re-render its snapshot menu; handlers run while the setter is still on
                // the stack.
                foreach (SnapshotManager source in instance.Values)
                {
                    if (source.SnapshotListChanged != null)
                    {
                        log.Debug("CurrentSnapshots set: Firing SnapshotListChanged event. source.studyRef" + source.studyRef);
                        source.SnapshotListChanged(source);
                    }
                    else
                    {
                        log.Debug("CurrentSnapshots set: Event handler source.SnapshotListChanged is null. source.studyRef" + source.studyRef);
                    }
                }
                log.Debug("CurrentSnapshots set: Done notifying instance's snapshot menu list to update.");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// DeleteSnapshot
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool DeleteSnapshot(SnapshotInfo info)
        {
            //
            // If info is null
            //
            if (info == null)
            {
                log.Error("DeleteSnapshot():Can't delete snapshot because SnapshotInfo is null!");
                return false;
            }

            log.Debug("DeleteSnapshot():Starting to delete snapshot. SnapshotName: " + info.Name + ", StudySnapshotRef: " + info.StudySnapshotRef);

            //
            // If currentSnapshots is null
            //
            if (currentSnapshots == null)
            {
                log.Error("DeleteSnapshot():Can't delete snapshot because currentSnapshots is null. StudySnapshotRef of the snapshot to delete: " + info.StudySnapshotRef);
                return false;
            }

            //
            // If currentSnapshots doesn't includ info
            //
            if (!currentSnapshots.Snapshots.Contains(info))
            {
                log.Error("DeleteSnapshot():Can't delete snapshot because currentSnapshots doesn't include this SnapshotInfo. StudySnapshotRef ot the snapshot to delete: " + info.StudySnapshotRef);
                return false;
            }

            //
            // thrre are 2 case can into these branch, delete one snapshot or delete snapshot one by one,
            // in the second case, current snapshot will be null, so should set a default value to 
            // current snapshot.
            //
            if (currentSnapshots.Snapshots.Count == 1)
            {
                log.Debug("DeleteSnapshot():currentSnapshots.Snapshots.Count is 1.");
                currentSnapshots.CurrentSnapshot = null;
            }

            //
            // Determine whether the snapshot to delete is in use
            //
            bool isSnapshotInUse = currentSnapshots.CurrentSnapshot != null && info.XMLSnapshot.Equals(currentSnapshots.CurrentSnapshot.XMLSnapshot);
            if (isSnapshotInUse)
            {
                log.Debug("DeleteSnapshot():The snapshot is in use. SnapshotName: " + info.Name + ", StudySnapshotRef: " + info.StudySnapshotRef);
                if (currentSnapshots.Snapshots.Count > 0)
                {
                    log.Debug("DeleteSnapshot():currentSnapshots.Snapshots.Count: " + currentSnapshots.Snapshots.Count);
                    for (int i = 0; i < currentSnapshots.Snapshots.Count; i++)
                    {
                        SnapshotInfo temp = (SnapshotInfo)currentSnapshots.Snapshots[i];
                        log.Debug("DeleteSnapshot():Snapshot item. SnapshotName: " + temp.Name + ", StudySnapshotRef: " + temp.StudySnapshotRef);

                        //
                        // If it is the snapshot to delete
                        //
                        if (temp.StudySnapshotRef.Equals(info.StudySnapshotRef))
                        {
                            //
                            // If the snapshot to delete is not the last snapshot
                            // Set current to the next snapshot; Otherwise set current to the previous snapshot
                            //
                            if (currentSnapshots.Snapshots.Count - 1 < i + 1)
                            {
                                currentSnapshots.CurrentSnapshot = (SnapshotInfo)currentSnapshots.Snapshots[i - 1];
                            } 
                            else
                            {
                                currentSnapshots.CurrentSnapshot = (SnapshotInfo)currentSnapshots.Snapshots[i + 1];
                            }

                            // Screens switch to the neighbour before the list shrinks, so the
                            // deleted layout is never shown again after the list-changed event.
                            if (null != SnapshotNavigate)
                            {
                                log.Debug("DeleteSnapshot():Firing SnapshotNavigate event for snapshot " + i + " of " + currentSnapshots.Snapshots.Count);
                                SnapshotNavigate(this);
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                log.Debug("DeleteSnapshot():The snapshot is not in use. SnapshotName: " + info.Name + ", StudySnapshotRef: " + info.StudySnapshotRef);
            }

            //
            // Delete snapshot from current snapshot list
            //
            currentSnapshots.DeleteSnapshot(info);

            //
            // Notify other snapshot managers of list change
            //
            CurrentSnapshots = currentSnapshots;

            if (SnapshotListChanged != null)
            {
                log.Debug("DeleteSnapshot():Firing SnapshotListChanged event. StudySnapshotRef of the deleted snapshot: " + info.StudySnapshotRef);
                SnapshotListChanged(this);
            }
            else
            {
                log.Error("DeleteSnapshot():Event handler SnapshotListChanged is null.");
            }

            if (SnapshotDelete != null)
            {
                log.Debug("DeleteSnapshot():Firing SnapshotDelete event. isSnapshotInUse: " + isSnapshotInUse + ", info.StudySnapshotRef: " + info.StudySnapshotRef);
                // isSnapshotInUse is false when the deleted snapshot was the last one, because the
                // selection was cleared before the check.
                SnapshotDelete(this, info, isSnapshotInUse);
            }
            else
            {
                log.Error("DeleteSnapshot():Event handler SnapshotDelete is null.");
            }

            log.Debug("DeleteSnapshot():Successfully deleted snapshot. Snapshot name: " + info.Name + ", StudySnapshotRef:" + info.StudySnapshotRef);
            return true;
        }

        /// <summary>
        /// Update snapshot info, 
        /// </summary>
        /// <param name="info">Snapshot info</param>
        /// <returns>true/false</returns>
        public bool UpdateSnapshot(SnapshotInfo info)
        {
            //
            // If info is null
            //
            if (info == null)
            {
                log.Error("UpdateSnapshot(): Can't update snapshot because SnapshotInfo is null.");
                return false;
            }

            //
            // If currentSnapshots is null
            //
            if (currentSnapshots == null)
            {
                log.Error("UpdateSnapshot(): Can't update snapshot because currentSnapshots is null.");
                return false;
            }

            log.Debug("UpdateSnapshot(): Starting to update snapshot. SnapshotName: " + info.Name + ", StudySnapshotRef: " + info.StudySnapshotRef);

            //
            // Update snapshot in current snapshot list
            //
            currentSnapshots.UpdateSnapshot(info);

            //
            // Notify other snapshot managers of list change
            //
            CurrentSnapshots = currentSnapshots;

            if (SnapshotListChanged != null)
            {
                log.Debug("UpdateSnapshot(): Firing SnapshotListChanged event. StudySnapshotRef of updated snapshot: " + info.StudySnapshotRef);
                SnapshotListChanged(this);
            }
            else
            {
                log.Error("UpdateSnapshot(): Event handler SnapshotListChanged is null.");
            }

            log.Debug("UpdateSnapshot(): Successfully updated snapshot. SnapshotName: " + info.Name + ", StudySnapshotRef: " + info.StudySnapshotRef);
            return true;
        }

        /// <summary>
        /// AddSnapshot
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool AddSnapshot(SnapshotInfo info)
        {
            //
            // If info is null
            //
            if (info == null)
            {
                log.Error("AddSnapshot(): Can't add snapshot because SnapshotInfo is null!");
                return false;
            }

            log.Debug("AddSnapshot(): Starting to add snapshot. SnapshotName: " + info.Name + ", StudySnapshotRef: " + info.StudySnapshotRef);

            if (currentSnapshots == null)
            {
                log.Debug("AddSnapshot(): No current snapshots. Setting the new snapshot to current snapshot.");
                // With no list yet, the new list is built from the snapshot's own study and
                // assigned through the setter, which registers it in the shared table and notifies
                // all screens; the current snapshot is not set explicitly here.
                StudySnapshotList tempSnapshotList = new StudySnapshotList(info.StudyRef);
                tempSnapshotList.AddSnapshot(info);

                CurrentSnapshots = tempSnapshotList;
            }
            else
            {
                // A snapshot can only join the list of its own study; a mismatch is rejected
                // rather than moving the manager to another study.
                if (!info.StudyRef.Equals(currentSnapshots.StudyRef))
                {
                    log.Error("AddSnapshot(): Can not add a snapshot to a different study. info.StudyRef: " + info.StudyRef + ", currentSnapshots.StudyRef: " + currentSnapshots.StudyRef);
                    return false;
                }

                currentSnapshots.AddSnapshot(info);

                // set all as null first
                foreach (SnapshotManager source in instance.Values)
                {
                    log.Debug("AddSnapshot(): source.StudyRef: " + source.StudyRef);
                    // Managers on ERROR_STUDYREF have no table entry, so they are skipped.
                    if (source.StudyRef != ERROR_STUDYREF)
                    {
                        log.Debug("AddSnapshot(): source.StudyRef is not ERROR_STUDYREF.");
                        StudySnapshotList tempCurrentSnapshots = studySnapshotListTable[source.StudyRef] as StudySnapshotList;
                        if (tempCurrentSnapshots != null)
                        {
                            tempCurrentSnapshots.CurrentSnapshot = null;
                        }
                    }
                }
                // set current snapshot
                currentSnapshots.CurrentSnapshot = info;

                if (SnapshotListChanged != null)
                {
                    log.Debug("AddSnapshot(): Firing SnapshotListChanged event. StudySnapshotRef of the added snapshot: " + info.StudySnapshotRef);
                    SnapshotListChanged(this);
                }
                else
                {
                    log.Error("AddSnapshot(): Event handler SnapshotListChanged is null.");
                }
                //
                // since they share the same reference (model), renders the thumbnails 
                // for all the other snapshot managers
                //
                NotifyOtherInstanceSnapshotListChanged();
            }

            log.Debug("AddSnapshot(): Snapshot successfully added. StudySnapshotRef of the added snapshot: " + info.StudySnapshotRef);
            return true;
        }

        /// <summary>
        /// Set and obtain snapshot in use
        /// </summary>
        public SnapshotInfo SnapshotInUse
        {
            get
            {
                if (currentSnapshots != null)
                {
                    return currentSnapshots.CurrentSnapshot;
                }
                return null;
            }
            set
            {
                //
                // If currentSnapshots is not null
                //
                if (currentSnapshots != null)
                {
                    // The log text says null but this branch runs only when currentSnapshots is
                    // not null; with no list, setting SnapshotInUse is ignored entirely.
                    log.Debug("SnapshotInUse set: currentSnapshots is null.");
                    // Captured before the events fire, since handlers could change this manager's
                    // study while navigating.
                    int currentStudyRef = this.studyRef;
                    currentSnapshots.CurrentSnapshot = value;

                    //
                    // If the new SnapshotInUse is not null
                    //
                    if (value != null)
                    {
                        log.Debug("SnapshotInUse set: The new SnapshotInUse is not null. StudySnapshotRef: " + value.StudySnapshotRef);
                        // Navigation is signalled only for a real selection; clearing to null
                        // changes the model silently.
                        if (null != SnapshotNavigate)
                        {
                            log.Debug("SnapshotInUse set: Firing SnapshotNavigate event.");
                            SnapshotNavigate(this);
                        }
                        else
                        {
                            log.Error("SnapshotInUse set: Event handler SnapshotNavigate is null.");
                        }
                    }

                    //
                    // set all as null first
                    //
                    log.Debug("SnapshotInUse set: Starting to clear all current snapshot loop started.");
                    // Screens on other studies lose their selection; screens on the same study
                    // receive the new one, keeping a single current snapshot workstation-wide.
                    foreach (SnapshotManager source in instance.Values)
                    {
                        log.Debug("SnapshotInUse set: StudyRef of snapshot manager is: " + source.StudyRef + "; Current StudyRef: " + currentStudyRef);
                        if (source.StudyRef != ERROR_STUDYREF)
                        {
                            log.Debug("SnapshotInUse set: source.StudyRef is not ERROR_STUDYREF. source.StudyRef: " + source.StudyRef);
                            if (currentStudyRef != source.StudyRef)
                            {
                                log.Debug("SnapshotInUse set: source.StudyRef: " + source.StudyRef + ", currentStudyRef: " + currentStudyRef);
                                // This manager's own study is handled by the else branch, since
                                // its studyRef equals currentStudyRef unless a handler changed it.
                                if (!this.Equals(source))
                                {
                                    StudySnapshotList tempCurrentSnapshots = studySnapshotListTable[source.StudyRef] as StudySnapshotList;
                                    if (tempCurrentSnapshots != null)
                                    {
                                        tempCurrentSnapshots.CurrentSnapshot = null;
                                    }
                                }
                            }
                            else
                            {
                                log.Debug("SnapshotInUse set: source.StudyRef equals to currentStudyRef. currentStudyRef: " + currentStudyRef);
                                StudySnapshotList tempCurrentSnapshots = studySnapshotListTable[source.StudyRef] as StudySnapshotList;
                                if (tempCurrentSnapshots != null)
                                {
                                    tempCurrentSnapshots.CurrentSnapshot = value;
                                }
                            }
                        }
                    }
                    log.Debug("SnapshotInUse set: Done clearing all current snapshot loop ended.");
                }
            }
        }

        /// <summary>
        /// PrepareSnapshot
        /// </summary>
        /// <param name="snapshotXML"></param>
        /// <returns></returns>
        public static SnapshotInfo PrepareSnapshot(string snapshotXML)
        {
            // Null or empty input returns null instead of throwing, as do parse errors and
            // documents without exactly one SNAPSHOT element.
            if (snapshotXML == null || snapshotXML.Length == 0)
            {
                log.Error("PrepareSnapshot(): Can't create SnapshotInfo because invalid snapshotXML.");
                return null;
            }

            //log code
            log.Debug("PrepareSnapshot(): snapshotXML to be parsed: " + snapshotXML);

            XmlDocument doc = new XmlDocument();

            bool error = false;
            try
            {
                doc.LoadXml(snapshotXML);
            }
            catch (Exception e)
            {
                error = true;
                log.Error("PrepareSnapshot():  Unable to parse snapshot! snapshotXML: " + snapshotXML, e);
            }

            if (!error)
            {
                XmlNodeList list = doc.GetElementsByTagName("SNAPSHOT");

                // Exactly one SNAPSHOT element is required; zero elements also lands in the branch
                // logged as "multiple".
                if (list.Count == 1)
                {
                    // The name is the local creation time, e.g. "Mar 05, 3:07:09 PM", so two
                    // snapshots made in the same second share a name.
                    string name = String.Format("{0:MMM dd, h:mm:ss tt}", System.DateTime.Now);
                    string creator = LoginSessionManager.GetDefaultSession().UserName;

                    // The whole document is stored, not just the SNAPSHOT element.
                    SnapshotInfo info = new SnapshotInfo(name, creator, doc.OuterXml);
                    // The result is returned only when SnapshotInfo reports itself valid;
                    // otherwise null.
                    if (info.Valid)
                    {
                        log.Debug("PrepareSnapshot(): Return SnapshotInfo. Name:" + info.Name + ", Creator: " + info.Creator + ", PatientID: " + info.PatientID.PatientId + ", GlobalPatientID: " + info.PatientID.GlobalPatientId + ", XMLSnapshot: " + info.XMLSnapshot);
                        return info;
                    }
                    else
                    {
                        log.Error("PrepareSnapshot(): Snapshot XML can't be parsed. Snapshot XML: " + doc.OuterXml);
                        return null;
                    }
                }
                else
                {
                    log.Error("PrepareSnapshot(): Multiple SNAPSHOT elements not supported. list.Count: " + list.Count);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Update snapshot node value in snapshot XML sting
        /// </summary>
        /// <param name="snapshotXML">Snapshot XML</param>
        /// <param name="nodeName">Node name</param>
        /// <param name="nodeValue">Node value</param>
        /// <returns>Snapshot XML</returns>
        public string UpdateSnapshotXMLNode(string snapshotXML, string nodeName, string nodeValue)
        {
            if (snapshotXML == null || snapshotXML.Length == 0)
            {
                log.Error("UpdateSnapshotXMLNode(): Can't update snapshot XML node because snapshotXML is invalid!");
                return null;
            }

            if (nodeName == null || nodeName.Length == 0)
            {
                log.Error("UpdateSnapshotXMLNode(): Can't update snapshot XML node because nodeName is invalid!");
                return null;
            }

            if (nodeValue == null || nodeValue.Length == 0)
            {
                log.Error("UpdateSnapshotXMLNode(): Can't update snapshot XML node because nodeValue is invalid!");
                return null;
            }

            log.Debug("UpdateSnapshotXMLNode(): Starting to update snapshot XML node. snapshotXML: " + snapshotXML + ", nodeName: " + nodeName + ", nodeValue: " + nodeValue);
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.LoadXml(snapshotXML);
            }
            catch (Exception e)
            {
                log.Error("UpdateSnapshotXMLNode():  Unable to parse snapshot! XML: " + snapshotXML, e);
                return null;
            }

            XmlNodeList list = doc.GetElementsByTagName("SNAPSHOT");

            if (list.Count == 1)
            {
                XmlAttribute newAttribute = doc.CreateAttribute(nodeName);
                newAttribute.Value = nodeValue;
                // Removing before appending replaces an existing attribute of that name instead of
                // adding a duplicate; a missing attribute is simply added.
                list[0].Attributes.RemoveNamedItem(nodeName);
                list[0].Attributes.Append(newAttribute);

                log.Debug("UpdateSnapshotXMLNode(): Successfully updated snapshot XML node. XML: " + doc.OuterXml + ", nodeName: " + nodeName + ", nodeValue: " + nodeValue);
                return doc.OuterXml;
            }

            if (list.Count == 0)
            {
                log.Error("UpdateSnapshotXMLNode(): NO SNAPSHOT FOUND. snapshotXML: " + snapshotXML + ", nodeName: " + nodeName + ", nodeValue: " + nodeValue);
                return null;
            }

            log.Error("UpdateSnapshotXMLNode(): Multiple SNAPSHOT elements not supported. list.Count: " + list.Count + ", snapshotXML: " + snapshotXML + ", nodeName: " + nodeName + ", nodeValue: " + nodeValue);
            return null;
        }

        public enum SnapshotNavigation
        {
            PreviousSnapshot,
            NextSnapshot,
        }

        /// <summary>
        /// GetSnapshotInfo
        /// </summary>
        /// <param name="whichOne"></param>
        /// <returns></returns>
        public SnapshotInfo GetSnapshotInfo(SnapshotNavigation whichOne)
        {
            if (CurrentSnapshots == null || CurrentSnapshots.Snapshots.Count < 1)
            {
                log.Info("GetSnapshotInfo(): There are no snapshots.!");
                return null;
            }
        

            SnapshotInfo info;


            // IndexOf returns -1 when no snapshot is selected or the selected one is no longer in
            // the list.
            int index = CurrentSnapshots.Snapshots.IndexOf(this.SnapshotInUse);

            // set "currentBranchExist" to true by default.
            // if the current branch does not exist in the branches collection, then set it to false.
            bool currentBranchExist = true;

            // if the current branch does not exist in the branches collection (e.g. the current
            // branch was just deleted), then set the current branch to be the first branch in the list.
            if (index == -1)
            {
                log.Debug("GetSnapshotInfo(): SnapshotInUse doesn't exist in current snapshots.");
                currentBranchExist = false;
                index = 0;
            }

            log.Debug("GetSnapshotInfo(): whichOne: " + whichOne + ", index: " + index + ", currentBranchExist: " + currentBranchExist);
            if (whichOne == SnapshotNavigation.PreviousSnapshot)
            {
                log.Debug("GetSnapshotInfo(): Get previous snapshot.");
                // Wraps: Previous from index 0 goes to the last snapshot.
                if (currentBranchExist && index > 0)
                {
                    index--;
                }
                else
                {
                    index = CurrentSnapshots.Snapshots.Count - 1;
                }
            }
            else if (whichOne == SnapshotNavigation.NextSnapshot)
            {
                log.Debug("GetSnapshotInfo(): Get next snapshot.");
                // Wraps: Next from the last snapshot goes to index 0.
                if (currentBranchExist && index < CurrentSnapshots.Snapshots.Count - 1)
                {
                    index++;
                }
                else
                {
                    index = 0;
                }
            }

            //log code
            log.Debug("GetSnapshotInfo(): SnapshotInfo index: " + index);

            info = (SnapshotInfo)CurrentSnapshots.Snapshots[index];

            return info;
        }

        /// <summary>
        /// Clear current snapshot list, it's used in logout
        /// </summary>
        public static void ClearCurrentSnapshots()
        {
            log.Debug("ClearCurrentSnapshots(): Starting to clear current snapshots.");
            // Iterates the instance table without taking its lock, unlike GetInstance.
            foreach (SnapshotManager source in instance.Values)
            {
                if (source != null)
                {
                    log.Debug("ClearCurrentSnapshots(): Clear current snapshots for SnapshotManager. StudyRef of SnapshotManager: " + source.StudyRef);
                    source.CurrentSnapshots = null;
                }
            }
            log.Debug("ClearCurrentSnapshots(): Done clear current snapshots.");
        }

        /// <summary>
        /// Notify all snapshot manager of snapshot list changing ans someone snapshot manager maybe out of date
        /// </summary>
        public void NotifyOtherInstanceSnapshotListChanged()
        {
            log.Debug("NotifyOtherInstanceSnapshotListChanged(): Starting NotifyOtherInstanceSnapshotListChanged.");
            foreach (SnapshotManager source in instance.Values)
            {
                log.Debug("NotifyOtherInstanceSnapshotListChanged(): source.StudyRef: " + source.StudyRef);
                if (!this.Equals(source))
                {
                    if (source.SnapshotListChanged != null)
                    {
                        log.Debug("NotifyOtherInstanceSnapshotListChanged(): Firing SnapshotListChanged event. source.StudyRef: " + source.StudyRef);
                        source.SnapshotListChanged(source);
                    }
                    else
                    {
                        log.Debug("NotifyOtherInstanceSnapshotListChanged(): Event handler source.SnapshotListChanged is null. source.StudyRef: " + source.StudyRef);
                    }
                }
            }
            log.Debug("NotifyOtherInstanceSnapshotListChanged(): Finishing NotifyOtherInstanceSnapshotListChanged.");
        }

        /// <summary>
        /// ReorderSnapshot
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <param name="targetIndex"></param>
        public void ReorderSnapshot(int sourceIndex, int targetIndex)
        {
            if (currentSnapshots == null || currentSnapshots.StudyRef == ERROR_STUDYREF)
            {
                log.Error("ReorderSnapshot(): Can't reorder snapshot list because currentSnapshots is null or currentSnapshots.StudyRef is ERROR_STUDYREF.");
                return;
            }
            if (currentSnapshots.Snapshots.Count < 1 || sourceIndex == targetIndex)
            {
                log.Error("ReorderSnapshot(): Can't reorder snapshot list because the number of currentSnapshots is less than 1 or sourceIndex doesn't equal to targetIndex. sourceIndex: " + sourceIndex + ", targetIndex: " + targetIndex);
                return;
            }

            log.Debug("ReorderSnapshot(): Starting to reorder snapshot list. sourceIndex: " + sourceIndex + ", targetIndex: " + targetIndex);
            currentSnapshots.ReOrderSnapshot(sourceIndex, targetIndex);

            // Only other managers are notified; this manager's own SnapshotListChanged is not
            // raised.
            NotifyOtherInstanceSnapshotListChanged();
            log.Debug("ReorderSnapshot(): Successfully reordered snapshot list. ");
        }

        /// <summary>
        /// NavigateSnapshot
        /// </summary>
        /// <param name="whichOne"></param>
        public void NavigateSnapshot(SnapshotNavigation whichOne)
        {
            if (CurrentSnapshots == null || CurrentSnapshots.Snapshots == null || CurrentSnapshots.Snapshots.Count < 1)
            {
                log.Error("NavigateSnapshot(): CurrentSnapshots is null or no current snapshot.");
                // Setting SnapshotInUse to null has no effect when CurrentSnapshots is null, since
                // the setter then does nothing.
                SnapshotInUse = null;
                return;
            }
            int index = CurrentSnapshots.Snapshots.IndexOf(this.SnapshotInUse);
            if (defaultSnapshot != null)
            {
                // With a default snapshot, stepping past either end shows the default instead of
                // wrapping; the selection is left unchanged.
                if ((index == 0 && whichOne == SnapshotNavigation.PreviousSnapshot) || (index == CurrentSnapshots.Snapshots.Count - 1 && whichOne == SnapshotNavigation.NextSnapshot))
                {
                    if (ShowDefaultSnapshotEvent != null)
                    {
                        log.Debug("NavigateSnapshot(): Navigate to default snapshot via key shortcut, whichOne: " + whichOne + ", index: " + index);
                        ShowDefaultSnapshotEvent(this, true);
                        // Returns without wrapping even when no handler is attached, so at the
                        // ends nothing happens.
                        return;
                    }
                    else
                    {
                        log.Debug("NavigateSnapshot(): Event handler ShowDefaultSnapshotEvent is null.");
                        return;
                    }
                }
            }

            if (ShowDefaultSnapshotEvent != null)
            {
                log.Debug("NavigateSnapshot(): Navigate to normal snapshot via key shortcut, whichOne: " + whichOne + ", index: " + index);
                // Tells screens to leave the default snapshot before a normal one is selected
                // below.
                ShowDefaultSnapshotEvent(this, false);
            }
            else
            {
                log.Debug("NavigateSnapshot(): Event handler ShowDefaultSnapshotEvent is null.");
            }

            // GetSnapshotInfo wraps at the ends, which only happens when no default snapshot
            // exists or no selection is in the list (index -1).
            SnapshotInUse = GetSnapshotInfo(whichOne);
            log.Debug("NavigateSnapshot(): The SnapshotInUse: Name: " + SnapshotInUse.Name + ", StudySnapshotRef: " + SnapshotInUse.StudySnapshotRef);
        }

        /// <summary>
        /// Clear studySnapshotListTable
        /// </summary>
        public static void ClearStudySnapshotLists()
        {
            log.Debug("ClearStudySnapshotLists(): Starting to clear StudySnapshotList.");
            studySnapshotListTable.Clear();
            log.Debug("ClearStudySnapshotLists(): Done clear StudySnapshotList.");
        }

        /// <summary>
        /// FireDefaultSnapshotEvent
        /// </summary>
        /// <param name="firstApplySnapshot"></param>
        public void FireDefaultSnapshotEvent(bool firstApplySnapshot)
        {
            if (DefaultSnapshotEvent != null)
            {
                log.Debug("FireDefaultSnapshotEvent(): Firing DefaultSnapshotEvent event. firstApplySnapshot: " + firstApplySnapshot);
                DefaultSnapshotEvent(this, firstApplySnapshot);
            }
            else
            {
                log.Debug("FireDefaultSnapshotEvent(): Event handler DefaultSnapshotEvent is null.");
            }
        }

        /// <summary>
        /// SnapshotAvailableForStudy
        /// </summary>
        /// <param name="StudyRef"></param>
        /// <returns></returns>
        public bool SnapshotAvailableForStudy(int StudyRef)
        {
            // True only when a list is stored for the study, even if that list is empty.
            return studySnapshotListTable.ContainsKey(StudyRef);
        }

        #endregion
    }
}
