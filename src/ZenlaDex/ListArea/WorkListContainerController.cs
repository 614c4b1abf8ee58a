using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Expander;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Scripting;
using ZenlaDex.WorkList;

namespace ZenlaDex.ListArea
{
    /// <summary>
    /// The list area: it holds the work list controllers the user has loaded (one per work list,
    /// made by WorkListFactory), knows which one is expanded, and hands the main controller's
    /// requests (fill, rebuild, refresh, study updates, barcode queries, cycling) on to them.
    /// </summary>
    public class WorkListContainerController : BaseController, IWorkListContainerController, IHandle<StudyCountEvent>
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WorkListContainerController));

        private readonly IWorkListModel workListModel;
        private readonly List<IWorkList> workLists = new List<IWorkList>();
        private IWorkList expandedWorkList;
        private int lastPatientLinkId;
        private ZenlaDex.AtAGlance.AtAGlanceController atAGlanceController;
        private readonly PriorityUpdater priorityUpdater = new PriorityUpdater();

        /// <summary>
        /// Raised when the user opens items of one of the work lists; the main controller opens them.
        /// </summary>
        public event OpenItemsHandler OpenItems;

        /// <summary>
        /// Called before login so that the list area's code is loaded while the user types.
        /// </summary>
        public static void LoadThisDll()
        {
            log.Debug("LoadThisDll: list area loaded");
        }

        public WorkListContainerController(IEventAggregator eventAggregator, IWorkListModel workListModel)
            : base(eventAggregator)
        {
            this.workListModel = workListModel;
        }

        #region Properties
        /// <summary>
        /// The work list the user has open: its expander fills the list area, the others show their captions.
        /// </summary>
        public IWorkList ExpandedWorkList
        {
            get { return expandedWorkList; }
            set
            {
                expandedWorkList = value;
                LayoutWorkLists();
            }
        }

        public List<IWorkList> WorkLists
        {
            get { return workLists; }
        }

        /// <summary>
        /// The main window's list area, where the work lists show.
        /// </summary>
        public Control ComponentContainer { get; set; }

        /// <summary>
        /// While the user customizes columns, the work lists keep their column layout.
        /// </summary>
        public bool ConfiguringColumns
        {
            set
            {
                foreach (IWorkList workList in workLists)
                {
                    workList.AllowColumnCustomize = !value || workList == expandedWorkList;
                }
            }
        }

        /// <summary>
        /// The modalities of the site, which the work lists' QC dialogs offer.
        /// </summary>
        public ArrayList AllowedModalities { get; set; }

        /// <summary>
        /// The script buttons of the list area's toolbar.
        /// </summary>
        public List<ScriptButton> ToolbarButtons { get; set; }

        /// <summary>
        /// The object that carries out the list area's part of the scripting API (IScriptListArea).
        /// </summary>
        public object ScriptImplementor { get; set; }
        #endregion

        #region Work lists
        /// <summary>
        /// Adds a work list of the given kind for the meta-data; the first one added is expanded.
        /// </summary>
        public IWorkList AddWorkList(WorkListControllerTypes type, WorkListMetaData metaData)
        {
            IWorkList workList = WorkListFactory.CreateWorkList(this, type, metaData, workListModel);
            // Each work list shows in an expander of the list area, under its caption; the expander's action
            // button opens the work list's action menu.
            workList.XpanderWorklist = new XPanderWorklist { Dock = DockStyle.Top };
            workList.XpanderWorklist.AddWorkList(metaData, metaData.WorkListCaption ?? "");
            // Placed in the list area once its caption has a state to paint (added under a modal dialog, the disabled
            // area repaints the expander at once).
            workList.XpanderWorklist.Parent = ComponentContainer;
            // Expanding a work list by its caption makes it the expanded one (the one before collapses); the expanded
            // one stays open.
            workList.XpanderWorklist.XPanderExpanded += x => { if (workList != expandedWorkList) ExpandedWorkList = workList; };
            workList.XpanderWorklist.XPanderCollapsing += (sender, e) => e.Cancel = workList == expandedWorkList;
            workList.XpanderWorklist.AddActionButton();
            workList.XpanderWorklist.actionButtonClick += (sender, popupMenu) =>
                new WorkListActionMenuHelper(this, workLists, workList, priorityUpdater, LoginSessionStore.Instance, PatientLinkManager.Instance).AddAllMenuItems(popupMenu);
            // Its emergency button (shown while the server withholds studies that meet the query) asks for the reason
            // and runs the query again with emergency access.
            workList.XpanderWorklist.AddEmergencyButton();
            workList.XpanderWorklist.emergencyButtonSelected += delegate
            {
                using (var form = new EmergencyAccessForm(true))
                    if (form.Initialize() && form.ShowDialog() == DialogResult.OK)
                        workList.DoEmergencyQuery(form.Reason);
            };
            workList.ComponentContainer = workList.XpanderWorklist;
            ((WorkListContentController)workList).ShowContextMenu = true;
            ((WorkListContentController)workList).AllowedModalities = AllowedModalities;
            ((WorkListContentController)workList).OpenItems += workList_OpenItems;
            // A QC operation started from the work list is the main controller's to hear (it clears the UID conflicts).
            ((WorkListContentController)workList).OnQcStarted += (sender, e) => FireApplicationEvent(this, e);
            // A QC operation done (a fix-up, a merge) has the work lists query their studies again.
            ((WorkListContentController)workList).RefreshAllWorklists += RefreshAllWorklists;
            // Its menu's export writes the work list to the XML file the user names; import reads the work lists of the
            // XML files the user picks into the list area.
            ((WorkListContentController)workList).OnExportWorklist += (sender, listRef) => new WorklistImporterExporter().Export(workList, null);
            ((WorkListContentController)workList).OnImportWorklist += sender => ImportWorkLists();
            ((WorkListContentController)workList).workListItemDoubleClickEvent += workList_workListItemDoubleClickEvent;
            // The columns a work list's column selector changed are kept in the user's preferences (lists with a
            // reference: the finders keep their own), and a new column's data is queried.
            ((WorkListContentController)workList).workListColumnsChanged += (sender, columns, resized) =>
            {
                if (metaData.ListRef <= 0) return;
                WorklistColumns.SaveColumns(metaData.ListRef, ColumnSerializer.Serialize(columns.OfType<WrappedDataGridColumn>().ToList()), metaData.WorkListType.IsScheduled());
                if (!resized) workList.DoQuery(workList.WorkListDefinition);
            };
            ((IController)workList).Initialize();
            // The cycle list's grid is the one the display and the cycle controls put the cycled studies in.
            if (type == WorkListControllerTypes.PersonalCycle)
                workListModel.PersonalCycleListWorklist = ((WorkListContentController)workList).WorkListContentView.Grid;
            workLists.Add(workList);
            workList.Show(true);
            ExpandedWorkList = expandedWorkList ?? workList;
            return workList;
        }

        public void RemoveWorkList(long listRef)
        {
            IWorkList workList = FindWorkList(listRef);
            if (workList == null)
            {
                return;
            }
            workLists.Remove(workList);
            workList.ShutDown();
            ExpandedWorkList = expandedWorkList == workList ? workLists.FirstOrDefault() : expandedWorkList;
        }

        /// <summary>
        /// The work lists of the XML files the user picks, imported by the work list model into this list area.
        /// </summary>
        private void ImportWorkLists()
        {
            using (var dialog = new OpenFileDialog { Title = LanguageResources.LR.GetString("LR_IMPORT_WORKLISTS"), Filter = LanguageResources.LR.GetString("LR_XML_FILES_FILTER"), Multiselect = true })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    workListModel.ImportWorkLists(dialog.FileNames, ComponentContainer, this);
                }
            }
        }

        private void workList_OpenItems(object sender, OpenItemsEventArgs args)
        {
            if (OpenItems != null)
            {
                OpenItems(sender, args);
            }
        }

        /// <summary>
        /// A double-clicked item opens as the grid menu's LR_OPEN_IMAGES opens it, in the context the work list gives (its
        /// own open action is the display's, as a snapshot loaded sets it, which the main controller does not open by).
        /// </summary>
        private void workList_workListItemDoubleClickEvent(WorkListContentController sender, EventContext context, IWorkListItem item)
        {
            workList_OpenItems(sender, new OpenItemsEventArgs(new ArrayList { item }, WorkListItemOpenActions.TabActivate) { Context = context, IsQcActive = sender.QcFunctionActive });
        }

        private IWorkList FindWorkList(long listRef)
        {
            return workLists.FirstOrDefault(w => w.WorkListDefinition != null && w.WorkListDefinition.ListRef == listRef);
        }

        /// <summary>
        /// Makes the work lists the user has loaded (per the work list model): the simple finder
        /// first, which starts expanded, then the standard, user, scheduled, local cache and
        /// personal cycle lists.
        /// </summary>
        private void LoadWorkLists()
        {
            // The finder the user may use (chosen at login by the user's rights): its results are a search, in the
            // finder columns the login loaded.
            if (ApplicationConfiguration.Current.FinderToUse != ApplicationConfiguration.AvailableFinders.None)
            {
                AddWorkList(ApplicationConfiguration.Current.FinderToUse == ApplicationConfiguration.AvailableFinders.Advanced ? WorkListControllerTypes.AdvancedFinder : WorkListControllerTypes.SimpleFinder,
                    new WorkListMetaData { WorkListType = Clinical.Data.WorkListTypes.Search, WorkListColumns = ApplicationConfiguration.Current.SimpleFinderColumns });
            }
            AddModelWorkLists();
        }

        /// <summary>
        /// Makes the work lists of the model's lists to load, each by its kind.
        /// </summary>
        private void AddModelWorkLists(bool withCycleList = true)
        {
            var toLoad = new List<WorkListMetaData>();
            toLoad.AddRange(workListModel.StandardWorkListsToLoad ?? new List<WorkListMetaData>());
            toLoad.AddRange(workListModel.UserWorkListsToLoad ?? new List<WorkListMetaData>());
            toLoad.AddRange(workListModel.SelectedScheduledWorkListsToLoad ?? new List<WorkListMetaData>());
            toLoad.AddRange(workListModel.LocalCacheWorkListsToLoad ?? new List<WorkListMetaData>());
            if (withCycleList && workListModel.PersonalCycleListMetaData != null)
            {
                toLoad.Add(workListModel.PersonalCycleListMetaData);
            }
            foreach (WorkListMetaData metaData in toLoad)
            {
                AddWorkList(ControllerTypeFor(metaData.WorkListType), metaData);
            }
        }

        /// <summary>
        /// The work list controller that shows a work list of the given kind.
        /// </summary>
        private static WorkListControllerTypes ControllerTypeFor(Clinical.Data.WorkListTypes type)
        {
            switch (type)
            {
                case Clinical.Data.WorkListTypes.StandardSignature: return WorkListControllerTypes.StandardSignature;
                case Clinical.Data.WorkListTypes.Scheduled: return WorkListControllerTypes.Scheduled;
                case Clinical.Data.WorkListTypes.User: return WorkListControllerTypes.User;
                case Clinical.Data.WorkListTypes.TeachingFile: return WorkListControllerTypes.TeachingFile;
                case Clinical.Data.WorkListTypes.PersonalCycle: return WorkListControllerTypes.PersonalCycle;
                case Clinical.Data.WorkListTypes.LocalCache: return WorkListControllerTypes.LocalCache;
                case Clinical.Data.WorkListTypes.RisStandardInterpretation: return WorkListControllerTypes.RisStandardInterpretation;
                case Clinical.Data.WorkListTypes.RisScheduled: return WorkListControllerTypes.RisScheduled;
                case Clinical.Data.WorkListTypes.RisUser: return WorkListControllerTypes.RisUser;
                default: return WorkListControllerTypes.StandardInterpretation;
            }
        }

        /// <summary>
        /// Runs the query of every loaded work list (the cycle list only when asked for; the finders query
        /// the user's searches); the first fill after login makes the work lists.
        /// </summary>
        public void FillWorkLists(FillWorkListsOption option)
        {
            if (workLists.Count == 0)
            {
                LoadWorkLists();
            }
            foreach (IWorkList workList in workLists.ToList())
            {
                if ((workList.WorkListControllerType == WorkListControllerTypes.PersonalCycle &&
                    option == FillWorkListsOption.DoNotIncludeCycleList) || IsFinder(workList))
                {
                    continue;
                }
                workList.DoQuery(workList.WorkListDefinition);
            }
        }

        private static bool IsFinder(IWorkList workList)
        {
            return workList.WorkListControllerType == WorkListControllerTypes.SimpleFinder || workList.WorkListControllerType == WorkListControllerTypes.AdvancedFinder;
        }

        /// <summary>
        /// Reloads the work list definitions and runs their queries again.
        /// </summary>
        public void RebuildWorklists(RebuildWorklistsOption reBuildCycleList = RebuildWorklistsOption.DoNotRebuildCycleList)
        {
            // The user's choice of work lists changed: the lists besides the finder are made anew from the model; the
            // cycle list (whose shutdown empties it at the server) only when its rebuild is asked for, else it is kept,
            // last as it was made.
            if (workLists.Count > 0)
            {
                IWorkList cycleList = reBuildCycleList == RebuildWorklistsOption.RebuildCycleList ? null : workLists.FirstOrDefault(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
                foreach (IWorkList workList in workLists.Where(w => !IsFinder(w)).ToList())
                {
                    workLists.Remove(workList);
                    if (workList != cycleList)
                        workList.ShutDown();
                }
                ExpandedWorkList = workLists.FirstOrDefault();
                AddModelWorkLists(cycleList == null);
                if (cycleList != null)
                {
                    workLists.Add(cycleList);
                    LayoutWorkLists();
                }
            }
            FillWorkLists(reBuildCycleList == RebuildWorklistsOption.RebuildCycleList
                              ? FillWorkListsOption.IncludeCycleList
                              : FillWorkListsOption.DoNotIncludeCycleList);
        }

        public void RefreshWorkList(long listRef)
        {
            IWorkList workList = FindWorkList(listRef);
            if (workList != null)
            {
                workList.DoQuery(workList.WorkListDefinition);
            }
        }

        public void RefreshAllWorklists()
        {
            FillWorkLists(FillWorkListsOption.IncludeCycleList);
            // A finder runs its last search again (FillWorkLists leaves the finders out); one that never searched stays empty.
            foreach (IWorkList finder in workLists.Where(w => (w as SimpleFinder.FinderController)?.LastQuery != null || (w as AdvancedSearch.AdvancedSearchController)?.LastQuery != null).ToList())
            {
                finder.RefreshQuery();
            }
        }

        public int GetNextAvailablePatientLinkId()
        {
            // link ids run from 1 to 11 (each has its colour in the grid's link column), then start again
            lastPatientLinkId = lastPatientLinkId % (int)DataGrid.PatientLinkStatus.PatientLinkID11 + 1;
            return lastPatientLinkId;
        }

        public void StopQuery()
        {
            foreach (IWorkList workList in workLists)
            {
                workList.DiscardAsyncQueryResults();
            }
        }

        public void ShowCycleList()
        {
            IWorkList cycleList = workLists.FirstOrDefault(w => w.WorkListControllerType == WorkListControllerTypes.PersonalCycle);
            if (cycleList != null)
            {
                cycleList.Show(true);
            }
        }

        public void UpdateView()
        {
            foreach (IWorkList workList in workLists)
            {
                workList.Show(true);
            }
            LayoutWorkLists();
        }

        /// <summary>
        /// Lays the work lists' expanders out in the list area under the at-a-glance drawer, in their order: the
        /// expanded work list fills what the captions of the collapsed ones above and below it leave.
        /// </summary>
        private void LayoutWorkLists()
        {
            if (ComponentContainer == null)
            {
                return;
            }
            ComponentContainer.SuspendLayout();
            // Docked controls are laid out from the back: the drawer (behind them all) first, then the lists above the
            // expanded one from the top, those below it from the bottom, the expanded one last (in front).
            int expanded = workLists.IndexOf(expandedWorkList);
            List<IWorkList> above = expanded < 0 ? workLists.ToList() : workLists.Take(expanded).ToList();
            foreach (IWorkList workList in above.Concat(workLists.Skip(above.Count + 1).Reverse()))
            {
                workList.XpanderWorklist.Collapse();
                workList.XpanderWorklist.Dock = above.Contains(workList) ? DockStyle.Top : DockStyle.Bottom;
                workList.XpanderWorklist.Height = workList.XpanderWorklist.CaptionHeight;
                workList.XpanderWorklist.BringToFront();
            }
            if (expandedWorkList != null)
            {
                expandedWorkList.XpanderWorklist.Expand();
                expandedWorkList.XpanderWorklist.Dock = DockStyle.Fill;
                expandedWorkList.XpanderWorklist.BringToFront();
            }
            ComponentContainer.ResumeLayout(true);
        }
        #endregion

        #region Studies
        /// <summary>
        /// Sets the new priority of the studies on every work list that shows them.
        /// </summary>
        public void RefreshPriorityConstrainedWorkListStudies(IEnumerable<string> studyUids, StudyUpdateAttributes attribute, object value)
        {
            HashSet<string> uids = new HashSet<string>(studyUids);
            foreach (IWorkList workList in workLists)
            {
                List<IWorkListItem> items = workList.GetCurrentDataItems()
                    .Where(i => i is PacsStudy && uids.Contains(((PacsStudy)i).GlobalStudyId.StudyUid)).ToList();
                if (items.Count > 0)
                {
                    workList.RefreshPriorityConstrainedWorkListStudies(items, attribute, value);
                }
            }
        }

        /// <summary>
        /// A study changed elsewhere (priority, status): every work list except the source updates its row.
        /// </summary>
        public void UpdateStudy(IWorkList source, PacsStudy study)
        {
            foreach (IWorkList workList in workLists)
            {
                if (workList == source)
                {
                    continue;
                }
                foreach (IWorkListItem item in workList.GetCurrentDataItems())
                {
                    PacsStudy shown = item as PacsStudy;
                    if (shown != null && shown.GlobalStudyId.StudyUid == study.GlobalStudyId.StudyUid)
                    {
                        workList.UpdateStudyAttribute(shown, StudyUpdateAttributes.Priority, study.Attributes["study.study_priority_id"]);
                    }
                }
            }
        }

        /// <summary>
        /// A work list's count of studies shows in its expander's caption.
        /// </summary>
        public void HandleEvent(StudyCountEvent e)
        {
            if (e.Sender != null && e.Sender.XpanderWorklist != null)
            {
                e.Sender.XpanderWorklist.UpdateCounts(e.Sender.XpanderWorklist.ListRef, e.NumStudies, e.PriorityGroupingCountStates, e.MaxResults);
            }
        }

        public void RemoveItem(PacsStudy study)
        {
            foreach (IWorkList workList in workLists)
            {
                WorkListContentController controller = workList as WorkListContentController;
                if (controller != null && controller.WorkListContentView != null)
                {
                    controller.WorkListContentView.RemoveItem(study, false);
                }
            }
        }

        /// <summary>
        /// Images of the study arrived: every work list that shows it updates its location and image count.
        /// </summary>
        public void OnStudyRetrieved(PacsStudy study)
        {
            int images;
            bool counted = int.TryParse(study.ColumnData["study.num_images"] as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out images);
            foreach (IWorkList workList in workLists)
            {
                workList.UpdateStudyAttribute(study, StudyUpdateAttributes.Availability, study.BestLocation);
                if (counted)
                    workList.UpdateStudyAttribute(study, StudyUpdateAttributes.NumImages, images);
            }
        }
        #endregion

        #region Cycling
        public void TurnOffAutoCycleOnAllWorklists()
        {
            foreach (IWorkList workList in workLists)
            {
                workList.AutoCycled = false;
            }
        }

        public void TurnOffSignatureWorklistCycling()
        {
            foreach (IWorkList workList in workLists.Where(w => w.WorkListControllerType == WorkListControllerTypes.StandardSignature))
            {
                workList.AutoCycled = false;
            }
        }

        public void DisableCycle()
        {
            TurnOffAutoCycleOnAllWorklists();
        }
        #endregion

        #region Keyboard and barcode
        /// <summary>
        /// A key of the main window let go. It opens no study: Enter in a finder's criterion runs its search (the
        /// finders' own key handlers), and the open a work list's OpenImage raises (ForceOpenStudy) is none the main
        /// controller opens; it only left the selected row marked so, and the row's double click was refused too.
        /// </summary>
        public void ProcessKeyUp(Keys keyCode)
        {
        }

        public void BarcodeStart()
        {
            if (expandedWorkList != null)
            {
                expandedWorkList.BarcodeStart();
            }
        }

        /// <summary>
        /// Runs the barcode's query on the simple finder, which becomes the expanded work list.
        /// </summary>
        public void BarcodeEnd(string query, BarCodeActions action)
        {
            IWorkList finder = workLists.FirstOrDefault(w => w.WorkListControllerType == WorkListControllerTypes.SimpleFinder);
            if (finder == null)
            {
                return;
            }
            ExpandedWorkList = finder;
            finder.DoQuery(query);
        }
        #endregion

        /// <summary>
        /// Shuts the list area down as ShutDown does; the main controller calls it so when the user's
        /// shutdown preferences are to be kept, before it switches the user.
        /// </summary>
        public void ShutDown(bool saveShutDownPreferences)
        {
            ShutDown();
        }

        /// <summary>
        /// Opens the at-a-glance drawer at the top of the list area for a user who may see it.
        /// </summary>
        public override bool Initialize()
        {
            if (LoginSessionManager.IsAuthorized(LoginSessionManager.ZENLADEX_PACS_CLIENT_AT_A_GLANCE_SHOW))
            {
                var options = new ZenlaDex.AtAGlance.AtAGlanceOptions { DaysToPasswordExpiry = -1, RequestedLicenseType = "" };
                // The drawer lies at the top of the list area, above the work lists: its strip while closed, the whole area
                // while open.
                atAGlanceController = new ZenlaDex.AtAGlance.AtAGlanceController(EventAggregator, new ZenlaDex.AtAGlance.Contents.AtAGlanceContentsController(options, EventAggregator), new ZenlaDex.AtAGlance.AtAGlanceView { Dock = DockStyle.Top }) { ComponentContainer = ComponentContainer };
                atAGlanceController.Initialize();
            }
            return true;
        }

        public override void ShutDown()
        {
            if (atAGlanceController != null)
            {
                atAGlanceController.ShutDown();
                atAGlanceController = null;
            }
            foreach (IWorkList workList in workLists)
            {
                workList.ShutDown();
            }
            workLists.Clear();
            expandedWorkList = null;
            base.ShutDown();
        }
    }
}
