/*
 * Tracks the UID conflicts of one study shown in a display and presents them in a lazily built WPF
 * dialog. Conflict data lives in mUidConflict, which holds the conflict study and its conflict
 * list. mUidConflictModel fetches conflicts and raises events that refresh that state, the dialog
 * and the parent DisplayController's viewer. GetConflictObjectRefList must run first for a study:
 * it sets ConflictStudy before the asynchronous fetch, so the update handler accepts the list when
 * it arrives. The window is created once by ShowConflictWindow and destroyed by ClearWindow, which
 * nulls the reference so it can be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class UidConflictController : BaseController, IUidConflict
    {
        #region Logging
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.UidConflictController");
        #endregion

        #region Delegates

        public delegate void AddUidConflictsDelegate();
        public delegate void RefreshStudiesDelegate(List<string> studyUidList);

        /// <summary>
        /// NotifyShowHideConflictDialog passes the window's Title as the windowHandle argument,
        /// along with whether the dialog is being shown or hidden.
        /// </summary>
        public delegate void ShowConflictDialog(object windowHandle, bool show);
        /// <summary>
        /// ShutDown sets this to null, so no listener is called after shutdown.
        /// </summary>
        public event ShowConflictDialog OnShowConflictDialog;

        #endregion

        #region Fields
        dynamic mUidConflictWindow; // a UidConflictWindow (WPF), typed at run time so the controller loads where WPF is missing (Mono)
        /// <summary>
        /// Fetches conflicts synchronously or on its own schedule, and raises the three events
        /// subscribed in the constructor.
        /// </summary>
        UidConflictModel mUidConflictModel;
        /// <summary>
        /// Created in the constructor and never replaced, so ConflictStudy and ConflictList below
        /// can read it without a null check.
        /// </summary>
        UidConflict mUidConflict;

        #endregion

        #region Properties
        /// <summary>
        /// Null until the first GetConflictObjectRefList call finds the study through the parent
        /// DisplayController.
        /// </summary>
        public PacsStudy ConflictStudy
        {
            get
            {
                return mUidConflict.ConflictStudy;
            }
        }

        public IList<Conflict> ConflictList
        {
            get
            {
                return mUidConflict.ConflictList;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The three model handlers may run off the UI thread, so the ones that touch the window
        /// post their work to its dispatcher.
        /// </summary>
        public UidConflictController()
        {
            mUidConflictModel = new UidConflictModel();
            mUidConflict = new UidConflict();
            mUidConflictModel.UidConflictUpdatedEvent += new UidConflictModel.UidConflictUpdatedEventHandler(uidConflictModel_UidConflictUpdatedEvent);
            mUidConflictModel.RefreshConflictStudiesEvent += new UidConflictModel.RefreshConflictStudiesEventHandler(uidConflictModel_RefreshConflictStudies);
            mUidConflictModel.DisableConflictDialogButtonsEvent += new UidConflictModel.DisableConflictDialogButtonsDelegate(uidConflictModel_DisableConflictDialogButtons);
        }

        #endregion

        #region Interface methods
        public override bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// Clearing the event first means the ClearWindow call inside ClearUidConflicts notifies no
        /// listener.
        /// </summary>
        public override void ShutDown()
        {
            OnShowConflictDialog = null;
            ClearUidConflicts();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Appends conflicting object refs to the caller's list, skipping duplicates, in three
        /// cases. If no study is cached yet, it starts an asynchronous fetch. If the study is the
        /// conflict study, it reads the cached list. If it is any other study, it searches the
        /// cached source conflicts and falls back to a synchronous fetch. A true return from the
        /// first case adds no refs yet; they arrive later through
        /// uidConflictModel_UidConflictUpdatedEvent.
        /// </summary>
        public bool GetConflictObjectRefList(GlobalStudyId globalStudyId, ref List<long> objectRefList)
        {
            // First load: the study is cached before the fetch starts, so the update handler
            // recognises the reply as belonging to it.
            if (mUidConflict.ConflictStudy == null)
            {
                // get the conflict study from the DisplayController, which loaded the PacsStudy
                DisplayController displayController = this.Parent as DisplayController;

                if (displayController != null)
                {
                    PacsStudy pacsStudy = displayController.GetStudy(globalStudyId);
                    mUidConflict.ConflictStudy = pacsStudy;
                }

                // get the conflicts asynchronously. This is the first load of the conflict
                // dialog so we need to get the conflicts. This will later be refreshed at
                // the point the conflict dialog is up, or on subsequent loads of the dialog.
                if (!mUidConflictModel.GetConflictsForStudyAsynchronously(globalStudyId))
                {
                    log.DebugFormat("UidConflictController::GetConflictObjectRefList(): conflicts not found for study uid = {0}",
                        globalStudyId.StudyUid);

                    // Resetting lets the next call retry the first-load path instead of trusting a
                    // study with no conflicts.
                    mUidConflict.ConflictStudy = null;

                    return false;
                }

                return true;
            }

            // The requested study is the one the dialog is about, so its own conflict object refs
            // are used.
            if (globalStudyId == ConflictStudy.GlobalStudyId)
            {
                if (ConflictList.Count == 0)
                {
                    log.DebugFormat("UidConflictController::GetConflictObjectRefList(): conflicts not found for study uid = {0}",
                        globalStudyId.StudyUid);

                    return false;
                }

                foreach (var conflict in ConflictList)
                {
                    AddObjectToConflictList(ref objectRefList, conflict.ObjectRef);
                }

                log.DebugFormat("UidConflictController::GetConflictObjectRefList(): conflicts found for study uid = {0}",
                    globalStudyId.StudyUid);

                return true;
            }

            // Another study that appears as a source in the conflict study's conflicts. Example:
            // sources for study B with refs 10 and 12 add 10 and 12 to the list.
            IEnumerable<SourceConflict> sourceStudyConflicts =
                from          conflict in ConflictList
                from          sourceConflict in conflict.SourceStudyConflictList
                where         sourceConflict.GlobalStudyId == globalStudyId
                select        sourceConflict;

            if (sourceStudyConflicts == null ||
                sourceStudyConflicts.Count() == 0)
            {
                log.DebugFormat("UidConflictController::GetConflictObjectRefList(): conflicts not found for study uid = {0}",
                    globalStudyId.StudyUid);
            }
            else
            {
                foreach (var conflict in sourceStudyConflicts)
                {
                    AddObjectToConflictList(ref objectRefList, conflict.ObjectRef);
                }

                log.DebugFormat("UidConflictController::GetConflictObjectRefList(): conflicts found for study uid = {0}",
                    globalStudyId.StudyUid);

                return true;
            }

            // get the conflicts from the database SYNCHRONOUSLY becasue we don't have conflict information
            // for this study
            IList<Conflict> conflicts = mUidConflictModel.GetConflictsForStudySynchronously(globalStudyId);

            // No cached source conflicts matched, so the database result is used directly. It is
            // not stored in mUidConflict, and the method returns true even if the result is empty.
            foreach (var conflict in conflicts)
            {
                AddObjectToConflictList(ref objectRefList, conflict.ObjectRef);
            }

            log.DebugFormat("UidConflictController::GetConflictObjectRefList(): conflicts found for study uid = {0}",
                    globalStudyId.StudyUid);

            return true;
        }

        /// <summary>
        /// When the site disables the conflict dialog, nothing is added, so callers can get true
        /// with an unchanged list. The Contains check is linear, which keeps each ref at most once.
        /// </summary>
        private void AddObjectToConflictList(ref List<long> conflictingObjectRefList, long objectRef)
        {
            if (ApplicationConfiguration.Current.SiteInformation.StudyConflictDialogDisabled)
            {
                log.DebugFormat("UidConflictController::AddObjectToConflictList(): Conflict dialog is disabled. Will not add any conflicted objects. Current Object Ref: {0}",
                    objectRef);

                return;
            }

            if (!conflictingObjectRefList.Contains(objectRef))
            {
                log.DebugFormat("UidConflictController::AddObjectToConflictList(): adding Object Ref: {0}",
                    objectRef);

                conflictingObjectRefList.Add(objectRef);
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Clears the data first, then closes and drops the window.
        /// </summary>
        public void ClearUidConflicts()
        {
            if (mUidConflict != null)
                mUidConflict.Clear();

            ClearWindow();
        }

        /// <summary>
        /// Listeners are notified before ShowDialog because ShowDialog is modal and does not return
        /// until the dialog closes.
        /// </summary>
        public void Show()
        {
            if (mUidConflictWindow != null)
            {
                NotifyShowHideConflictDialog(true);
                mUidConflictWindow.ShowDialog();
            }
        }

        public void Hide()
        {
            if (mUidConflictWindow != null)
            {
                NotifyShowHideConflictDialog(false);
                mUidConflictWindow.Hide();
            }
        }

        /// <summary>
        /// The visibility is compared as text, so it is true only while the window exists and is
        /// reported as Visible.
        /// </summary>
        public bool IsUidConflictWindowUp()
        {
            return this.mUidConflictWindow != null && mUidConflictWindow.Visibility.ToString() == "Visible"; // by name: no WPF type in this method, so it runs where WPF is missing (Mono)
        }

        /// <summary>
        /// The notification comes before Close because NotifyShowHideConflictDialog reads the
        /// window's Title. Nulling the reference lets ShowConflictWindow build a fresh window next
        /// time.
        /// </summary>
        public void ClearWindow()
        {
            if (mUidConflictWindow != null)
            {
                NotifyShowHideConflictDialog(false);
                mUidConflictWindow.Close();
                mUidConflictWindow = null;
            }
        }

        public bool IsConflicted(PacsStudy study)
        {
            return mUidConflict.IsConflicted(study);
        }

        #endregion

        #region Event handler controls

        /// <summary>
        /// Does nothing and returns false if a window already exists. Otherwise it builds, fills,
        /// centres and shows the window modally, so true is returned only after the dialog closes.
        /// </summary>
        public bool ShowConflictWindow(System.Windows.Forms.Screen screen)
        {
            if (mUidConflictWindow == null)
            {
                log.Debug("UidConflictController::ShowConflictWindow(): found conflicts.");

                mUidConflictWindow = new UidConflictWindow(this, mUidConflictModel);
                mUidConflictWindow.Name = "mUidConflictWindow";

                // Lets the WPF window receive keyboard input when it is hosted alongside Windows
                // Forms message loops.
                ElementHost.EnableModelessKeyboardInterop(mUidConflictWindow);

                // Set the conflict dialog to show the topmost so that it doesn't
                // get drawn behind the images displayed by the StudyImageViewer
                mUidConflictWindow.Topmost = true;

                // Use the system warning icon as the dialog image
                var icon = System.Drawing.SystemIcons.Warning;

                // Converts the GDI warning icon handle into a WPF bitmap. Int32Rect.Empty takes
                // the whole icon.
                var src = Imaging.CreateBitmapSourceFromHIcon(
                    icon.Handle,
                    System.Windows.Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());

                mUidConflictWindow.image1.Source = src;

                mUidConflictWindow.Title = LR.GetString("LR_INFORMATION");
                mUidConflictWindow.ConflictMessage = LR.GetString("LR_DEMOGRAPHIC_INFO_NOT_CONSISTENT")
                    + "\n\n"
                    +LR.GetString("LR_UID_CONFLICT_NOTICE");

                // Fills the dialog from this controller's current ConflictList before it is
                // centred and shown.
                mUidConflictWindow.AddUidConflicts();

                mUidConflictWindow.CentreDialog(screen);
                this.Show();

                return true;
            }

            return false;
        }

        /// <summary>
        /// The model may later raise RefreshConflictStudiesEvent or
        /// DisableConflictDialogButtonsEvent in response, which are handled below.
        /// </summary>
        public void AcknowledgeUidConflict(GlobalStudyId globalStudyId)
        {
            log.DebugFormat("UidConflictController::AcknowledgeUidConflict(): Acknowledge study UID conflicts for study {0}",
                globalStudyId.StudyUid);

            // acknowledge the conflicts of the study
            mUidConflictModel.AcknowledgeUidConflict(globalStudyId);
        }

        /// <summary>
        /// Acts only while the dialog is visible. For a study in conflict it starts a new fetch and
        /// repopulates the dialog straight away from the list held now. In every other case,
        /// including a failed fetch start, it closes the dialog.
        /// </summary>
        public void UpdateConflicts(PacsStudy study)
        {
            if (IsUidConflictWindowUp())
            {
                // check to see if the conflict window has the same study open!
                if (IsConflicted(study))
                {
                    // we have conflicted study. Refresh conflict study!
                    if (mUidConflictModel.GetConflictsForStudyAsynchronously(mUidConflict.ConflictStudy.GlobalStudyId))
                    {
                        mUidConflictWindow.AddUidConflicts();
                        return;
                    }
                }

                ClearWindow();
            }
        }

        /// <summary>
        /// Forwards to the parent only when the parent is a DisplayController; otherwise the
        /// request is dropped.
        /// </summary>
        public void ShowConflictImage(PacsStudy currentStudy, BaseConflict baseConflict)
        {
            DisplayController displayController = this.Parent as DisplayController;
            if (displayController != null)
                displayController.ShowConflictImage(currentStudy, baseConflict);
        }

        #endregion

        #region Application level event methods

        /// <summary>
        /// Callers invoke this only while mUidConflictWindow is non-null, because the window's
        /// Title is read here.
        /// </summary>
        private void NotifyShowHideConflictDialog(bool shown)
        {
            if (OnShowConflictDialog != null)
                OnShowConflictDialog(mUidConflictWindow.Title, shown);
        }

        /// <summary>
        /// Replies for any study other than the cached conflict study are logged and dropped, which
        /// also covers replies arriving when no study is cached.
        /// </summary>
        private void uidConflictModel_UidConflictUpdatedEvent(GlobalStudyId globalStudyId, IList<Conflict> conflictList)
        {
            if (this.mUidConflict.ConflictStudy == null ||
                 globalStudyId != ConflictStudy.GlobalStudyId)
            {
                log.DebugFormat("UidConflictController::uidConflictModel_UidConflictUpdatedEvent(): conflict list is not for our conflict study ");
                return;
            }

            try
            {
                // The list is stored before the dialog is refreshed, so the posted AddUidConflicts
                // call reads the new conflicts.
                mUidConflict.ConflictList = conflictList;
                if (mUidConflictWindow != null)
                {
                    log.DebugFormat("UidConflictController::uidConflictModel_UidConflictUpdatedEvent(): Add conflict list to dailog ");
                    // Posted to the window's dispatcher because this handler can run on the
                    // model's worker thread and WPF controls may only be touched from their owning
                    // thread; the window's visibility is read there too.
                    mUidConflictWindow.Dispatcher.BeginInvoke(new UidConflictController.AddUidConflictsDelegate(() => { if (IsUidConflictWindowUp()) mUidConflictWindow.AddUidConflicts(); }));
                }

                // refresh viewer on the display controller so it can refresh the studies display with images etc. 
                // n.b This is a view of the pacs study in the viewer not the pacs study in the conflict dialog.
                DisplayController displayController = this.Parent as DisplayController;
                if (displayController != null)
                {
                    log.DebugFormat("UidConflictController::uidConflictModel_UidConflictUpdatedEvent(): Refresh study with conflict annotation ");
                    // The viewer is looked up statically, not through the parent instance.
                    StudyImageViewer studyImageViewer = DisplayController.GetStudyImageViewer();
                    if (studyImageViewer != null)
                    {
                        // Example: a conflict list for study A with source studies B, B and C
                        // gives [B, C], and A is then appended to make [B, C, A].
                        List<string> studyUidList = (from conflict in conflictList
                                                     from sourceConflict in conflict.SourceStudyConflictList
                                                     select sourceConflict.GlobalStudyId.StudyUid).Distinct().ToList();
                        studyUidList.Add(ConflictStudy.GlobalStudyId.StudyUid);

                        // Posted through the viewer's BeginInvoke so the parent's RefreshStudies
                        // runs on the viewer's thread rather than the caller's.
                        studyImageViewer.BeginInvoke(new UidConflictController.RefreshStudiesDelegate(displayController.RefreshStudies), new object[] { studyUidList });                        
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorFormat("UidConflictController::uidConflictModel_UidConflictUpdatedEvent():{0}", ex);
                throw ex;
            }
        }

        // refresh the current conflict study and any other studies in the conflict list.
        public void uidConflictModel_RefreshConflictStudies(GlobalStudyId globalStudyId)
        {
            // Nothing is refreshed when no dialog exists. For the conflict study, every related
            // source study is refreshed along with it; for any other study, only that study is
            // refreshed.
            if (globalStudyId != null && mUidConflictWindow != null)
            {
                List<string> studyUidList = new List<string>();
                
                if (globalStudyId == this.ConflictStudy.GlobalStudyId)
                {
                    studyUidList = (from conflict in ConflictList from sourceConflict in conflict.SourceStudyConflictList select sourceConflict.GlobalStudyId.StudyUid).Distinct().ToList();
                    studyUidList.Add(ConflictStudy.GlobalStudyId.StudyUid);
                }
                else
                {
                    studyUidList.Add(globalStudyId.StudyUid);
                }

                // Posted to the dialog's dispatcher because RefreshStudies closes the window,
                // which must happen on the window's own thread.
                mUidConflictWindow.Dispatcher.BeginInvoke(
                            new UidConflictController.RefreshStudiesDelegate(RefreshStudies),
                            new object[] { studyUidList });
            }
        }

        /// <summary>
        /// Clears the conflict state and closes the dialog before asking the parent
        /// DisplayController to reload the listed studies.
        /// </summary>
        public void RefreshStudies(List<string> studyUidList)
        {
            ClearUidConflicts();

            DisplayController displayController = this.Parent as DisplayController;

            if (displayController != null)
            {
                displayController.RefreshStudies(studyUidList);
            }
        }

        /// <summary>
        /// Shows a wait cursor and disables Acknowledge and Close while the model works. The window
        /// is dereferenced without a check, so it is expected to exist whenever the model raises
        /// this event.
        /// </summary>
        public void uidConflictModel_DisableConflictDialogButtons()
        {
            mUidConflictWindow.Cursor = System.Windows.Input.Cursors.Wait;
            mUidConflictWindow.mAcknowledgeButton.IsEnabled = false;
            mUidConflictWindow.mCloseButton.IsEnabled = false;
        }

        #endregion
    }

}
