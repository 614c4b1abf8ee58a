/*
 * Drives one worklist grid. It turns a worklist definition or a constraint string into a query,
 * either through WorklistServiceAgent or by blocking on the content model. Results come back on
 * callback threads through the IWorkListServiceAgentCallback methods, are parsed from the server's
 * row arrays into PacsStudy, Report or TeachingFileStudy items, and are bound to the view on its
 * UI thread. Column edits from the view are mirrored into the WorkListMetaData column list and its
 * UserListColumn table, then re-announced through workListColumnsChanged. Query state shared
 * across threads (queryInProgress, awaitingFirstResults, the queriesToStop keys, the emergency
 * study ids) is guarded by locks on sync and on queriesToStop. QC, claim, export, transmit, delete
 * and CD import actions all work on the grid's current selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.ColumnSelector;
using ZenlaDex.DataGrid;
using ZenlaDex.Enterprise;
using ZenlaDex.Expander;
using ZenlaDex.Framework;
using ZenlaDex.Keywords;
using ZenlaDex.LanguageResources;
using ZenlaDex.LocalCDImport;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.QC;
using ZenlaDex.Ris.Framework;
using ZenlaDex.Scripting;
using ZenlaDex.SearchLocations;
using ZenlaDex.TransmitStudy;
using ZenlaDex.WorkListConstraints;
using ZenlaDex.Xml.Serialization;
using C1.Win.C1FlexGrid;
using log4net;

namespace ZenlaDex.WorkList
{
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.Pacs.Data;

    #region definition
    /// <summary>
    /// Abstract base for the worklist controllers. The search hooks near the end
    /// (ChangeToSearchType, AddToSearchWorkList..., RefreshQuery, BarcodeStart and others) are
    /// empty here and are filled in by subclasses. It handles StudiesRemovedFromWorkListViewEvent
    /// and UpdateStudyAttributeEvent through the two handler interfaces.
    /// </summary>
    public abstract class WorkListContentController : BaseController, IWorkListServiceAgentCallback, IWorkList, IFinder,
                                                        IHandleLocal<StudiesRemovedFromWorkListViewEvent>,
                                                        IHandle<UpdateStudyAttributeEvent> {
        

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.WorkList.WorkListContentController");
        /// <summary>
        /// Separate logger that records each non-blocking constraint query together with the
        /// controller type that issued it.
        /// </summary>
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");
        private const int SYSTEM = 0; // id from aeu table for the local system

        /// <summary>
        /// Key of the command that most recently reported QueryStarted. AddQueryToStopList puts
        /// this key on the stop list, so with several commands running, only the last one started
        /// is recorded.
        /// </summary>
        private int queryCommandKey;

        /// <summary>
        /// Read-Write - The unique identifier of the query command that is running for this controller.  This allows a way to map queryEvents passed into this controller from the
        /// WLCM directly back to the controller itself.
        /// </summary>
        public int QueryCommandKey {
            get { return queryCommandKey; }
            set { queryCommandKey = value; }
        }

        public delegate void QueryEventDelegate(object sender, QueryEventArgs queryEventArgs);
        public delegate void UpdateLinkedStudies(ArrayList list);
        public delegate void BurnRemoteDelegate(object sender, IWorkListItem item, string aeTitle);

        public delegate void RequestWorklistRefreshDelegate(long listRef);
        public event RequestWorklistRefreshDelegate RequestWorklistRefresh;

        public delegate void RequestPersonalCycleWorklistUpdateDelegate(object sender);
        public event RequestPersonalCycleWorklistUpdateDelegate RequestPersonalCycleWorklistUpdate;

        public delegate void RequestXpanderPriorityGroupingRulesUpdateDelegate(long listRef, List<WorklistPriorityGroupingRule> rules);
        public event RequestXpanderPriorityGroupingRulesUpdateDelegate RequestXpanderPriorityGroupingRulesUpdate;

        public delegate void RequestXpanderCycleButtonStateChangeDelegate(long listRef, bool cycleEnabled, bool activateFirstPatient);
        public event RequestXpanderCycleButtonStateChangeDelegate RequestXpanderCycleButtonStateChange;

        public delegate void RequestAllPersonalCycleWorklistsStateChangeDelegate(bool activateFirstPatient);
        public event RequestAllPersonalCycleWorklistsStateChangeDelegate RequestAllPersonalCycleWorklistsStateChange;

        public delegate void RequestPriorityGroupingButtonStateUpdateDelegate(string listUid, PriorityGroupingState newState);
        public event RequestPriorityGroupingButtonStateUpdateDelegate RequestPriorityGroupingButtonStateUpdate;

        public event OnMultiKeywordsHandler OnMultiKeywords;

        /// <summary>
        /// Set in QueryCompleted to the command list of the query that just finished.
        /// ShowWorkListFeedbackMessage reads its first entry to choose between the invalid-location
        /// text and the network-error text.
        /// </summary>
        public ArrayList QueryCommands { get; private set; }
        public delegate void UpdateCycleList(WorkListContentController sender);
        public delegate void WorkListItemsChangedHandler(WorkListContentController sender, ArrayList workList);
        public delegate void StudyUpdated(object sender, PacsStudy study);
        public delegate void WorkListColumnsChanged(object sender, ArrayList columnsList, bool resized);
        public delegate void WorkListItemDoubleClickEvent(WorkListContentController sender, EventContext context, IWorkListItem item);
        public delegate void RetrieveItemsEvent(object sender, ArrayList workList);
        public delegate void QueryEvent(object sender, QueryEventArgs queryEventArgs);
        public delegate void ItemChangedEvent(object sender, IWorkListItem newItem);
        public delegate void DetachedLinkedStudies(List<PacsStudy> selectedStudies);
        public delegate void LinkSelectedPatients(List<PacsStudy> selectedStudies);
        public delegate void RefreshAllWorklistsDelegate();
        public delegate void QueryCompletedHandler(object sender, ArrayList queryCommands, bool anyFailed);

        /// <summary>
        /// Raised after every AddToWorkList binding and whenever the content model reports updated
        /// results, with this controller as the sender.
        /// </summary>
        public event UpdateCycleList updateCycleList;
        public event WorkListItemsChangedHandler WorkListItemsChanged;
        public event StudyUpdated studyUpdated;
        public event WorkListColumnsChanged workListColumnsChanged;
        public event WorkListItemDoubleClickEvent workListItemDoubleClickEvent;
        public event RetrieveItemsEvent retrieveItemsEvent;
        public event OpenItemsHandler OpenItems;
        public event QueryEvent queryEvent;
        public event ItemChangedEvent itemChangedEvent;
        public event DetachedLinkedStudies detachLinkedStudies;
        public event LinkSelectedPatients linkSelectedPatients;
        public event RefreshAllWorklistsDelegate RefreshAllWorklists;
        /// <summary>
        /// Raised from QueryCompleted with the finished commands and whether any of them failed; a
        /// list-area markers application event follows only when this event has listeners.
        /// </summary>
        public event QueryCompletedHandler queryComplete;
        public delegate void CustomizingColumns(object sender, CustomizingColumnsEventArgs.State state);
        public event CustomizingColumns OnCustomizingColumns;
        public delegate void ShowMedicadDelegate(object sender, GlobalStudyId gsid);
        public event ShowMedicadDelegate OnShowMedicad;
        public event EventHandler<QcStartedEventArgs> OnQcStarted;
        public delegate void WorklistItemClosedDelegate(object sender, PacsStudy study);
        public event WorklistItemClosedDelegate OnWorklistItemClosed;
        public delegate void OnExportWorklistHandler(object sender, long listRef);
        public event OnExportWorklistHandler OnExportWorklist;
        public delegate void OnImportWorklistHandler(object sender);
        public event OnImportWorklistHandler OnImportWorklist;
        #endregion definition
        

        #region online handlers
        /// <summary>
        /// Forwards the content model's update to cycle-list listeners only. The items themselves
        /// are not read here; they arrive through AddToWorkList.
        /// </summary>
        protected void workListContentModel_resultsUpdated(object sender, ArrayList workListItems) {
            if (updateCycleList != null) {
                updateCycleList(this);
            }
        }
        #endregion online handlers

        #region query handlers
        /// <summary>
        /// Get the ae title which matches the ae ref.
        /// This function only uses the cached query locations already in the system.
        /// </summary>
        /// <param name="aeRef">the aeRef to look for</param>
        /// <returns>the aeTitle that matches the ae ref, or an empty string if no match could be found</returns>
        private string FindAeTitle(long aeRef)
        {
            // Re-reads the saved search locations on every call and keeps the node in
            // allowedLocationsXml. A Location node whose aeRef attribute is missing or empty
            // counts as ref 0, so a lookup for 0 returns the aeTitle of the first such node. A
            // matching node without an aeTitle attribute is skipped, and the search continues.
            allowedLocationsXml = UserPreferences.Get("zenlaDex-PreferencesImpaxSearchLocations", "Locations", false);
            if (allowedLocationsXml != null)
            {
                XmlNodeList nodes = allowedLocationsXml.SelectNodes("Location");
                foreach (XmlNode node in nodes)
                {
                    XmlAttribute attr = node.Attributes["aeRef"];
                    long localAeRef = 0;
                    if (attr != null && attr.Value.Length != 0)
                    {
                        localAeRef = Convert.ToInt64(attr.Value, CultureInfo.InvariantCulture);
                    }
                    if (localAeRef == aeRef)
                    {
                        attr = node.Attributes["aeTitle"];
                        if (attr != null)
                            return attr.Value;
                    }
                }
            }
            return ""; // found nothing
        }
        #endregion query handlers

        /// <summary>
        /// This delegate allows thread slave queries.
        /// </summary>
        private delegate void AddToWorklistDelegate(ref ArrayList workList, bool clearWorklist, bool replaceExisting, bool maxResults, string remoteAeTitle, bool addIfNotFound);



        /// <summary>
        /// Shared worklist model used to remove studies from stored worklists: static worklist
        /// removals and the personal cycle list after a merge.
        /// </summary>
        protected readonly IWorkListModel workListModel;
        private WorkListMetaData workListDefinition;
        
        private Control componentContainer;
        private XPanderWorklist xpanderWorklist;
        /// <summary>
        /// Set by ParseWorkListItem from each result set's meta row. AddToWorkList then shows or
        /// hides the expander's emergency button with it.
        /// </summary>
        private bool emergencyAccessRequired;
        private WorkListControllerTypes worklistControllerType;
        /// <summary>
        /// In WorklistModes.View, each AddToWorkList rebuilds the priority grouping rules before
        /// binding the new rows.
        /// </summary>
        protected WorklistModes mode;
        protected IUserPreferences userPreferences = new UserPreferencesStore();
        
        /// <summary>
        /// Command keys whose later callbacks must be ignored. AddQueryToStopList fills it,
        /// QueryStarted and QueryResultsReceived check it through isStopQueryCommandKey, and
        /// QueryCompleted removes one key. Every access locks this list.
        /// </summary>
        private readonly ArrayList queriesToStop = new ArrayList();
        
        private bool showColumnSelector = true;

        private bool qcFunctionActive;
        private AllowSortingEnum allowSorting = AllowSortingEnum.SingleColumn;

        private bool performSort = true;

        /// <summary>
        /// Ids of studies reported for emergency access, merged across the callbacks of the current
        /// query. They are sent back with each new query and reset when a constraint-based query
        /// changes its constraint with clearResults set.
        /// </summary>
        private GlobalStudyId[] emergencyGSIDs;

        protected IWorkListContentModel workListContentModel;

        /// <summary>
        /// Stays empty until the first QueryStarted that runs with isQueryStart set. While it is
        /// empty, AddQueryToStopList records nothing.
        /// </summary>
        protected string queryId = "";
        private IWorkListContentView workListContentView;

        private ColumnSelectorController columnSelectorController;

        private KeywordsController keywordsController;

        private bool allowColumnCustomize = true;
        /// <summary>
        /// Set when a query could not be started. AddToWorkList checks it so that the "no items
        /// match" text does not replace the network error text.
        /// </summary>
        private bool queryFailed;

        /// <summary>
        /// The getter returns this list, but the setter only forwards the new list to the view.
        /// Assigning ViewedList therefore does not change what the getter returns.
        /// </summary>
        private readonly List<PacsStudy> viewedList = new List<PacsStudy>();

        #region Query tracking Constants
        /// <summary>
        /// Server timestamp taken from the meta row of the last parsed result set. The
        /// partial-refresh DoQuery passes it to the service agent, and QueryResultsReceived copies
        /// it into QueryTime.
        /// </summary>
        private DateTime lastUpdated = DateTime.MinValue;
        /// <summary>
        /// True from the start of a query until its first completed result set has been added.
        /// Later result sets of the same query have ClearResults forced off, so they add to the
        /// grid instead of replacing it.
        /// </summary>
        private bool awaitingFirstResults;
        /// <summary>
        /// Set when a query starts. Cleared when starting fails and in QueryCompleted, unless
        /// spin-off queries remain. Result callbacks that arrive while it is false are dropped.
        /// </summary>
        private bool queryInProgress;
        #endregion Query tracking Constants

        /// <summary>
        /// Turned off while QC is active, through QcFunctionActive, so closing the column selector
        /// does not re-query the grid during a QC session.
        /// </summary>
        private bool enableRefresh = true;
        /// <summary>
        /// Serializes QueryResultsReceived callbacks and the merge of emergency ids. Monitor locks
        /// are re-entrant, so UpdateEmergencyGSIDs can take this lock again while
        /// QueryResultsReceived already holds it.
        /// </summary>
        private readonly Object sync = new Object();
        /// <summary>
        /// True while a row selection pushes new source studies into the QC controller.
        /// fixupController_OnQcCompleted ignores completion calls during that window, so the
        /// controller is not torn down in the middle of the update.
        /// </summary>
        private bool updatingQCDialog;
        /// <summary>
        /// Set after a successful QC action, so the selection changes made while the lists refresh
        /// do not reload the QC dialog. QueryCompleted clears it once QC is no longer active.
        /// </summary>
        private bool refreshingAfterSuccessfulFixup;
        private XmlNode allowedLocationsXml;
        /// <summary>
        /// The QC operation last chosen from the menu. PerformQcOperation dispatches on it, and row
        /// selection does not reload the dialog for QuickFixup or Merge.
        /// </summary>
        private ZenlaDex.QC.FixupController.QCOperations qcOperation;
        /// <summary>
        /// When true, QueryStarted creates a new queryId. Callers clear it to keep one id across
        /// follow-up refreshes of the same search.
        /// </summary>
        private bool isQueryStart = true;
        /// <summary>
        /// Result-cap flag of the last AddToWorkList call. It is kept here so the study count
        /// published after data binding, and after a grouping-state change, still carries the flag.
        /// </summary>
        private bool MaxResults = false;

        protected LocationsController locationsController;
        protected bool CDImportInProgress;

        /// <summary>
        /// Default wiring: a fresh definition, content model and view, together with the
        /// process-wide event aggregator and worklist model instances.
        /// </summary>
        protected WorkListContentController()
            : this(new WorkListMetaData(), MainEventAggregator.Instance, MainWorkListModel.Instance,
                   new WorkListContentModel(), new WorkListContentView()) {
        }


        /// <summary>
        /// The worklist controller that drives the management of the background worklists
        /// </summary>
        /// <param name="metaData"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="workListModel"></param>
        /// <param name="model"></param>
        /// <param name="view"></param>
        protected WorkListContentController(WorkListMetaData metaData, IEventAggregator eventAggregator, IWorkListModel workListModel, IWorkListContentModel model, IWorkListContentView view)
            : base(eventAggregator, model, view) {
            // Only the worklist model, content model and view are checked. metaData is stored as
            // given, and Initialize reads it.
            if (workListModel == null) {
                throw new ArgumentNullException("workListModel");
            }
            if (model == null) {
                throw new ArgumentNullException("model");
            }
            if (view == null) {
                throw new ArgumentNullException("view");
            }
            workListDefinition = metaData;
            this.workListModel = workListModel;
            workListContentModel = model;
            workListContentView = view;
        }

        public IUserPreferences UserPreferencesStore {
            set { userPreferences = value; }
        }
        
        public string QueryId {
            get { return queryId; }
            set { queryId = value; }
        }
        private bool showLuckyCharms;
        public bool ShowLuckyCharms {
            get { return showLuckyCharms; }
            set { showLuckyCharms = value; }
        }

        protected ArrayList allowedModalities;
        public ArrayList AllowedModalities {
            set { allowedModalities = value; }
        }

        public bool AllowColumnResize { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [allow column customize].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow column customize]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowColumnCustomize {
            get { return allowColumnCustomize; }
            set {
                // The value is stored first and pushed to the view if one exists. Initialize
                // pushes the stored value again, so setting this before Initialize also takes
                // effect.
                allowColumnCustomize = value;
                if (workListContentView != null) {
                    workListContentView.AllowColumnCustomize = allowColumnCustomize;
                }
            }
        }

        private bool configuringSimpleSearch;
        public bool ConfiguringSimpleSearch {
            get { return configuringSimpleSearch; }
            set {
                configuringSimpleSearch = value;
                if(workListContentView != null) {
                    workListContentView.ConfiguringSimpleSearch = configuringSimpleSearch;
                }
            }
        } 
        /// <summary>
        /// Should this worklist allow static studies?  
        /// Override this in the Search worklist controller to return true
        /// </summary>
        public virtual bool AllowStaticStudies { get { return false; } }

        /// <summary>
        /// Refresh the grid data
        /// </summary>
        public void RefreshGridData() {
            // Does nothing when the definition has no stored details. A static grid refreshes from
            // PacsStudyCache, using the study ids it already holds and asking only for the grid's
            // mapped columns, so no server query runs. Any other list type runs DoQuery again on
            // the whole definition.
            if (WorkListDefinition.WorkListDetails != null) {
                if (workListContentView.Grid.WorklistType == WorkListTypes.Static) {
                    List<GlobalStudyId> list = workListContentView.Grid.GetGlobalStudyIds();
                    // An empty static grid is left as it is.
                    if (list.Count > 0) {
                        string[] columns = workListContentView.Grid.ColumnMappings().ToArray();

                        ArrayList studies =
                            new ArrayList(
                                PacsStudyCache.GetInstance().GetPacsStudies(list.ToArray(), columns));
                        workListContentView.Grid.Databind(ref studies, true, true, "System", true);
                    }
                }
                else {
                    DoQuery(WorkListDefinition);
                }
            }
        } 

        /// <summary>
        /// Replace the contents of the results collected with these items
        /// Override this base method for the Search worklist and other static worklists
        /// </summary>
        public virtual void AddStaticStudies(List<PacsStudy> studies) {
            //	Default implementation is a no-op 
        }

        /// <summary>
        /// Remove these gsids from the view and the workList.  
        /// Override this base method for the Search worklist so that the search results are also purged
        /// </summary>
        protected virtual void RemoveStaticStudies(List<GlobalStudyId> gsids) {
            // The base class returns false for AllowStaticStudies, so by default removed studies
            // leave only the view and the stored worklist keeps them.
            if (AllowStaticStudies) {
                workListModel.RemoveStudiesFromWorkListAsync(WorkListDefinition.ListUid, gsids, null);
            }
        }

        /// <summary>
        /// Gets or sets the type of the allow column sort.
        /// </summary>
        /// <value>The type of the allow column sort.</value>
        public AllowSortingEnum AllowSorting {
            get { return allowSorting; }
            set {
                allowSorting = value;
                if (workListContentView != null) {
                    workListContentView.AllowSorting = allowSorting;
                }
            }
        }

        private bool restrictPaintSelect;
        public bool RestrictPaintSelect {
            get { return restrictPaintSelect; }
            set { restrictPaintSelect = value; }
        }

        public Control SplitWindowControl {
            get { return workListContentView.SplitWindowControl; }
            set { workListContentView.SplitWindowControl = value; }
        }

        public bool PerformSort {
            get { return performSort; }
            set { performSort = value; }
        }

        private bool disableSelect;
        public bool DisableSelect {
            get { return disableSelect; }
            set {
                disableSelect = value;
                if (workListContentView != null) {
                    workListContentView.DisableSelect = disableSelect;
                }
            }
        }
        public bool DisableGroupingColumn { get; set; }

        private bool singleSelect;
        public bool SingleSelect {
            get { return singleSelect; }
            set {
                singleSelect = value;
                if (workListContentView != null) {
                    workListContentView.SingleSelect = singleSelect;
                }
            }
        }

        private bool showContextMenu;
        public bool ShowContextMenu {
            get {
                return showContextMenu;
            }
            set {
                showContextMenu = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [show column selector].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show column selector]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowColumnSelector {
            get { return showColumnSelector; }
            set { showColumnSelector = value; }
        }

        public string NoResultsLabelText {
            set {
                if (workListContentView != null) {
                    workListContentView.NoResultsLabelText = value;
                }
            }
        }

        public bool ShowNoResultsLabel {
            set {
                if (workListContentView != null) {
                    workListContentView.ShowNoResultsLabel = value;
                }
            }
        }

        public virtual WorkListMetaData WorkListDefinition {
            get { return workListDefinition; }
            set {
                workListDefinition = value;
            }
        }

        public Control ComponentContainer {
            get { return componentContainer; }
            set {
                // Setting the container also reparents the view. Initialize copies the view's font
                // from this parent, so the container has to be set before Initialize runs.
                componentContainer = value;
                if (workListContentView != null) {
                    workListContentView.Parent = componentContainer;
                }
            }
        }

        /// <summary>
        /// Shows or hides both the grid and the expander that hosts it.
        /// </summary>
        public virtual void Show(bool show) {
            if (workListContentView != null) {
                workListContentView.Visible = show;
            }
            if (xpanderWorklist != null) {
                xpanderWorklist.Visible = show;
            }
        }

        public virtual List<IWorkListItem> SelectedWorkListItems {
            get {
                if (workListContentView != null) {
                    // A call from a thread other than the view's UI thread is marshalled with a
                    // blocking Invoke, so the caller gets the real selection. Without a view the
                    // result is null, and callers that read Count need a view.
                    if (workListContentView.InvokeRequired) {
                        WorkListContentView.GetSelectedWorkListItemsDelegate getSelectedWorkListDelegate = workListContentView.GetSelectedWorkList;
                        return workListContentView.Invoke(getSelectedWorkListDelegate, null) as List<IWorkListItem>;
                    } 
                    else {
                        return workListContentView.SelectedWorkList;  
                    }
                }
                else {
                    return null;
                }
            }
        }

        public virtual List<IWorkListItem> GetWorklistItems(List<WorklistPriorityGroupingRule> rules,
            Client.Core.Data.GetWorklistFlags flag) {
            if (workListContentView != null) {
                // Uses the same UI-thread marshalling as SelectedWorkListItems; the rules and flag
                // are passed as the Invoke arguments.
                if (workListContentView.InvokeRequired) {
                    WorkListContentView.GetWorklistItemsDelegate getWorklistItemsDelegate = workListContentView.GetWorkListItems;
                    return
                        workListContentView.Invoke(getWorklistItemsDelegate, new object[] {rules, flag}) as List<IWorkListItem>;
                } 
                return workListContentView.GetWorkListItems(rules, flag);
            }
            return null;
        }

        public bool DefaultGroupByPatientId {
            set {
                if (workListContentView != null) {
                    workListContentView.DefaultGroupByPatientId = value;
                }
            }
        }

        public VisibleStudyInfo[] StudiesInView {
            set {
                if (workListContentView != null) {
                    workListContentView.StudiesInView = value;
                }
            }
        }

        public void SetWorkListManually(PacsStudy study) {
            // Wraps one study in a list and binds it through the list overload.
            List<IWorkListItem> studies = new List<IWorkListItem> { study };

            SetWorkListManually(studies);
        }

        public void SetWorkListManually(List<PacsStudy> studies) {
            SetWorkListManually(studies.Cast<IWorkListItem>().ToList());
        }

        public void SetWorkListManually(List<IWorkListItem> items) {
            if (workListContentView != null) {
                workListContentView.SetWorkListManually(items);
            }
            // The count is published only for a non-null list, although a null list is still
            // handed to the view.
            if (items != null) {
                SendStudyCount();
            }
        }

        public List<PacsStudy> ViewedList {
            get { return viewedList; }
            set {
                if (workListContentView != null) {
                    workListContentView.ViewedList = value;
                }
            }
        }

        public DateTime LastUpdated {
            get { return lastUpdated; }
            set { lastUpdated = value; }
        }

        public bool AutoCycled { get; set; }

        public XPanderWorklist XpanderWorklist {
            get { return xpanderWorklist; }
            set { xpanderWorklist = value; }
        }

        public Client.Core.Data.SortColumns SortColumns
        {
            get
            {
                if (workListContentView == null) 
                    return null;
                return workListContentView.SortColumns;
            }
            set
            {
                workListContentView.SortColumns = value;
            }
        }

        public Client.Core.Data.SortColumns DefaultSortColumns
        {
            get
            {
                if (workListContentView == null) 
                    return null;
                return workListContentView.DefaultSortColumns;
            }
            set
            {
                workListContentView.DefaultSortColumns = value;
            }
        }
        
        public void ExpandAll()
        {
            workListContentView.ExpandAll();
        }

        public void CollapseAll()
        {
            workListContentView.CollapseAll();
        }
        
        public WorkListControllerTypes WorkListControllerType {
            get { return worklistControllerType; }
            set { worklistControllerType = value; }
        }

        public bool EnableRefresh {
            get { return enableRefresh; }
            set { enableRefresh = value; }
        }

        public bool QcFunctionActive {
            get { return qcFunctionActive; }
            // Besides the view flag, entering QC turns refresh off and leaving QC turns it back
            // on, whatever EnableRefresh held before.
            set {
                qcFunctionActive = value;
                if(workListContentView != null) {
                    workListContentView.QcFunctionActive = qcFunctionActive;
                }
                enableRefresh = !value;
            }
        }

        public IWorkListContentView WorkListContentView {
            get {
                return workListContentView;
            }
            set {
                workListContentView = value;
            }
        }

        /// <summary>
        /// Read-Write - The number of spun-off requests operating to keep previous AE queries alive for combined deduped
        /// result-loading.  Track the number as it gets finished, so that we know when all requests are done
        /// </summary>
        public int SpinoffQueriesInProgress { get; set; }

        // Workaround for explicit loop breaking in DoQuery when N searches for one pid have been made
        public bool IsQueryStart {
            get { return isQueryStart; }
            set { isQueryStart = value; }
        }

        public PriorityGroupingState PriorityGroupingState
        {
            get { return workListContentView.PriorityGroupingState; }
            set  
            {
                // The grid is sorted again right after the view takes the new grouping state.
                workListContentView.PriorityGroupingState = value; 
                workListContentView.SortGrid();
            }
        }

        /// <summary>
        /// The setter is public and the getter private. InitializeFixupController creates the
        /// controller for each QC menu action, and fixupController_OnQcCompleted shuts it down and
        /// clears it.
        /// </summary>
        public IFixupController FixupController { private get; set; }

        #region overridden ViewController members
        /// <summary>
        /// Initialize the view and the 
        /// </summary> 
        public override bool Initialize() {
            // Requires ComponentContainer to be set, because the view's Font is copied from its
            // parent. Handlers are attached before the view is configured and initialized, so
            // events the view raises during its own Initialize already reach this controller.
            log.Debug("Initialize: setting up worklist");


            workListContentView.RequestPersonalCycleWorklistUpdate += workListContentView_RequestPersonalCycleWorklistUpdate;
            
            workListContentView.RequestPriorityGroupingCountStatesUpdate += workListContentView_RequestPriorityGroupingCountStatesUpdate;
            workListContentView.RequestPriorityGroupingButtonStateUpdate += workListContentView_RequestPriorityGroupingButtonStateUpdate;

            workListContentView.RequestAllPersonalCycleWorklistsStateChange += workListContentView_RequestAllPersonalCycleWorklistsStateChange;

            // event wire
            // event handling
            workListContentView.ActiveSortOrdinalsUpdate += workListContentView_ActiveSortOrdinalsUpdate;
            workListContentView.OpenItems += workListContentView_OpenItems;
            workListContentView.retrieveItemsEvent += workListContentView_retrieveItemsEvent;
            workListContentView.itemChangedEvent += workListContentView_itemChangedEvent;
            workListContentView.LaunchColumnSelectorEvent += worklistContentView_LaunchColumnSelector;
            workListContentView.ColumnAddedEvent += workListContentView_ColumnAdded;
            workListContentView.ColumnMovedEvent += workListContentView_ColumnMovedEvent;
            workListContentView.ColumnRemovedEvent += workListContentView_RemoveColumn;
            workListContentView.ColumnHiddenEvent += workListContentView_ColumnHiddenEvent;
            workListContentView.ColumnsChangedEvent += workListContentView_ColumnsChangedEvent;
            workListContentView.ColumnResizeEvent += workListContentView_ResizeColumn;
            workListContentView.RefreshGridEvent += workListContentView_RefreshGrid;
            workListContentView.RequestGridRefreshEvent += new EventHandler(workListContentView_RequestGridRefreshEvent);
            workListContentView.workListItemDoubleClickEvent += workListContentView_workListItemDoubleClickEvent;
            workListContentView.LaunchKeywordsEvent += workListContentView_LaunchKeywords;
            workListContentView.studyUpdated += workListContentView_studyUpdated;
            workListContentView.StudyAttributeUpdated += new WrappedDataGrid.StudyAttributeUpdatedHandler(workListContentView_StudyAttributeUpdated);
            workListContentView.rowSelectionEvent += workListContentView_rowSelection;
            workListContentView.importItemsEvent +=workListContentView_importItemsEvent;
            workListContentView.claimUnclaimEvent +=workListContentView_claimUnclaimEvent;
            workListContentView.OnMultiKeywords += workListContentView_OnMultiKeywords;
            workListContentView.AfterDataBind += workListContentView_AfterDataBind;

            // configure the view
            workListContentView.WorkListColumns = WorkListDefinition.WorkListColumns;
            workListContentView.RestrictPaintSelect = restrictPaintSelect;
            workListContentView.ShowContextMenu = showContextMenu;
            workListContentView.DisableSelect = disableSelect;
            workListContentView.SingleSelect = singleSelect;
            
            workListContentView.Parent = componentContainer;
            workListContentView.Font = workListContentView.Parent.Font;
            workListContentView.WorklistUid = this.WorkListDefinition.ListUid;
            // Default sort columns are rebuilt from the definition's XML and tagged with the list
            // uid and the current cluster id. UpdateWorklistColumns repeats this after a
            // definition change.
            workListContentView.DefaultSortColumns = new Client.Core.Data.SortColumns(WorkListDefinition.DefaultSortColumnsXml, this.WorkListDefinition.WorkListType) { ListUid = WorkListDefinition.ListUid, ClusterId = Cluster.CurrentId};
            workListContentView.WorklistType = WorkListDefinition.WorkListType;
            workListContentView.ActiveSort = WorkListDefinition.ActiveSort;
            workListContentView.AccelerateViewing = WorkListDefinition.AccelerateViewing;
            workListContentView.ActiveSortOrdinals = WorkListDefinition.ActiveSortOrdinals;
            workListContentView.AllowColumnResize = AllowColumnResize;
            workListContentView.AllowColumnCustomize = allowColumnCustomize;
            workListContentView.ConfiguringSimpleSearch = configuringSimpleSearch;
            workListContentView.ShowLuckyCharms = showLuckyCharms;
            workListContentView.PerformSort = performSort;
            workListContentView.QcFunctionActive = qcFunctionActive;
            workListContentView.Mode = mode;
            
            workListContentView.AllowGroupingColumn = !DisableGroupingColumn;
            // view data binding code
            workListContentView.Initialize();

            // Rules are built only after the view is initialized, then given to the view and to
            // expander listeners.
            UpdatePriorityGroupingRules();

            return true;
        }

        /// <summary>
        /// Relays the view's grouping button request unchanged to the outside listeners.
        /// </summary>
        void workListContentView_RequestPriorityGroupingButtonStateUpdate(string listUid, PriorityGroupingState newState) {
            if (RequestPriorityGroupingButtonStateUpdate != null) {
                RequestPriorityGroupingButtonStateUpdate(listUid, newState);
            }
        }
      
        private void workListContentView_AfterDataBind(object sender, EventArgs e) {
            // Every data bind republishes the study count with the result-cap flag kept from the
            // last AddToWorkList.
            SendStudyCount(MaxResults);
        }

        void workListContentView_RequestPriorityGroupingCountStatesUpdate(object sender, PriorityGroupingCountStates state) {
            // Publishes the counts supplied by the view instead of reading the view's current
            // ones.
            SendStudyCount(state);
        }

        void workListContentView_RequestAllPersonalCycleWorklistsStateChange(bool activateFirstPatient) {
            if (RequestAllPersonalCycleWorklistsStateChange != null) {
                RequestAllPersonalCycleWorklistsStateChange(activateFirstPatient);
            }
        }

        private void workListContentView_RequestPersonalCycleWorklistUpdate(object sender) {
            if (RequestPersonalCycleWorklistUpdate != null) {
                RequestPersonalCycleWorklistUpdate(sender);
            }
        }

        void workListContentView_RequestGridRefreshEvent(object sender, EventArgs e) {
            // A refresh is requested only for a worklist with stored details, and the request
            // names its ListRef.
            if (RequestWorklistRefresh != null && WorkListDefinition.WorkListDetails != null) {
                RequestWorklistRefresh(WorkListDefinition.ListRef);
            }
        }
        /// <summary>
        /// Re-raises the view's multi-keyword request with this controller as the sender.
        /// </summary>
        void workListContentView_OnMultiKeywords(object sender, MultiKeywordsEventArgs args) {
            if (OnMultiKeywords != null) {
                OnMultiKeywords(this, args);
            }
        }
        /// <summary>
        /// Shutdown this worklist view controller and all it's resources
        /// </summary>
        public override void ShutDown() {
            // Handlers are detached from the view before the view is shut down and disposed. The
            // column selector, content model, view and keywords controller are shut down and their
            // references nulled; the expander is disposed. The outgoing events are then set to
            // null, so this controller no longer holds references to their listeners.
            log.Debug("ShutDown: shutting down worklist content controller");

            if (workListContentView != null) {
                workListContentView.ActiveSortOrdinalsUpdate -= workListContentView_ActiveSortOrdinalsUpdate;
                workListContentView.OpenItems -= workListContentView_OpenItems;
                workListContentView.retrieveItemsEvent -= workListContentView_retrieveItemsEvent;
                workListContentView.itemChangedEvent -= workListContentView_itemChangedEvent;
                workListContentView.LaunchColumnSelectorEvent -= worklistContentView_LaunchColumnSelector;
                workListContentView.ColumnAddedEvent -= workListContentView_ColumnAdded;
                workListContentView.ColumnMovedEvent -= workListContentView_ColumnMovedEvent;
                workListContentView.ColumnRemovedEvent -= workListContentView_RemoveColumn;
                workListContentView.ColumnHiddenEvent -= workListContentView_ColumnHiddenEvent;
                workListContentView.ColumnsChangedEvent -= workListContentView_ColumnsChangedEvent;
                workListContentView.ColumnResizeEvent -= workListContentView_ResizeColumn;
                workListContentView.RefreshGridEvent -= workListContentView_RefreshGrid;
                workListContentView.RequestGridRefreshEvent -= workListContentView_RequestGridRefreshEvent;
                workListContentView.workListItemDoubleClickEvent -= workListContentView_workListItemDoubleClickEvent;
                workListContentView.LaunchKeywordsEvent -= workListContentView_LaunchKeywords;
                workListContentView.studyUpdated -= workListContentView_studyUpdated;
                workListContentView.rowSelectionEvent -= workListContentView_rowSelection;
                workListContentView.importItemsEvent -= workListContentView_importItemsEvent;
                workListContentView.OnMultiKeywords -= workListContentView_OnMultiKeywords;
            }

            if (columnSelectorController != null) {
                columnSelectorController.ShutDown();
                columnSelectorController = null;
            }

            if (workListContentModel != null) {
                workListContentModel.ShutDown();
                workListContentModel = null;
            }

            if (workListContentView != null) {
                workListContentView.ShutDown();
                workListContentView.Dispose();
                workListContentView = null;
            }
            if (xpanderWorklist != null) {
                xpanderWorklist.Dispose();
            }
            if (keywordsController != null)
            {
                keywordsController.ShutDown();
                keywordsController = null;
            }

            updateCycleList = null;
            workListColumnsChanged = null;
            workListItemDoubleClickEvent = null;
            retrieveItemsEvent = null;
            OpenItems = null;
            queryEvent = null;
            itemChangedEvent = null;
            studyUpdated = null;
            OnExportWorklist = null;
            OnImportWorklist = null;
            OnMultiKeywords = null;

            RequestPersonalCycleWorklistUpdate = null;
            RequestXpanderPriorityGroupingRulesUpdate = null;
            RequestAllPersonalCycleWorklistsStateChange = null;
            RequestXpanderCycleButtonStateChange = null;
            RequestPriorityGroupingButtonStateUpdate = null;
            RequestWorklistRefresh = null;

            // The base class shuts down last, after every child it may still reference has been
            // released.
            base.ShutDown();
        }

        public void CloseColumnSelector() {
            if (workListContentView != null) {
                workListContentView.CloseColumnSelector();
            }
        }

        #endregion overridden ViewController members

        /// <summary>
        /// Returns -1 when there is no view, the same value the view gives for an item it does not
        /// contain.
        /// </summary>
        public int GetRowNumber(IWorkListItem item) {
            if (workListContentView != null) {
                return workListContentView.GetRowNumber(item);
            }
            return -1;
        }

        /// <summary>
        /// True as soon as one item has a row in this grid. A null or empty list gives false.
        /// UpdateStudyAttributeEvent uses this to skip worklists that do not show the updated
        /// studies.
        /// </summary>
        public bool SomeItemsExist(List<IWorkListItem> items) {
            if (items != null) {
                foreach (var item in items) {
                    if (workListContentView.GetRowNumber(item) != -1) {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// GetCriteria reads this controller's WorkListDefinition, not queryMetaData, so the copy
        /// always gets the controller's own criteria converted to SQL. When the stored criteria is
        /// not serialized QueryContentData, the copy's criteria becomes an empty string.
        /// </summary>
        private WorkListMetaData ConvertCriteriaXMLToSQL(WorkListMetaData queryMetaData) {
            WorkListMetaData sqlMD = new WorkListMetaData(queryMetaData);
            WorkListMetaDataData wlmd = sqlMD.WorkListDetails;
            // The metadata is copied, so writing SQL into the criteria does not change the saved
            // definition. Integrated-report (sign-off) lists keep their criteria.
            if (wlmd != null && sqlMD.WorkListType != WorkListTypes.IntegratedReports && sqlMD.WorkListType != WorkListTypes.StandardSignature) {
                WorkListMetaDataData.WorkListMetaDataRow md = wlmd.WorkListMetaData[0];
                md.Criteria = GetCriteria();
            }
            return sqlMD;
        }

        /// <summary>
        /// Only criteria stored as serialized QueryContentData are converted; they are recognised
        /// by an ordinal search for the element's opening tag. Any other text, a null criteria or a
        /// definition without metadata rows gives an empty string.
        /// </summary>
        private string GetCriteria()
        {
            if (WorkListDefinition.WorkListDetails.WorkListMetaData != null && WorkListDefinition.WorkListDetails.WorkListMetaData.Count > 0)
            {
                WorkListMetaDataData.WorkListMetaDataRow md = WorkListDefinition.WorkListDetails.WorkListMetaData[0];
                if (!md.IsCriteriaNull())
                {
                    QueryContentData queryContents = null;
                    if (md.Criteria.IndexOf("<QueryContentData", StringComparison.Ordinal) != -1)
                    {
                        UTF8XmlSerializer deserializer = new UTF8XmlSerializer(typeof(QueryContentData));
                        queryContents = (QueryContentData)deserializer.Deserialize(md.Criteria);
                    }
                    if (queryContents != null)
                    {
                        return QueryOperator.BuildSQL(queryContents);
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// True only when the stored criteria deserialize and QueryOperator builds non-empty SQL
        /// from them.
        /// </summary>
        public bool HasCriteria() {
            return !string.IsNullOrEmpty(GetCriteria());
        }

        /// <summary>
        /// Perform a query for this worklist.  This queries where we already know the existing studies to be
        /// no new studies should be added, only updated existing studies will be considered.
        /// </summary>
        /// <param name="queryMetaData"></param>
        /// <param name="performingPartialRefresh"></param>
        /// <returns></returns>
        public bool DoQuery(WorkListMetaData queryMetaData, bool performingPartialRefresh) {

            // With performingPartialRefresh false, this is simply the plain DoQuery. Otherwise
            // only the AeRef of the first metadata row decides. A null or 0 runs the definition as
            // it is, -2 runs a copy with AeRef cleared, and any other value returns true without
            // querying. A definition without metadata rows returns false.
            if (performingPartialRefresh) {
                log.Debug("DoQuery: Processing a study arrival refresh, only updating local studies.");

                if (queryMetaData != null && queryMetaData.WorkListDetails != null && queryMetaData.WorkListDetails.WorkListMetaData != null && queryMetaData.WorkListDetails.WorkListMetaData.Rows.Count > 0) {
                    WorkListMetaData newWorklist = null;

                    WorkListMetaDataData.WorkListMetaDataRow workListMetaData = queryMetaData.WorkListDetails.WorkListMetaData[0];
                    if (workListMetaData.IsAeRefNull() || workListMetaData.AeRef == 0) {
                        // this is a local query, and therefore we may proceed to run the constrained query as normal
                        newWorklist = queryMetaData;
                    } else if (workListMetaData.AeRef == -2) {
                        // this is a query against a remote location, but a normal worklist refresh...
                        // so we want to ignore the criteria-griefing part of this worklist's metadata and
                        // ask for all studies in this designated location, so that we can simply look for studies to update this way
                        newWorklist = new WorkListMetaData(queryMetaData);
                        // The copy is edited, not queryMetaData. AcceptChanges commits the edit,
                        // so the copied row no longer reports a pending change.
                        newWorklist.WorkListDetails.WorkListMetaData[0].SetAeRefNull();
                        newWorklist.WorkListDetails.AcceptChanges();
                    }

                    if (newWorklist == null)
                        return true; // nothing to do but just return true, no failures to report

                    // ensure the previous and curr query flags are tracking the state we are in
                    queryFailed = false;
                    workListContentView.ShowNoResultsLabel = false;
                    awaitingFirstResults = true;
                    queryInProgress = true;

                    bool result;
                    try {
                        WorkListMetaData updWorkListMetaData = ConvertCriteriaXMLToSQL(newWorklist);
                        // Unlike the full query overloads, this one passes LastUpdated from the
                        // previous result set.
                        result = WorklistServiceAgent.GetInstance.DoQuery(this, updWorkListMetaData, LastUpdated);
                    }
                    catch (Exception ex) {
                        log.Error("DoQuery: Error attempting to process a partial worklist refresh.", ex);
                        result = false;
                    }

                    // A query that fails to start shows the network error and clears
                    // queryInProgress, so any stray callbacks are dropped.
                    if (!result) {
                        // display our query failed messages
                        ShowWorkListFeedbackMessage(FeedbackStatus.NetworkError);
                        queryFailed = true;
                        queryInProgress = false;
                    }
                    return result;
                } else {
                    return false;
                }

            }
            return DoQuery(queryMetaData); 
        }

        /// <summary>
        /// Do query as part of a pacs location (maybe system or others).
        /// </summary>
        /// <param name="queryMetaData"></param>
        /// <returns></returns>
        public bool DoQuery(WorkListMetaData queryMetaData) {
            // A full query over the definition that clears earlier results and gives no emergency
            // reason.
            return DoQuery(queryMetaData, true, null);
        }

        /// <summary>
        /// At a minimum, called to do the Legacy index file group of workllists
        /// </summary>
        /// <param name="queryMetaData"></param>
        /// <param name="clearResults"></param>
        /// <param name="emergencyReason"></param>
        /// <returns></returns>
        public bool DoQuery(WorkListMetaData queryMetaData, bool clearResults, string emergencyReason) {
            // Per-query flags are reset before starting. awaitingFirstResults lets the first
            // completed result set apply its ClearResults flag, and queryInProgress lets
            // QueryResultsReceived accept callbacks.
            queryFailed = false;
            workListContentView.ShowNoResultsLabel = false;
            awaitingFirstResults = true;
            queryInProgress = true;

            bool result;
            try {
                WorkListMetaData sqlMD = ConvertCriteriaXMLToSQL(queryMetaData);
                // The emergency ids gathered so far go out with the query, so studies already
                // granted stay included.
                result = WorklistServiceAgent.GetInstance.DoQuery(this, sqlMD, clearResults, emergencyReason, emergencyGSIDs);
            }
            catch (Exception ex) {
                // Here exceptions become a false result and go through the same failure handling
                // as a refused query.
                log.Error("DoQuery: Error attempting to process a metadata-based query.", ex);
                result = false;
            }
            
            if (!result) {
                ShowWorkListFeedbackMessage(FeedbackStatus.NetworkError);
                queryFailed = true;
                queryInProgress = false;
            }

            return result;
        }

        /// <summary>
        /// Constraint of the previous constraint-based query. A different constraint with
        /// clearResults set drops the gathered emergency ids. Export also reuses this string as the
        /// finder's criteria.
        /// </summary>
        private string prevConstraint = "";
        public bool DoQuery(string constraint, string[] columns,  bool clearResults, string emergencyReason) {
            // Example: querying "A" and then "B" with clearResults true clears emergencyGSIDs.
            // Querying "A" again, or "B" with clearResults false, keeps them.
            if (constraint != prevConstraint) {
                if (clearResults) {
                    emergencyGSIDs = null;
                }
            }
            prevConstraint = constraint;
            // The called overload runs the same check, but prevConstraint already equals
            // constraint by then, so nothing more is cleared.
            return DoQuery(constraint, columns, clearResults, emergencyReason, WorkListTypes.User);
        }

        /// <summary>
        /// Constraint query against the system, with an explicit search type and no location id.
        /// </summary>
        public bool DoQuery(string constraint, string[] columns, bool clearResults, string emergencyReason, WorkListTypes searchType) {
            queryFailed = false;
            workListContentView.ShowNoResultsLabel = false;
            awaitingFirstResults = true;
            queryInProgress = true;

            if (constraint != prevConstraint) {
                if (clearResults) {
                    emergencyGSIDs = null;
                }
            }
            prevConstraint = constraint;
            bool result;
            try {
                result = WorklistServiceAgent.GetInstance.DoQuery(this, constraint, columns, clearResults, emergencyReason, emergencyGSIDs, searchType);
            } catch (Exception ex) {
                log.Error("DoQuery: Error attempting to process a metadata-based query.", ex);
                result = false;
            }

            if (!result) {
                ShowWorkListFeedbackMessage(FeedbackStatus.NetworkError);
                queryFailed = true;
                queryInProgress = false;
            }

            return result;
        }

        /// <summary>
        /// Called to query remote locations for the specified string - entry point for legacy tree selection queries.
        /// </summary>
        /// <param name="constraint"></param>
        /// <param name="columns"></param>
        /// <param name="globalId"></param>
        /// <param name="clearResults"></param>
        /// <param name="emergencyReason"></param>
        /// <returns></returns>
        public bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, string emergencyReason) {

            if (constraint != prevConstraint) {
                if (clearResults) {
                    emergencyGSIDs = null;
                }
            }
            prevConstraint = constraint;
            // Legacy tree entry point: a non-blocking query that replaces existing rows, as a user
            // worklist search.
            return DoQuery(constraint, columns, globalId, clearResults, false, true, emergencyReason, WorkListTypes.User);
        }

        public bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, bool waitForCompletion, bool replaceExisting, string emergencyReason) {

            if (constraint != prevConstraint) {
                if (clearResults) {
                    emergencyGSIDs = null;
                }
            }
            prevConstraint = constraint;
            return DoQuery(constraint, columns, globalId, clearResults, waitForCompletion, replaceExisting, emergencyReason, WorkListTypes.User);
        }

        /// <summary>
        /// Query a location with the given constraint, optionally blocking until the query is complete.
        /// Used for query in combined deduping of results from multiple AEs.
        /// </summary>
        /// <param name="constraint"></param>
        /// <param name="columns"></param>
        /// <param name="globalId"></param>
        /// <param name="clearResults"></param>
        /// <param name="waitForCompletion"></param>
        /// <param name="replaceExisting"></param>
        /// <param name="emergencyReason"></param>
        /// <param name="currentWorklistType"></param>
        /// <returns></returns>
        public bool DoQuery(string constraint, string[] columns, GlobalAeId globalId, bool clearResults, bool waitForCompletion, bool replaceExisting, string emergencyReason, WorkListTypes currentWorklistType) {
            // Main constraint query against a given location. The flags are reset first, just like
            // in the definition-based overloads.
            queryFailed = false;
            workListContentView.ShowNoResultsLabel = false;
            awaitingFirstResults = true;
            queryInProgress = true;
            if (constraint != prevConstraint) {
                if (clearResults) {
                    emergencyGSIDs = null;
                }
            }
            prevConstraint = constraint;
            bool result;

            try {
                // Blocking path: the content model runs the query itself. For the lifetime of the
                // using block, the bridge relays the model's query events into QueryStarted,
                // QueryResultsReceived and QueryCompleted on this controller, so results take the
                // same route as service agent results.
                if (waitForCompletion) {
                    using (new WorklistModelToAgentCallbackBridge(workListContentModel, this)) {
                        result = workListContentModel.DoQuery(constraint, columns, globalId, clearResults, waitForCompletion, replaceExisting, emergencyReason, emergencyGSIDs, currentWorklistType);
                    }
                } 
                else {
                    wlog.InfoFormat("Worklist query from {0} with constraints {1}", WorkListControllerType.ToString(), constraint);
                    // Non-blocking path. The workflow log entry names the controller type and the
                    // constraint, and the service agent is handed this controller as its callback.
                    result = WorklistServiceAgent.GetInstance.DoQuery(this, constraint, columns, globalId, clearResults, replaceExisting, emergencyReason, emergencyGSIDs, currentWorklistType);
                }
            }
            catch (Exception ex) {
                // Unlike the other overloads, exceptions here are logged and rethrown, so the
                // failure block below does not run for them.
                log.Error("DoQuery: Error attempting to process a constraint based query against a non-system location.", ex);
                throw;
            }
            
            if (!result) {
                ShowWorkListFeedbackMessage(FeedbackStatus.NetworkError);
                queryFailed = true;
                queryInProgress = false;
            }

            return result;
        }

        /// <summary>
        /// When the worklist's remote query is complete at the time that it is removed from the home page, 
        /// tell the command to stop sending events to this controller.
        /// </summary>
        public bool StopQuery() {
            AddQueryToStopList(); // Since the command is later garbage collected before the query is complete, set a flag so that it can be ignored by this controller when it is eventually finished.
            return true;
        }

        /// <summary>
        /// Records the key of the command that last reported QueryStarted, and only once. Nothing
        /// is recorded before any query has started, because queryId is still empty then.
        /// </summary>
        public void AddQueryToStopList() {
            if (queryId != "") {
                lock (queriesToStop) {
                    if (!queriesToStop.Contains(queryCommandKey)) {
                        queriesToStop.Add(queryCommandKey); // Here it could be tagged specifically to be able to identify instances that belog to the same expander
                    }
                }
            }
        }

        public void DiscardAsyncQueryResults() {
            // Cancels by the expander's ListRef, so XpanderWorklist has to be set.
            WorklistServiceAgent.GetInstance.CancelAsyncQuery(XpanderWorklist.ListRef);

        }

        /// <summary>
        /// Release the command, restart the query so that the same worklist can be done again
        /// </summary>
        /// <param name="commands"></param>
        public void ReQuerySources(ArrayList commands) {
            // awaitingFirstResults and the no-results label are left alone. If earlier results
            // already arrived, the re-queried result sets come in with ClearResults forced off. On
            // failure only queryInProgress is cleared and no message is shown.
            queryFailed = false;
            queryInProgress = true;
            
            bool result;
            try {
                result = WorklistServiceAgent.GetInstance.ReQuerySources(this, commands);
            }
            catch (Exception ex) {
                log.Error("ReQuerySources: Error attempting to re-query a list of sources.", ex);
                result = false;
            }

            if (!result) {                
                queryInProgress = false;
            }
        }
        
        #region studies in worklist
        private void SendStudyCount() {
            SendStudyCount(false);
        }

        private void SendStudyCount(bool maxResults) {
            SendStudyCount(maxResults, null);
        }

        void SendStudyCount(PriorityGroupingCountStates state) {
            SendStudyCount(false, state);
        }

        /// <summary>
        /// Counts every data item in the view, not just the selected ones. When no grouping counts
        /// are given, the view's current priority grouping counts are published.
        /// </summary>
        void SendStudyCount(bool maxResults, PriorityGroupingCountStates state) {
            int numStudies = workListContentView.GetWorklistDataItems().Count;
            
            Publish(new StudyCountEvent {
                                            Sender = this,
                                            NumStudies = numStudies,
                                            MaxResults = maxResults,
                                            PriorityGroupingCountStates = state ?? workListContentView.PriorityGroupingCountStates
                                        });
        }

        public int GetStudyCount() {
            // Returns 0 when there is no view, for example after ShutDown.
            return workListContentView == null ? 0 : workListContentView.GetStudyCount();
        }
        #endregion studies in worklist

        public void SelectAll() {
            if (workListContentView != null) {
                workListContentView.SelectAll();
            }
        }

        public void DeselectAll() {
            if (workListContentView != null) {
                workListContentView.DeselectAll();
            }
        }

        /// <summary>
        /// Need a hacked way to trigger the text report for the item selected.  This is easier than adding in a button on
        /// the tray link which otherwise has some inappropriate style.
        /// </summary>
        public void OpenText() {
            // Only a single selection opens the final text report; any other selection count does
            // nothing.
            if (SelectedWorkListItems.Count != 1) {
                return;
            }
            if (OpenItems != null) {                
                OpenItemsEventArgs args = new OpenItemsEventArgs(new ArrayList(SelectedWorkListItems), WorkListItemOpenActions.OpenFinalTextReport) {IsQcActive = QcFunctionActive};
                OpenItems(this, args);
            }
        }

        /// <summary>
        /// Need a hacked way to trigger the default study for the item selected.  This is easier than adding in a button on
        /// the tray link.
        /// </summary>
        public void OpenImage() {
            if (SelectedWorkListItems.Count == 0) {
                return;
            }

            if (OpenItems != null) {
                // Example: three selected studies get ForceOpenStudy, OpenStudyForComparison and
                // OpenStudyForComparison in that order, and the event's action comes from the
                // first one.
                int i = 0;
                foreach (IWorkListItem item in SelectedWorkListItems) {
                    item.WorkListItemOpenAction = (i == 0) ? WorkListItemOpenActions.ForceOpenStudy : WorkListItemOpenActions.OpenStudyForComparison;
                    i++;
                }
                IWorkListItem firstRow = SelectedWorkListItems[0];
                // since the first row gets forcibly opened, the default study will not take effect- we don't need to check it
                OpenItemsEventArgs args = new OpenItemsEventArgs(new ArrayList(SelectedWorkListItems), firstRow.WorkListItemOpenAction) { Context = new ShowStudyInViewContextClass(this), IsQcActive = QcFunctionActive };
                OpenItems(this, args);
            }
        }

        /// <summary>
        /// enable if at least 1 study is selected
        /// </summary>
        private void EnableWorkListButtons() {
            // Runs on row selection and attribute changes. Without an expander there are no
            // buttons to update.
            if (XpanderWorklist == null) {
                return;
            }

            int selected = SelectedWorkListItems.Count;
            // The text button needs exactly one selected item. The image button needs at least one
            // selected PacsStudy that is authorized to open images; other item kinds are skipped
            // by OfType.
            XpanderWorklist.EnableTextButton = (selected == 1);

			if (selected > 0) {
                // look for at least 1 study with the open images property set
                bool openImages = false;
                foreach (PacsStudy study in SelectedWorkListItems.OfType<PacsStudy>()) {
                    if ((study != null) && study.IsOpenImagesAuthorized()) {
                        openImages = true;
                        break;
                    }
                }
                XpanderWorklist.EnableImageButton = openImages;
            } else {
                XpanderWorklist.EnableImageButton = false;
            }

        }

        /// <summary>
        /// Makes the row containing this gsid selected and visible if this component is initialized.  For the search
        /// worklist, the gsid will be placed in the work list if it is not found.
        /// </summary>
        /// <param name="gSID"></param>
        /// <returns></returns>
        public int SelectRow(GlobalStudyId gSID) {
            int result = -1;
            if (workListContentView != null) {
                result = workListContentView.SelectRow(gSID);
            }

            return result;
        }

        /// <summary>
        ///  Makes this rowNumber of the datagrid visible if the row exists in
        ///  the world exists.
        /// </summary>
        public int SelectRow(int rowNumber) {
            int result = -1;
            // Row numbers of 0 or less return -1 without asking the view.
            if (rowNumber > 0) {
                result = workListContentView.SelectRow(rowNumber);
            }

            return result;
        }

        public int SelectRows(GlobalStudyId[] gSIDs) {
            int result = -1;
            if (workListContentView != null) {
                result = workListContentView.SelectRows(gSIDs);
            }

            return result;
        }

        #region event handlers


        private void workListContentView_retrieveItemsEvent(object sender, ArrayList workList) {
            if (retrieveItemsEvent != null) {
                // Re-raised with this controller as the sender instead of the view.
                retrieveItemsEvent(this, workList);
            }
        }

        // Remove all the studies affected by this event
        public void HandleEvent(StudiesRemovedFromWorkListViewEvent e) {
            // The order of steps matters. Listeners hear StudiesRemovedFromWorkListEvent before
            // the grid changes. Auto-cycle is turned off when the event says all studies were
            // removed. Each study is then removed without selecting a next row, and the grid is
            // sorted once. After that, static worklists also drop the ids from storage, and the
            // count and buttons are refreshed.
            List<GlobalStudyId> gsids = e.Studies.Select(s => s.GlobalStudyId).ToList();

            log.Debug("HandleEvent<StudiesRemovedFromWorkListViewEvent>: removing items from worklist");

            RaiseStudiesRemovedEvent(e.Studies);
            if (e.AllRemoved) {
                Publish(new DisableAutoCycleEvent());
            }

            foreach (PacsStudy study in e.Studies) {
                workListContentView.RemoveItem(study, false);
            }

            workListContentView.SortGrid();

            // remove the gsids from the worklist
            RemoveStaticStudies(gsids);
            // send the study count
            SendStudyCount();

            EnableWorkListButtons();
        }

        /// <summary>
        /// Virtual, so a subclass can change what is published when studies leave the view.
        /// </summary>
        protected virtual void RaiseStudiesRemovedEvent(List<PacsStudy> studies) {
            Publish(new StudiesRemovedFromWorkListEvent { Studies = studies });
        }

        private void workListContentView_itemChangedEvent(object sender, IWorkListItem item) {
            if (itemChangedEvent != null) {
                itemChangedEvent(this, item);
            }
        }

        /// <summary>
        /// Save off the active sort so that it will be serialized back to the worklist definition.
        /// After the property is set, save active sort ordinals for the worklist
        /// </summary>
        /// <param name="ordinals">the hashtable of new active sort ordinals</param>
        protected virtual void workListContentView_ActiveSortOrdinalsUpdate(Hashtable ordinals) {
            // Stores the ordinals on the definition and saves them at once, through the content
            // model, under this list's ListRef.
            WorkListDefinition.ActiveSortOrdinals = ordinals;
            
            // get the list ref, and save the ordinals
            long listRef = WorkListDefinition.ListRef;
            workListContentModel.SaveWorkListOrdinals(listRef, WorkListDefinition.ActiveSortOrdinals);
        }
        #endregion event handlers

        private void workListContentView_OpenItems(object sender, OpenItemsEventArgs args) {
            if (OpenItems != null) {
                // The current QC state is stamped onto the arguments before they are re-raised
                // with this controller as the sender. Without listeners the request is dropped.
                args.IsQcActive = QcFunctionActive;
                OpenItems(this, args);
            }
        }

        private void workListContentView_ColumnAdded(ColumnStruct col, int ordinal) {
            // The mapping is "attributeClass.attributeName", the same key that FindColumnByMapping
            // and the UserListColumn rows use.
            WorkListDataColumn newCol =
                new WorkListDataColumn {
                                           Mapping = col.attributeClass + "." + col.attributeName,
                                           Ordinal = ordinal,
                                           Caption = col.displayText,
                                           LRConstant = col.LRConstant
                                       };
            
            // The new column must not already exist.  If it does, remove it
            for (int i = 0; i < WorkListDefinition.WorkListColumns.Count; i++) {
                WorkListDataColumn item = WorkListDefinition.WorkListColumns[i] as WorkListDataColumn;
                if (item == null) {
                    continue;
                }
                if (item.Mapping == newCol.Mapping) {
                    WorkListDefinition.WorkListColumns.RemoveAt(i);
                    if (ordinal <= i) {
                        break;
                    }
                    ordinal--;
                    break;
                }
            }

            // Study comment columns start with a fixed width of 400.
            if (col.LRConstant == "LR_STUDY_COMMENTS" || col.LRConstant == "LR_STUDY_COMMENTS_INTERNATIONALIZED") {
                newCol.FillColumnHasFixedSize = true;
                newCol.FillAbsoluteColumnWidth = 400;
            }

            // insert the column if it can be inserted
            if (ordinal < WorkListDefinition.WorkListColumns.Count && ordinal >= 0) {
                WorkListDefinition.WorkListColumns.Insert(ordinal, newCol);
            }
            
            if (ordinal >= WorkListDefinition.WorkListColumns.Count) {
                WorkListDefinition.WorkListColumns.Add(newCol);
                ordinal = WorkListDefinition.WorkListColumns.Count - 1;
            }
            // Renumber the ordinals
            RenumberOrdinals();

            // Sync the column selector and the view
            if (columnSelectorController != null) {
                // The selector gets the changed definition before the grid does, so both show the
                // same column set.
                columnSelectorController.WorklistSchema = WorkListDefinition;
                columnSelectorController.ColumnsChanged();
            }

            // Add the column to the actual grid
            workListContentView.WorkListColumns = WorkListDefinition.WorkListColumns;
            // ordinal now indexes the new column, and the grid inserts it at that position.
            workListContentView.ColumnInserted((WrappedDataGridColumn)WorkListDefinition.WorkListColumns[ordinal], ordinal);

            // now also update the column in the database worklist columns
            if (WorkListDefinition.WorkListDetails != null) {
                // remove the column from the recycle bin if it is there
                bool found = false;
                // A UserListColumn row is added only when no live row (not Deleted or Detached)
                // already has the same class and name. The new row takes this ordinal, a width of
                // 10, the LR constant as its display text, and the current time.
                foreach (WorkListMetaDataData.UserListColumnRow row in WorkListDefinition.WorkListDetails.UserListColumn.Rows) {
                    if ((row.RowState != DataRowState.Deleted) &&
                        (row.RowState != DataRowState.Detached) &&
                        (row.AttributeClass == col.attributeClass) &&
                        (row.AttributeName == col.attributeName)) {
                        found = true;
                        break;
                    }
                }
                if (found == false) {
                    WorkListDefinition.WorkListDetails.UserListColumn.AddUserListColumnRow(WorkListDefinition.WorkListDetails.WorkListMetaData[0],
                    WorkListDefinition.WorkListDetails.WorkListMetaData[0].ListType, col.attributeClass,
                    col.attributeName, ordinal, 10, col.LRConstant, DateTime.Now);
                }
            }

            // Renumber the ordinals for the USER_LIST_COLUMN table
            RenumberUserListColumnOrdinals();

            // we've moved the columns if the list gets saved
            WorkListDefinition.ColumnsMoved = true;

            // Fire an event to tell the controller to update the metadata object
            if (workListColumnsChanged != null) {
                workListColumnsChanged(this, workListContentView.WorkListColumns, false);
            }
        }

        /// <summary>
        /// Example: with columns [A,B,C,D], moving A onto D with adjuster 1 first removes A, giving
        /// [B,C,D]. D is at index 2, so A is inserted at 3, giving [B,C,D,A]. An empty drop mapping
        /// appends the column at the end.
        /// </summary>
        private void workListContentView_ColumnMovedEvent(string mapping, string dropLocationMapping, int adjuster) {
            // obtain the column, but bypass the wrapper (FindColumn uses Mapping)
            WrappedDataGridColumn column = WorkListDefinition.FindColumnByMapping(mapping);
            // A mapping with no matching column leaves everything unchanged.
            if (column == null) {
                return;
            }

            // remove the column
            WorkListDefinition.WorkListColumns.Remove(column);

            // add it back at the proper ordinal
            if (dropLocationMapping.Length == 0) {
                // add back at the end of the columns
                WorkListDefinition.WorkListColumns.Add(column);
            } else {
                // find the location
                WorkListDataColumn location = WorkListDefinition.FindColumnByMapping(dropLocationMapping);
                if (location != null) {
                    int ordinal = WorkListDefinition.WorkListColumns.IndexOf(location);
                    WorkListDefinition.WorkListColumns.Insert(ordinal + adjuster, column);
                }
            }

            // we've moved the columns if the list gets saved
            WorkListDefinition.ColumnsMoved = true;

            // Renumber the ordinals - FillColumnWidths relies on this so that the number of columns to resize does not exceed the width constraint
            RenumberOrdinals();

            // Let the view sync to to the model (FillColumnWidths relies on the number of checked columns containing a new column
            workListContentView.WorkListColumns = WorkListDefinition.WorkListColumns;

            // Renumber the ordinals for the USER_LIST_COLUMN table
            RenumberUserListColumnOrdinals();

            // Fire an event to tell the controller to update the metadata object
            if (workListColumnsChanged != null) {
                workListColumnsChanged(this, workListContentView.WorkListColumns, false);
            }
        }

        private void workListContentView_RemoveColumn(string mapping) {
            // Removes the column from the definition, then syncs in the same order as an add:
            // selector, ordinals, view, UserListColumn ordinals, and finally listeners.
            WorkListDataColumn col = WorkListDefinition.FindColumnByMapping(mapping);
            WorkListDefinition.RemoveColumn(col);

            // Sync the column selector and the view
            if (columnSelectorController != null) {
                columnSelectorController.WorklistSchema = WorkListDefinition;
                columnSelectorController.ColumnsChanged();
            }

            // Renumber the ordinals
            RenumberOrdinals();

            // Redraw the columns
            workListContentView.WorkListColumns = WorkListDefinition.WorkListColumns;
            
            // Renumber the ordinals for the USER_LIST_COLUMN table
            RenumberUserListColumnOrdinals();

            if (workListColumnsChanged != null) {
                workListColumnsChanged(this, workListContentView.WorkListColumns, false);
            }
        }

        /// <summary>
        /// A hidden column stays in the list and is marked by the caption "-1". Ordinals and the
        /// view are refreshed only when someone listens to workListColumnsChanged.
        /// </summary>
        void workListContentView_ColumnHiddenEvent(object sender, string mapping) {
            
            // Obtain the column
            WorkListDataColumn col = WorkListDefinition.FindColumnByMapping(mapping);
            if (col == null) {
                return;
            }

            // Hide the column
            col.Caption = "-1";

            // Sync the column selector and the view
            if (columnSelectorController != null) {
                columnSelectorController.WorklistSchema = WorkListDefinition;
                columnSelectorController.ColumnsChanged();
            }

            // Renumber the ordinals
            if (workListColumnsChanged != null) {
                RenumberOrdinals();

                // Redraw the columns
                workListContentView.WorkListColumns = WorkListDefinition.WorkListColumns;

                workListColumnsChanged(this, workListContentView.WorkListColumns, false);
            }
        }

        private void workListContentView_ColumnsChangedEvent(object sender, WorkListMetaData metaData) {
            // The columns are replaced by a copy of the incoming set, and UserListColumn is
            // rebuilt from scratch. Each live incoming row is added again with the ordinal of the
            // column whose mapping matches (0 when none does), keeping its width and display text.
            WorkListDefinition.WorkListColumns = WrappedDataGrid.CopyColumns(metaData.WorkListColumns);

            WorkListDefinition.WorkListDetails.UserListColumn.Clear();

            WorkListMetaDataData.WorkListMetaDataRow newRow = WorkListDefinition.WorkListDetails.WorkListMetaData[0];
            foreach (WorkListMetaDataData.UserListColumnRow uRow in metaData.WorkListDetails.UserListColumn.Rows) {
                if ((uRow.RowState != DataRowState.Deleted) && (uRow.RowState != DataRowState.Detached)) {
                    int ordinal = 0;
                    foreach (WrappedDataGridColumn col in metaData.WorkListColumns) {
                        WorkListDataColumn tmpCol = col as WorkListDataColumn;
                        if (tmpCol != null && 
                            tmpCol.Mapping == (uRow.AttributeClass + "." + uRow.AttributeName)) {
                            ordinal = col.Ordinal;
                            break;
                        }
                    }
                    // Add the userList rows to the definition
                    WorkListDefinition.WorkListDetails.UserListColumn.AddUserListColumnRow(newRow,
                        newRow.ListType, uRow.AttributeClass, uRow.AttributeName, ordinal,
                        uRow.Width, uRow.DisplayText, DateTime.Now);
                }
            }

            // Sync the column selector and the view
            if (columnSelectorController != null) {
                columnSelectorController.WorklistSchema = WorkListDefinition;
                columnSelectorController.ColumnsChanged();
            }
            
            if (workListColumnsChanged != null) {
                workListColumnsChanged(this, workListContentView.WorkListColumns, false);
            }
        }

        private void workListContentView_ResizeColumn(string mapping, int width) {
            WorkListDataColumn col = WorkListDefinition.FindColumnByMapping(mapping);
            if (col == null) {
                return;
            }

            // The user's width is stored as a fixed fill width. The view gets the columns only
            // when a listener exists, and then the event's resized flag is true.
            col.FillColumnHasFixedSize = true;
            col.FillAbsoluteColumnWidth = width;

            // Sync the column selector and the view
            if (columnSelectorController != null) {
                columnSelectorController.WorklistSchema = WorkListDefinition;
                columnSelectorController.ColumnsChanged();
            }
            
            if (workListColumnsChanged != null) {
                workListContentView.WorkListColumns = WorkListDefinition.WorkListColumns;
                workListColumnsChanged(this, workListContentView.WorkListColumns, true);
            }
        }

        private bool worklistContentView_LaunchColumnSelector(object sender) {
            // The selector opens only when it is allowed for this controller and the user holds
            // the column-editing permission; otherwise false goes back to the view.
            if(!ShowColumnSelector) {
                return false;
            }
            
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.EDIT_COLUMNS")) {
                return false;
            }

            workListContentView.Cursor = Cursors.WaitCursor;
            // Invoke custom event handler
            if (OnCustomizingColumns != null) {
                OnCustomizingColumns(this, CustomizingColumnsEventArgs.State.Started);
            }

            // A new selector controller is built for each launch, in the view's "ColumnSelector"
            // container. The view's RefreshGrid event shuts it down again.
            columnSelectorController = new ColumnSelectorController {
                                                                        ComponentContainer = workListContentView.GetContainer("ColumnSelector"),
                                                                        WorklistSchema = WorkListDefinition,
                                                                        AllowColumnResize = AllowColumnResize
                                                                        
                                                                    };
            if (WorkListDefinition.WorkListDetails != null) {
                // With stored details, the list type is the first metadata row's ListType, cast.
                // Without details it is the definition's own type.
                columnSelectorController.ListType = (ZenlaDex.Clinical.Data.WorkListTypes)WorkListDefinition.WorkListDetails.WorkListMetaData[0].ListType;
            } else {
                columnSelectorController.ListType = WorkListDefinition.WorkListType;
            }
           
            // The container is displayed only after the selector reports that it has initialized.
            columnSelectorController.InitializedEvent += columnSelectorController_Initialized;
            columnSelectorController.workListColumnsChanged += columnSelectorController_workListColumnsChanged;

            return columnSelectorController.Initialize();
        }

        private bool workListContentView_LaunchKeywords(object sender, GlobalStudyId gsid)
        {
            // A new keywords controller is built for each launch, for the given study, and shown
            // in the "Keywords" container.
            keywordsController = new KeywordsController { ComponentContainer = workListContentView.GetContainer("Keywords"), Gsid = gsid };
            keywordsController.CloseDialogEvent += keywordsController_CloseDialog;
            keywordsController.Initialize();
            workListContentView.DisplayComponentContainer("Keywords");
            return true;

        }

        void keywordsController_CloseDialog(DialogResult result)
        {
            // Any dialog result closes it the same way: hide the container, shut the controller
            // down and clear it.
            workListContentView.HideComponentContainer("Keywords");
            keywordsController.ShutDown();
            keywordsController = null;
        }


        /// <summary>
        /// Performs a refresh of the grid data based on the column selector refresh flag.
        /// </summary>
        void workListContentView_RefreshGrid(object sender) {

            // Acts only while a column selector is open. The grid is re-queried when the selector
            // asks for it and refresh is enabled; then the selector is shut down and Finished is
            // raised, matching the Started raised at launch.
            if (columnSelectorController != null) {
                if (columnSelectorController.RefreshRequired && enableRefresh) {
                    RefreshGridData();
                } 
                columnSelectorController.ShutDown();
                columnSelectorController = null;

                // Invoke custom event handler
                if (OnCustomizingColumns != null) {
                    OnCustomizingColumns(this, CustomizingColumnsEventArgs.State.Finished);
                }
            }
        }

        /// <summary>
        /// Remove the specified item and rebind the grid
        /// </summary>
        /// <param name="item">the item to remove</param>
        public void RemoveItem(IWorkListItem item) {
            RemoveItem(item, false);
            SortGrid();
        }

        /// <summary>
        /// Removes the specified items and rebind the grid
        /// </summary>
        /// <param name="items"></param>
        public void RemoveItems(List<IWorkListItem> items) {
            RemoveItems(items, true);
        }

        /// <summary>
        /// overridable interface for optionally disabling the sort after removing items from a list
        /// </summary>
        /// <param name="items"></param>
        /// <param name="sortAfterRemove"></param>
        public virtual void RemoveItems(List<IWorkListItem> items, bool sortAfterRemove) {
            // The single-argument overload sorts after removal; the criteria-based removal passes
            // false. The count is published only when there is a view.
            if (items != null && workListContentView != null) {
                workListContentView.RemoveItems(items, sortAfterRemove);
                SendStudyCount();
            }
        }

        /// <summary>
        /// Removes the specified item and rebind the grid
        /// </summary>
        /// <param name="item">the item to remove</param>
        public void RemoveItem(IWorkListItem item, bool SelectNextRow) {
            // Whether the next row is selected is up to the caller; the grid is sorted and the
            // count published in both cases.
            if (item != null && workListContentView != null) {
                workListContentView.RemoveItem(item, SelectNextRow);
                workListContentView.SortGrid();
                SendStudyCount();
            }
        }

        /// <summary>
        /// Obtain a hard copy of the data items associated with the view
        /// </summary>
        /// <returns></returns>
        public List<IWorkListItem> GetCurrentDataItems() {
            // Returns a new empty list when there is no view, so callers can read Count without
            // checking for null.
            if (workListContentView == null) {
                return new List<IWorkListItem>();
            }
            return workListContentView.GetWorklistDataItems();
        }

        public void RemoveAllItems() {
            if (workListContentView != null) {
                // Invoke is synchronous, so the grid is empty before the count below is published.
                if (workListContentView.InvokeRequired) {
                    WorkListContentView.RemoveAllItemsDelegate removeAllItemsDelegate = workListContentView.RemoveAllItems;
                    workListContentView.Invoke(removeAllItemsDelegate, null);
                } 
                else {
                    workListContentView.RemoveAllItems();
                }
            }

            SendStudyCount();
        }

        /// <summary>
        /// Numbers the non-negative ordinals 0, 1, 2 and so on in list order and leaves negative
        /// ones alone. Example: [0, -1, 5, 7] becomes [0, -1, 1, 2].
        /// </summary>
        private void RenumberOrdinals() {
            int ordinal = 0;
            foreach (WrappedDataGridColumn col in WorkListDefinition.WorkListColumns) {
                if (col.Ordinal >= 0) {
                    col.Ordinal = ordinal;
                    ordinal++;
                }
            }
        }

        /// <summary>
        /// Copies each column's ordinal into the live UserListColumn row with the same "class.name"
        /// key. The first column with a given mapping wins. Rows without a matching column keep
        /// their ordinal.
        /// </summary>
        private void RenumberUserListColumnOrdinals() {
            if (WorkListDefinition.WorkListDetails == null) {
                return;
            }

            Hashtable ordinalMap = new Hashtable();
            foreach (WrappedDataGridColumn col in WorkListDefinition.WorkListColumns) {
                WorkListDataColumn tmpCol = col as WorkListDataColumn;
                if (tmpCol != null && 
                        ordinalMap.Contains(tmpCol.Mapping) == false) {
                    ordinalMap.Add(tmpCol.Mapping, col.Ordinal);
                }
            }

            foreach (WorkListMetaDataData.UserListColumnRow row in WorkListDefinition.WorkListDetails.UserListColumn.Rows) {
                if ((row.RowState != DataRowState.Deleted) && (row.RowState != DataRowState.Detached)) {
                    string mapping = row.AttributeClass + "." + row.AttributeName;
                    if (ordinalMap.Contains(mapping)) {
                        row.Ordinal = (int)ordinalMap[mapping];
                    }
                }
            }
        }

        private void columnSelectorController_Initialized(object sender) {
            // A selector that was torn down before it finished initializing is not shown.
            if(columnSelectorController != null) {
                workListContentView.DisplayComponentContainer("ColumnSelector");
            }
        }

        private void columnSelectorController_workListColumnsChanged(object sender) {
            if (workListColumnsChanged != null) {
                // Relays the selector's change with the definition's columns rather than the
                // view's.
                workListColumnsChanged(this, WorkListDefinition.WorkListColumns, false);
            }
        }

        #region worklist update
        public ArrayList AddCdResultsToWorkList(ArrayList workListItems, string cdLocation, bool clearWorklist, bool replaceExisting) {
            // Parses the rows, audits the parsed CD studies, then adds them with addIfNotFound
            // true. The parsed list is returned even when the add itself was posted to the UI
            // thread and has not run yet.
            ArrayList data = ParseCdWorkListItem(workListItems, cdLocation);
            
            CDQueryAudit cdQueryAudit = new CDQueryAudit();
            cdQueryAudit.AuditCDQuery(data);

            AddToWorkList(data, clearWorklist, replaceExisting, true);
            return data;
        }


        /// <summary>
        /// entry point for queries against Legacy Index File locations
        /// </summary>
        /// <param name="workListItems">the list of items to add (properly arranged as row origin array list) </param>
        ///  <param name="replaceExisting"> a flag used to determine if existing studies in the worklist cam be replaced by the results </param>
        ///  <param name="clearWorklist"> a flag used to determine if the worklist should be cleared </param>
        ///  <param name="addIfNotFound"> a flag used to determine if the worklist should add a new study if it does not find it </param>
        ///  
        /// <returns></returns>
        public ArrayList AddResultsToWorkList(ArrayList workListItems, bool clearWorklist, bool replaceExisting,
                                              bool addIfNotFound) {
            // No result cap, no remote location.
            return AddResultsToWorkList(workListItems, clearWorklist, replaceExisting, false, 0, null, addIfNotFound);
        }

        public ArrayList AddResultsToWorkList(ArrayList workListItems, bool clearWorklist, bool replaceExisting,
                                              bool maxResults, long remoteAeRef, string remoteAeTitle, bool addIfNotFound) {
            // parse the data
            ArrayList data = ParseWorkListItem(workListItems, remoteAeRef, remoteAeTitle);
            
            AddToWorkList(ref data, clearWorklist, replaceExisting, maxResults, remoteAeTitle, addIfNotFound);
            return data;
        }

        private void AddToWorkList(ArrayList workList, bool clearWorklist, bool replaceExisting, bool addIfNotFound) {
            AddToWorkList(ref workList, clearWorklist, replaceExisting, false, null, addIfNotFound);
        }

        /// <summary>
        /// Overloads the version above with a parameter used to track if 
        /// We are querying a Legacy Index File and if we are, if the number
        /// of results returned is at the default cap, meaning complete results weren't returned
        /// to the client.
        /// </summary>
        /// <param name="workList">the list of items to be added</param>
        /// <param name="clearWorklist"> tracks if the worklist should be cleared</param>
        /// <param name="replaceExisting">tracks if the results should replace existing studies
        /// (add additional rows and auto-dedupe where possible), or overwrite them)</param>
        /// <param name="maxResults">tracks if we are querying a Legacy Index File and returning 
        /// the maximum default number of results</param>
        /// <param name="remoteAeTitle">the ae title of the remote location being queried,
        ///  used in this instance for logging deduping</param>
        /// <param name="addIfNotFound"> a flag used to determine if the worklist should add a new study if it does not find it </param>
        private void AddToWorkList(ref ArrayList workList, bool clearWorklist, bool replaceExisting, bool maxResults, string remoteAeTitle, bool addIfNotFound) {
            log.Info("AddToWorkList: adding results to worklist");
            // Stored before any marshalling, so the count published after data binding sees the
            // flag of this call.
            MaxResults = maxResults;
            //we check to make sure we still have entries in our worklists.      
            if (workList == null) {
                log.Debug("AddToWorkList: unable to create worklist, stopping addition of studies");
                return;
            }

            if (workListContentView != null) {
                // Called from query callback threads. The call is posted to the UI thread with
                // BeginInvoke and returns at once; the posted call finds InvokeRequired false and
                // does the actual work.
                if (workListContentView.InvokeRequired) {
                    workListContentView.BeginInvoke(new AddToWorklistDelegate(AddToWorkList), new object[]{workList, clearWorklist, replaceExisting, maxResults,remoteAeTitle, addIfNotFound});
                }
                else {
                    if (xpanderWorklist != null) {
                        // The emergency button follows the flag parsed from this result set's meta
                        // row.
                        xpanderWorklist.ShowEmergencyButton(xpanderWorklist.ListRef, emergencyAccessRequired);
                    }
                    if (mode == WorklistModes.View) {
                        UpdatePriorityGroupingRules();
                    }
                    ArrayList finalList = new ArrayList();
                    log.DebugFormat("AddToWorkList: adding {0} worklist items...", workList.Count);
                    
                    // add these to our cached on-thin-client lookup tables in our PACS cache so they don't have to be re-queried in the future
                    if (WorkListDefinition.WorkListType == WorkListTypes.Static 
                        || WorkListDefinition.WorkListType.IsUser() || WorkListDefinition.WorkListType.IsScheduled()) {
                        // there should already be a cachable thin client sqlRowOrigin adapter for this worklist (almost) always.
                        foreach (IWorkListItem item in workList) {
                            PacsStudy studyRow = item as PacsStudy;
                            if (studyRow != null) {
                                if (studyRow.GlobalStudyId.StudyUid != null) {
                                    if (studyRow.IsAvailable) {
                                        finalList.Add(studyRow);
                                    } 
                                    else {
                                        log.Debug("AddToWorkList: study not available: "+studyRow.GlobalStudyId.StudyUid);
                                        PacsStudy study = PacsStudyCache.GetInstance().GetPacsStudy(studyRow.GlobalStudyId);
                                        if (study != null && study.PatientName != null) {
                                            finalList.Add(study);
                                        } 
                                        else {
                                            finalList.Add(studyRow);
                                        }
                                    }
                                } 
                                else {
                                    log.InfoFormat("{0}Study ignored; invalid StudyUid found. AccessionNumber: {1}", "AddToWorkList: ", studyRow.Attributes["study.accession_number"]);
                                }
                            } 
                            else {
                                // for other worklists, do a simpler thing
                                finalList.Add(item);
                            }
                        }
                    }
                    log.DebugFormat("AddToWorkList: cached worklist contains {0} studies...", finalList.Count);

                    // update the grid with the items
                    if (finalList.Count > 0) {
                        // When finalList ended up empty, the unfiltered list is bound instead.
                        workListContentView.updateThisView(ref finalList, clearWorklist, replaceExisting, remoteAeTitle, addIfNotFound);
                    } else {
                        workListContentView.updateThisView(ref workList, clearWorklist, replaceExisting, remoteAeTitle, addIfNotFound);
                    }

                    // update the cycle, if appropriate
                    if (updateCycleList != null) {
                        updateCycleList(this);
                    }

                    // criteria is too horrible to check here so let
                    // us just check if it doesn't contain the string "not empty!"
                    WorkListMetaData fixedWorklistMd = new WorkListMetaData(ConvertCriteriaXMLToSQL(WorkListDefinition));
                    // The empty-result test uses the SQL produced by ConvertCriteriaXMLToSQL.
                    // Lists without details, and integrated-report lists, use a non-empty
                    // placeholder so they pass the test.
                    string criteria = (fixedWorklistMd.WorkListDetails != null && WorkListDefinition.WorkListType != WorkListTypes.IntegratedReports) ? (fixedWorklistMd.WorkListDetails.WorkListMetaData[0].Criteria ?? string.Empty) : "not empty!";
                    // The no-results text is shown only when nothing was kept, no query failed,
                    // the list has criteria and the grid is still empty after binding; otherwise
                    // the label is hidden. Criteria that are not QueryContentData give empty SQL,
                    // so such lists never show this text.
                    if (finalList.Count <= 0 && !queryFailed && !string.IsNullOrEmpty(criteria) && GetCurrentDataItems().Count <= 0) {
                        ShowWorkListFeedbackMessage(FeedbackStatus.NoResults);
                    }
                    else {
                        workListContentView.ShowNoResultsLabel = false;
                    }

                    if (WorkListItemsChanged != null) {
                        // Listeners get the list as it was received, not the filtered one.
                        WorkListItemsChanged(this, workList);
                    }
                }
            }
            log.Info("AddToWorkList: finished adding results to worklist");
        }

        /// <summary>
        /// here is where we parse the cd item, insert the CD, but break out events that occu 
        /// once per worklist, we probably want to pass the query info in.
        /// </summary>
        /// <param name="workListItems"></param>
        /// <param name="cdLocation"></param>
        private ArrayList ParseCdWorkListItem(ArrayList workListItems, string cdLocation) {
            ArrayList returnList = ParseWorkListItem(workListItems);
            // Every parsed item is flagged as coming from the CD and given the drive location.
            foreach (PacsStudy item in returnList) {
                item.StudyIsOnCD = true;
                item.CDDriveLetter = cdLocation;
            }
            return returnList;
        }

        /// <summary>
        /// Rows come in a fixed order. Row 0 is meta info (list ref, last-updated time and, when
        /// present, the emergency flag), row 1 holds the column names, row 2 the type names, and
        /// each later row is one record. Example: an ArrayList of 5 object arrays gives at most 2
        /// items, matching the logged Count minus 3.
        /// </summary>
        private ArrayList ParseWorkListItem(ArrayList workListItems, long remoteAeRef = 0, string remoteAeTitle = null) {
            log.Info("ParseWorkListItem: parsing worklist items");

            // A null input or a missing content model returns null, not an empty list.
            if (workListItems == null) {
                log.Error("ParseWorkListItem: cannot parse null worklist");
                return null;
            }
            log.Debug("ParseWorkListItem: received " + (workListItems.Count - 3) + " items");
            // break out the column names and add operators to the table
            StringCollection columns = new StringCollection();
            ArrayList workList = new ArrayList();
            ArrayList types = new ArrayList();
            
            // one to one mapping of types
            if (workListContentModel == null) {
                log.Error("ParseWorkListItem: worklist content model is null");
                return null;
            }

            // NOTE, IT IS IMPORTANT THAT WE ITERATE THROUGH THIS ARRAY IN ORDER SINCE THE FORMAT IS VARIABLE
            for (int i = 0; i < workListItems.Count; i++) {
                object[] row = workListItems[i] as object[];
                // A row that is not an object array ends the whole parse with an empty list, even
                // if items were already built.
                if (row == null) {
                    log.Error("ParseWorkListItem: Empty row received, unable to cast row. Return an empty worklist.");
                    workList = new ArrayList();
                    return workList;
                }
                int count = row.Length;
                switch (i) {
                    case 0:
                        // only add  studies which belong in this list
                        long listRef = (long)row[0];
                        // next check if the list ref is proper                        
                        if (listRef != WorkListDefinition.ListRef && listRef != 0) {
                            return new ArrayList();
                        }
                        lastUpdated = (DateTime)row[1];
                        // Whether studies the server withholds meet the query (emergency access required).
                        emergencyAccessRequired = row.Length > (int)WorkList_MetaInfoArrayStructure.EmergencyAccessRequired && true.Equals(row[(int)WorkList_MetaInfoArrayStructure.EmergencyAccessRequired]);
                        break;
                    case 1:
                        // build the columns
                        for (int j = 0; j < count; j++) {
                            // A name that is not a string is stored as null, which keeps later
                            // names aligned with their positions.
                            columns.Add(row[j] as string);
                        }
                        break;
                    case 2:
                        // build the types
                        for (int j = 0; j < count; j++) {
                            // Types are matched by name. Several DICOM string kinds, as well as
                            // System.DateTime, map to String, and the three id class names map to
                            // GlobalFolderId. An unknown name is logged.
                            switch (row[j] as string) {
                                case "dicom_name":
                                    types.Add(DataTypes.Name);
                                    break;
                                case "dicom_date":
                                    types.Add(DataTypes.Date);
                                    break;
                                case "dicom_time":
                                    types.Add(DataTypes.Time);
                                    break;
                                case "dicom_string":
                                case "dicom_long_string":
                                case "dicom_uid":
                                case "dicom_id":
                                case "System.DateTime":
                                case "System.String":    
                                case "string":
                                    types.Add(DataTypes.String);
                                    break;
                                case "long":
                                case "System.Int32":
                                    types.Add(DataTypes.Integer);
                                    break;
                                case "long64":
                                case "System.Int64":
                                    types.Add(DataTypes.Long);
                                    break;
                                case "ZenlaDex.Pacs.Data.GlobalFolderId":
                                case "ZenlaDex.Clinical.Data.GlobalStudyId":
                                case "ZenlaDex.Pacs.Data.CacheStudyData":
                                    types.Add(DataTypes.GlobalFolderId);
                                    break;
                                default:
                                    string error = "ParseWorkListItem: unknown data type: " + row[j];
                                    log.Error(error);
                                    break;
                            }
                        }
                        break;
                    default:
                        // match on the type of row which was returned
                        WorkListTypes worklistType = WorkListDefinition.WorkListType;
                        // Task, fax and CD lists skip every data row; continue moves the outer
                        // loop on to the next row.
                        switch (worklistType) {
                            case WorkListTypes.TaskProgress:
                                continue;
                            case WorkListTypes.TaskMonitor:
                                continue;
                            case WorkListTypes.Faxes:
                                continue;
                            case WorkListTypes.CD:
                                continue;
                            // The work list kinds of the server's list (ListType) whose rows are studies.
                            case WorkListTypes.StandardInterpretation: case WorkListTypes.Scheduled: case WorkListTypes.PersonalCycle: case WorkListTypes.LocalCache:
                            // The advanced finder's list kinds whose rows are studies.
                            case WorkListTypes.Radiology: case WorkListTypes.RadiologyStarred:
                            // The QC dialogs' search results (the studies a fix-up or split may take).
                            case WorkListTypes.QcSearchResults:
                            case WorkListTypes.User:
                            case WorkListTypes.History:
                            case WorkListTypes.Desktop:
                            case WorkListTypes.Remote:
                            case WorkListTypes.Static:
                            case WorkListTypes.Search:
                            case WorkListTypes.ToDictate:
                            case WorkListTypes.Inbox:
                            case WorkListTypes.ToSign:
                                // Patient name, patient ids, best location, status and GSID go to
                                // typed properties. Every other column is copied into ColumnData
                                // together with its type, and the first occurrence of a name wins.
                                // Values beyond the column count are ignored.
                                PacsStudy study = new PacsStudy();
                                IDictionary set = study.ColumnData;
                                Hashtable typeSet = new Hashtable();
                                int counter = 0;
                                foreach (object datum in row) {
                                    if (counter < columns.Count) {
                                        string colName = columns[counter];
                                        if (colName == "patient.patient_name") {
                                            if (datum != null)
                                                study.PatientName = datum.ToString();
                                        } else if (colName == "patient.patient_id") {
                                            if (datum != null) {
                                                // Either patient-id column may come first. The
                                                // second one fills in the identifier created by the
                                                // first instead of replacing it.
                                                if (study.PatientId != null)
                                                    study.PatientId.PatientId = datum.ToString();
                                                else
                                                    study.PatientId = new PatientIdentifier(datum.ToString());
                                            }
                                        } else if (colName == "patient.global_patient_id") {
                                            if (datum != null) {
                                                if (study.PatientId != null)
                                                    study.PatientId.GlobalPatientId = datum.ToString();
                                                else
                                                    study.PatientId = new PatientIdentifier(datum.ToString(), "");
                                            }
                                        } else if (colName == "study_location.best_location") {
                                            string stringLocation = datum as string;
                                            // An empty or non-string location becomes
                                            // StudyLocation.UnknownBestLocation rather than failing the
                                            // conversion.
                                            if (!string.IsNullOrEmpty(stringLocation)) {
                                                // Example: the string "3" is converted with
                                                // invariant formatting and cast to StudyLocation.
                                                study.BestLocation =
                                                    (StudyLocation)
                                                    Convert.ToInt32(datum, NumberFormatInfo.InvariantInfo);
                                            } else {
                                                study.BestLocation = StudyLocation.UnknownBestLocation;
                                            }
                                        } else if (colName == "study.status") {
                                            // A null status keeps the default. An empty string, or
                                            // any value that is not a string, gives IN_BAY_1.
                                            // Other text is looked up as a status element.
                                            if (datum != null) {
                                            	if (datum is string && ((string)datum).Length > 0) {
	                                                study.Status = PACSStudyStatusElement.GetElement(datum as string).Status;
	                                            } else {
	                                            	study.Status = PacsStudyStatus.IN_BAY_1;
	                                            }
                                            }
                                        } else if (colName == "GSID") // This worklist row item is a proper gsid.
                                        {
                                            GlobalStudyId gsid = datum as GlobalStudyId;
                                            if (gsid != null && gsid != (GlobalStudyId)null) {
                                                study.GlobalStudyId = gsid;
                                            }
                                        } else {
                                            // set the column data
                                            if (!set.Contains(columns[counter])) {
                                                set.Add(columns[counter], datum);
                                            }
                                            // set the type data
                                            if (!typeSet.Contains(columns[counter])) {
                                                typeSet.Add(columns[counter], types[counter]);
                                            }
                                        }
                                    }
                                    counter++;
                                }

                                // remoteAeRef is the method parameter, so clearing it here also
                                // holds for every later row.
                                if (WorkListDefinition.WorkListType == WorkListTypes.Search) {
                                    // don't set the remoteAeRef in this case, but keep the aeTitle
                                    remoteAeRef = 0;
                                }
                                // A ref without a title is resolved through the saved search
                                // locations. The result is kept in the parameter, so once a
                                // non-empty title is found, later rows reuse it without another
                                // lookup.
                                if (remoteAeRef != 0 && String.IsNullOrEmpty(remoteAeTitle)) {
                                    remoteAeTitle = FindAeTitle(remoteAeRef);
                                }
                               
                                study.RemoteAeTitle = remoteAeTitle;
                                study.RemoteAeRef = remoteAeRef;                                
                                study.StudyDataTypes = typeSet;
                                
                                workList.Add(study);
                               
                                // Remote rows are still added to the list; only the cache update
                                // is skipped for them.
                                if (WorkListDefinition.WorkListType == WorkListTypes.Remote) {
                                    // no impax study rows here, just those returned by remote agent pacs
                                    //already handled
                                    continue;
                                }

                                // The cache is updated only for studies it does not hold yet, so
                                // an existing cache entry is not overwritten by this row.
                                bool cached = PacsStudyCache.GetInstance().Contains(study.GlobalStudyId);
                                //remove duplicate studies.
                                if (!cached) {
                                    PacsStudyCache.GetInstance().UpdatePacsStudy(study);
                                }
                                
                                break;
                            case WorkListTypes.IntegratedReports:
                            // The server's sign-off list kind (ListType) whose rows are reports.
                            case WorkListTypes.StandardSignature:
                                // Report rows map the study uid and report uid to properties.
                                // Every other value goes into Attributes, where a repeated column
                                // name overwrites the earlier value, unlike in the study branch.
                                Report report = new Report();
                                int indexCounter = 0;
                                foreach (object datum in row) {
                                    string colName = columns[indexCounter++];
                                    if (colName == "report.study_instance_uid") {
                                        report.CorrespStudyUid = datum.ToString();
                                    } 
                                    // set the reportUid if available
                                    else if (colName == "report.report_uid") {
                                        report.ReportUid = datum.ToString();
                                    }
                                    else {
                                        if (!report.Attributes.Contains(colName)) {                                            
                                            report.Attributes.Add(colName, datum);
                                        } 
                                        else {
                                            report.Attributes[colName] = datum;
                                        }
                                    }
                                }

                                // A report without a patient id gets a new random GUID string as
                                // its identifier.
                                if (report.PatientId == null) {
                                    report.PatientId = new PatientIdentifier(Guid.NewGuid().ToString());
                                }

                                workList.Add(report);
                                break;
                            case WorkListTypes.TeachingFile:
                                // Unlike the study branch, the specially handled columns are also
                                // copied into ColumnData and StudyDataTypes, so every column of
                                // the row is available there.
                                TeachingFileStudy teachingFile = new TeachingFileStudy();
                                int colCounter = 0;
                                foreach (object datum in row) {
                                    string colName = columns[colCounter];
                                    if (colName == "patient.patient_name") {
                                        teachingFile.PatientName = datum.ToString();
                                    } else if (colName == "patient.patient_id") {
                                        if (teachingFile.PatientId != null)
                                            teachingFile.PatientId.PatientId = datum.ToString();
                                        else
                                            teachingFile.PatientId = new PatientIdentifier(datum.ToString());
                                    } else if (colName == "patient.global_patient_id") {
                                        if (teachingFile.PatientId != null)
                                            teachingFile.PatientId.GlobalPatientId = datum.ToString();
                                        else
                                            teachingFile.PatientId = new PatientIdentifier(datum.ToString(), "");
                                    } else if (colName == "mitra_folder_item.item_ref") {
                                        teachingFile.ItemRef = datum.ToString();
                                    } else if (colName == "mitra_folder_item.item_name") {
                                        teachingFile.ItemName = datum.ToString();
                                    } else if (colName == "mitra_folder_item.folder_ref") {
                                        teachingFile.FolderRef = datum.ToString();
                                    } else if (colName == "mitra_folder_item.tf_comment") {
                                        teachingFile.ItemComments = datum.ToString();
                                    } else if (colName == "GFID") {
                                        if (datum is GlobalFolderId) {
                                            teachingFile.GlobalFolderId = datum as GlobalFolderId;
                                        }
                                    } else if (colName == "study_location.best_location") {
                                        string stringLocation = datum as string;
                                        if (stringLocation != null) {
                                            teachingFile.BestLocation =
                                                (StudyLocation)
                                                Convert.ToInt32(datum, NumberFormatInfo.InvariantInfo);
                                        } else {
                                            teachingFile.BestLocation = StudyLocation.UnknownBestLocation;
                                        }
                                    } else if (colName == "GSID") // This worklist row item is a proper gsid.
                                    {
                                        GlobalStudyId gsid = datum as GlobalStudyId;
                                        if (gsid != null && gsid != (GlobalStudyId)null) {
                                            teachingFile.GlobalStudyId = gsid;
                                        }
                                    }

                                    if (teachingFile.StudyDataTypes == null) {
                                        teachingFile.StudyDataTypes = new Hashtable();
                                    }

                                    // set the datatype and column data
                                    if (!teachingFile.ColumnData.Contains(columns[colCounter])) {
                                        teachingFile.ColumnData.Add(columns[colCounter], datum);
                                    }
                                    if (!teachingFile.StudyDataTypes.Contains(columns[colCounter])) {
                                        teachingFile.StudyDataTypes.Add(columns[colCounter], types[colCounter]);
                                    }
                                    colCounter++;
                                }

                                workList.Add(teachingFile);
                                break;
                        }
                        break;
                }
            }
            log.Info("ParseWorkListItem: finished parsing worklist items");
            return workList;
        }

        #endregion worklist update

        private void workListContentView_workListItemDoubleClickEvent(object sender, IWorkListItem item) {
            if (workListItemDoubleClickEvent != null) {
                // The item is passed on with a ForceStudyIntoViewContextClass context built on
                // this controller.
                EventContext context = new ForceStudyIntoViewContextClass(this);
                workListItemDoubleClickEvent(this, context, item);
            }
        }

        public void UpdateWorklistCaption() {
            if (xpanderWorklist != null) {
                xpanderWorklist.UpdateCaption(WorkListDefinition.WorkListCaption);
            }
        }

        /// <summary>
        /// Applies the columns, default sort and list type again after a definition change, then
        /// empties the grid and rebuilds its columns. The grid stays empty until a new query fills
        /// it.
        /// </summary>
        public void UpdateWorklistColumns() {
            
            if (columnSelectorController != null) {
                columnSelectorController.ListType = WorkListDefinition.WorkListType;
            }
            
            if (WorkListDefinition != null) {
                workListContentView.WorkListColumns = WorkListDefinition.WorkListColumns;
            }

            workListContentView.DefaultSortColumns = new Client.Core.Data.SortColumns(WorkListDefinition.DefaultSortColumnsXml, this.WorkListDefinition.WorkListType) { ListUid = WorkListDefinition.ListUid, ClusterId = Cluster.CurrentId };
            
            workListContentView.WorklistType = WorkListDefinition.WorkListType;
            workListContentView.RemoveAllItems();
            workListContentView.UpdateGridColumns();
        }

        public bool UpdateStudyAttribute(IWorkListItem item, StudyUpdateAttributes attribute, object valueToSet) {
            // The study count is republished only when the view reports that something changed.
            bool updated = workListContentView.UpdateStudyAttribute(item, attribute, valueToSet);
            if(updated) {
                SendStudyCount();
                return true;
            }
            return false;
        }

        public virtual bool UpdateStudyAttributes(IEnumerable<IWorkListItem> items, StudyUpdateAttributes attribute, object value) {
            bool updated = workListContentView.UpdateStudyAttributes(items, attribute, value);
            if(updated) {
                SendStudyCount();
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Parsed query groups of the stored criteria. The attribute handlers build them lazily,
        /// and they are kept until ClearQueryDataCache runs, so a criteria change needs that call
        /// or the old groups stay in use.
        /// </summary>
        protected QueryData[] queryDataCache;
        public void ClearQueryDataCache() {
            queryDataCache = null;
        }
        private void PopulateQueryDataCache(string criteria) {
            if(criteria == null) {
                return;
            }

            // Criteria text is turned into query controls, and each control's QueryData is copied.
            // Each entry's OrSplit holds the QueryBreak of the entry before it. Example: breaks
            // [true, false, false] give OrSplit [false, true, false].
            Query[] queryControls = AvailableColumnsGuiHelper.Instance.DeserializeToQueryControls(AvailableColumnsModel.Instance, criteria, DicomWarningsToDisplay.none);
            if(queryControls == null) {
                return;
            }

            QueryContentData newQueryContents = new QueryContentData();
            ArrayList queryDataArrayList = new ArrayList();
            bool orSplit = false;
            foreach(Query query in queryControls) {
                if(query != null) {
                    QueryData queryData = query.GetQueryData();
                    queryData.OrSplit = orSplit;
                    orSplit = query.QueryBreak;
                    
                    queryDataArrayList.Add(queryData);
                }
            }

            newQueryContents.queryData = (QueryData[]) queryDataArrayList.ToArray(typeof(QueryData));

            queryDataCache = newQueryContents.queryData;

            // The controls are needed only for deserializing and are disposed once their data has
            // been copied.
            for(int i = 0; i < queryControls.Length; i++) {
                if(queryControls[i] != null) {
                    queryControls[i].Dispose();
                    queryControls[i] = null;
                }
            }
        }
        /// <summary>
        /// Handles a physician or status change from anywhere in the client. Worklists that show
        /// none of the items ignore it. If the criteria filter on radiologist or status, the items
        /// are checked against them and may be removed. Items that stay are updated in place when a
        /// matching column is shown. Errors are only logged.
        /// </summary>
        public virtual void HandleEvent(UpdateStudyAttributeEvent e) {

            if (!SomeItemsExist(e.Items)) {
                return;
            }

            // Remove the item if it no longer meets the criteria, else, just update the columns
            try {
                // Null criteria leave the cache null, and then only the column check below
                // applies.
                if (queryDataCache == null) {
                    string criteria = null;
                    if (!WorkListDefinition.WorkListDetails.WorkListMetaData[0].IsCriteriaNull()) {
                        criteria = WorkListDefinition.WorkListDetails.WorkListMetaData[0].Criteria;
                    }
                    PopulateQueryDataCache(criteria);
                }

                bool itemUpdated = false;
                bool itemRemoved = false;
                
                // Does this worklist contains physician constraint?
                if(queryDataCache != null) {
                    foreach(QueryData query in queryDataCache) {
                        // The first group that filters on radiologist or status starts a full
                        // check of the updated items, and the scan then stops.
                        if(query.attributeMessageIdentifier.Contains("LR_RADIOLOGIST") || query.attributeMessageIdentifier.Contains("LR_STATUS")) {
                            itemRemoved = RemoveStudiesBasedOnWorklistCriteria(queryDataCache, e.Items, e.Attribute, e.Value);
                            break;
                        }
                    }
                }

                // Kept items are updated in place only when the grid shows the physician column or
                // the status column; the update applies to all given items.
                if(!itemRemoved) {
                    // Does this worklist contains this column?
                    foreach(WrappedDataGridColumn aColumn in WorkListDefinition.WorkListColumns) {
                        WorkListDataColumn column = aColumn as WorkListDataColumn;
                        if (column != null &&
                            ("study.name_of_physicians_reading_study" == column.Mapping ||
                            "study.status" == column.Mapping)) {
                            itemUpdated = true;
                            break;
                        }
                    }

                    if(itemUpdated && e.Items != null) {
                        UpdateStudyAttributes(e.Items, e.Attribute, e.Value);
                    }
                }
            } 
            catch(Exception ex) {
                log.Error("HandleEvent<UpdateStudyAttributeEvent>: could not refresh worklist using constraints", ex);
            }
        }


        /// <summary>
        /// The priority counterpart of the attribute handler: criteria on LR_PRIORITY may remove
        /// the items, otherwise they are updated in place when the study_priority_id column is
        /// shown.
        /// </summary>
        public virtual void RefreshPriorityConstrainedWorkListStudies(List<IWorkListItem> items, StudyUpdateAttributes studyUpdateAttribute, object updatedValue) {

            // Remove the item if it no longer meets the criteria, else, just update the columns
            try {
                if (queryDataCache == null) {
                    string criteria = null;
                    if (!WorkListDefinition.WorkListDetails.WorkListMetaData[0].IsCriteriaNull()) {
                        criteria = WorkListDefinition.WorkListDetails.WorkListMetaData[0].Criteria;
                    }
                    PopulateQueryDataCache(criteria);
                }

                bool itemUpdated = false;
                bool itemRemoved = false;

                // Does this worklist contains priority constraint?
                if (queryDataCache != null) {
                    foreach (QueryData query in queryDataCache) {
                        if (query.attributeMessageIdentifier.Contains("LR_PRIORITY")) {
                            // A null item list stops the check with neither removal nor update.
                            if (items == null) {
                                break;
                            }
                            
                            itemRemoved = RemoveStudiesBasedOnWorklistCriteria(queryDataCache, items, studyUpdateAttribute, updatedValue);
                            
                            break;
                        }
                    }
                }

                if (!itemRemoved) {
                    // Does this worklist contains the study_priority_id column?
                    foreach (WrappedDataGridColumn aColumn in WorkListDefinition.WorkListColumns) {
                        WorkListDataColumn column = aColumn as WorkListDataColumn;
                        if (column != null &&
                            "study.study_priority_id" == column.Mapping) {
                            itemUpdated = true;
                            break;
                        }
                    }

                    if (itemUpdated && items != null) {
                        UpdateStudyAttributes(items, studyUpdateAttribute, updatedValue);
                    }
                }
            } catch (Exception ex) {
                log.Error("RefreshPriorityConstrainedWorklistStudies: could not refresh worklist using constraints", ex);
            }
        }
        /// <summary>
        /// The criteria are an AND of groups, each an OR of its items, and an item on another
        /// attribute counts as met. The items are removed only when some group fails for the new
        /// value, and true is returned only then. Example: with groups [status is A] and
        /// [radiologist is B], setting status C fails the first group and removes the items;
        /// setting status A passes it, and the second group counts as met.
        /// </summary>
        protected virtual bool RemoveStudiesBasedOnWorklistCriteria(QueryData[] queryDataArray, List<IWorkListItem> items, StudyUpdateAttributes attribute, object value) {
            if(queryDataArray == null || queryDataArray.Length == 0) {
                return false;
            }
            // Add a minimal check here even though the criteria will never be null at this exact junction
            QueryItemData queryItemData = queryDataArray[0].queryItemData[0];
            if(queryItemData == null) {
                return false;
            }

            //
            // If ALL constraints for a criterias are met, only then should the data be removed
            // If ONE constraint for a criteria is met, the criteria is met.
            //

            bool metAllConstraints = true;

            try {
                string colName = "";
                // Maps the changed attribute to the criteria column name. Any other attribute is
                // logged and not evaluated, so nothing is removed.
                switch (attribute) {
                    case StudyUpdateAttributes.Status:
                        colName = "status";
                        break;
                    case StudyUpdateAttributes.AssignedPhysician:
                        colName = "name_of_physicians_reading_study";
                        break;
                    case StudyUpdateAttributes.Priority:
                        colName = "study_priority_id";
                        break;
                    default:
                        log.Error("Unexpected update attribute: " + attribute);
                        break;
                }

                if(colName != "") {
                    // compare previous constraints
                    foreach(QueryData queryData in queryDataArray) {
                        bool meetsOneConstraint = false;
                        // Compare per column constraint
                        foreach(QueryItemData queryItemData2 in queryData.queryItemData) {
                            if(queryItemData2.attributeName == colName) {
                                string constraintValue = queryItemData2.comboText;
                                switch(colName) {
                                    case "status":
                                        // Status values are compared through their database value.
                                        meetsOneConstraint |= statusMeetsConstraint(constraintValue, (PacsStudyStatus) value, queryItemData2.operatorType);
                                        break;
                                    case "name_of_physicians_reading_study":
						                if (queryItemData2.groupedFavoriteItem != null) {
						                    // A grouped favourite is met when any member of the
						                    // named group meets the radiologist constraint.
						                    bool tmpItemConstraint = meetsAllGroupConstraints("study",
						                                                                     value as string,
						                                                                     queryItemData2.groupedFavoriteItem.GroupName,
						                                                                     "name_of_physicians_reading_study",
						                                                                     queryItemData2.operatorType);
                                            meetsOneConstraint |= tmpItemConstraint;
                                        } else {
                                            meetsOneConstraint |= radiologistMeetsConstraint(constraintValue, value as string, queryItemData2.operatorType);
                                        }
                                        break;
                                    case "study_priority_id":
                                        string newPriority = (string) value;
                                        // The new priority is compared as a string. isOperator
                                        // needs equality; any other operator treats inequality as
                                        // meeting the constraint.
                                        meetsOneConstraint |= (queryItemData2.operatorType == OperatorTypes.isOperator) ? (constraintValue == newPriority) : (constraintValue != newPriority);
                                        break;
                                }
                            } 
                            else {
                                // The queryItemData.attributeName == colName is false, so this constraint is considered met
                                meetsOneConstraint = true;
                            }

                            // The first met item decides the group.
                            if(meetsOneConstraint) {
                                break;
                            }
                        } // done with single criteria
                        
                        // The first failed group decides the result, and the remaining groups are
                        // not checked.
                        metAllConstraints &= meetsOneConstraint;
                        if(!metAllConstraints) {
                            break;
                        }
                    } // done evaluating all constraints
                }

                if(!metAllConstraints) {
                    // The grid is not sorted after this removal.
                    RemoveItems(items, false);
                    log.Debug("RemoveStudiesBasedOnWorklistCriteria: Removing studies from the worklist that no longer meet the search criteria.");
                } 
                else {
                    log.Debug("RemoveStudiesBasedOnWorklistCriteria: Studies still meet the criteria of the worklist, not removing.");
                }
            } 
            catch(Exception ex) {
                log.Error("RemoveStudiesBasedOnWorklistCriteria: Exception caught trying to remove updated studies from the worklist.", ex);
                return false;
            }
            
            return !metAllConstraints;
        }

        /// <summary>
        /// Looks through the cached enumerated value groups for rows of this class, attribute and
        /// group name, and returns true as soon as one member meets the radiologist constraint. No
        /// matching rows gives false.
        /// </summary>
        protected static bool meetsAllGroupConstraints(string attributeClass, string newRadName, string groupName, string physicianConstraintString, OperatorTypes operatorType) {
            bool metAllConstraints = false; 

            // need to find all radiologists in the group, and if one is equal, return true
            foreach (EnumeratedValuesData.EnumeratedValueGroupsRow row in
                        ApplicationConfiguration.Current.CachedEnumeratedValues.EnumeratedValueGroups) {
                    if (row.RowState != DataRowState.Deleted && row.AttributeClass == attributeClass && 
                        row.AttributeName == physicianConstraintString &&
                        row.GroupName == groupName) {
                    //found the rad
                        metAllConstraints |= radiologistMeetsConstraint(row.AttributeValue, newRadName, operatorType);
                        if (metAllConstraints) {
                            break;
                        }
                }
            }

            return metAllConstraints;
        }

        /// <summary>
        /// Compares the database value of the new status with the constraint text. isOperator needs
        /// equality; any other operator needs inequality.
        /// </summary>
        protected static bool statusMeetsConstraint(string constraintValue, PacsStudyStatus newValue, OperatorTypes operatorType) {
            PACSStudyStatusElement status = PACSStudyStatusElement.GetElement(newValue);

            if (operatorType == OperatorTypes.isOperator) {
                return (constraintValue == status.DatabaseValue);
            } 
            else {
                return (constraintValue != status.DatabaseValue);
            }
        }

        /// <summary>
        /// The current-user token is swapped for the logged-in user name, and both sides are
        /// upper-cased, so the match ignores case.
        /// </summary>
        protected static bool radiologistMeetsConstraint(string constraintValue, string newRadName, OperatorTypes operatorType) {
            if (constraintValue == ConstraintTokens.CurrentUserToken) {
                constraintValue = LoginSessionManager.GetDefaultSession().UserName;
            }

            newRadName = newRadName.ToUpper();
            constraintValue = constraintValue.ToUpper();

            // "[UNCLAIMED]" means no radiologist: isNotOperator is met when a name is set, any
            // other operator when the name is empty.
            if (constraintValue == "[UNCLAIMED]") {
                if (operatorType == OperatorTypes.isNotOperator) {
                    return (!String.IsNullOrEmpty(newRadName));
                } else {
                    return (String.IsNullOrEmpty(newRadName));
                }
            }

            // Parts between '%' signs must appear in the name in the given order. Example: "SM%TH"
            // gives the parts ["SM", "TH"].
            string[] constraintParts = constraintValue.Split(new char[] { '%' });

            switch (operatorType) {
                case OperatorTypes.startsWith:
                    // startsWith and endsWith also pin the first or last part to that end of the
                    // name; an empty end part pins nothing.
                    if ((constraintParts[0] != "") && (!newRadName.StartsWith(constraintParts[0]))) {
                        return false;
                    }
                    break;
                case OperatorTypes.endsWith:
                    if ((constraintParts[constraintParts.Length - 1] != "") && (!newRadName.EndsWith(constraintParts[constraintParts.Length - 1]))) {
                        return false;
                    }
                    break;
            }


            bool retval = true;

            int nextStartIndex = -1;

            foreach (string constraintPart in constraintParts) {
                // Stops with no match once the search position has run past the end of the name.
                // Example: for "SM%" against "SM", the empty last part is reached at position 2,
                // which is not past length 2, so the match holds.
                if (nextStartIndex + 1 > newRadName.Length) {
                    retval = false;
                    break;
                }
                if (!String.IsNullOrEmpty(constraintPart)) {
                    // Each later part must be found after the previous match position. The next
                    // position is then set to the end of this part's match.
                    retval &= nextStartIndex < newRadName.IndexOf(constraintPart, nextStartIndex + 1, StringComparison.Ordinal);
                    nextStartIndex = newRadName.
                            IndexOf(constraintPart, nextStartIndex + 1, StringComparison.Ordinal) + constraintPart.Length - 1;
                }
            }

            // isNotOperator inverts the pattern result; every other operator returns it as it is.
            if (operatorType == OperatorTypes.isNotOperator) {
                return !retval;
            } else {
                return retval;
            }
        }


        #region Manage Menu Items

        private void workListContentView_studyUpdated(object sender, PacsStudy study) {
            if (studyUpdated != null) {
                studyUpdated(sender, study);
            }
        }

        private void workListContentView_StudyAttributeUpdated(object sender, WrappedDataGrid.StudyAttributeUpdatedEventArgs e) {
            this.EnableWorkListButtons();
        }


        void workListContentView_rowSelection(object sender, int rowsSelected) {
            // While QC is active and the lists are not refreshing after a QC success, a non-empty
            // selection for an operation other than QuickFixup or Merge reloads the QC dialog with
            // the selected studies when they differ from its source list. An empty selection under
            // those same conditions ends QC.
            this.EnableWorkListButtons();

            //  try to have this set inside fixup controller
            if (FixupController != null && qcFunctionActive && !refreshingAfterSuccessfulFixup) {
                if (rowsSelected > 0 && qcOperation != ZenlaDex.QC.FixupController.QCOperations.QuickFixup && qcOperation != ZenlaDex.QC.FixupController.QCOperations.Merge) {
                    if (NeedToUpdateQcDialog(rowsSelected)) {
                        // The flag stops fixupController_OnQcCompleted from tearing the controller
                        // down while its source studies are replaced.
                        updatingQCDialog = true;
                        FixupController.SourceStudies = SelectedWorkListItems.OfType<PacsStudy>().ToList();
                        PerformQcOperation();
                        updatingQCDialog = false;
                    }
                } else {
                    if (rowsSelected == 0) {
                        fixupController_OnQcCompleted(null);
                    }
                }
            }
        }
        /// <summary>
        /// True when the dialog has no source list, the counts differ, or a selected study is
        /// missing from the source list by GlobalStudyId. Example: source [A,B] and selection [A,C]
        /// have the same count, but C is missing, so the dialog is updated.
        /// </summary>
        protected bool NeedToUpdateQcDialog(int rowsSelected) {
            if (FixupController == null) {
                return false;
            }
            if (FixupController != null && FixupController.SourceStudies == null ||
                rowsSelected != FixupController.SourceStudies.Count) {
                return true;
            } else {
                bool result = false;
                foreach (PacsStudy item in SelectedWorkListItems.OfType<PacsStudy>()) {
                    if (item != null) {
                        bool exists = false;
                        foreach (PacsStudy fixupItem in FixupController.SourceStudies) {
                            if (fixupItem != null && fixupItem.GlobalStudyId.Equals(item.GlobalStudyId)) {
                                exists = true;
                                break;
                            }
                        }
                        if (!exists) {
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }
        }
        void workListContentView_importItemsEvent(object sender) {
            ImportStudies();
        }

        /// <summary>
        /// Needs both the expander and the view. After the state changes, the count is republished
        /// with the last result-cap flag.
        /// </summary>
        public void UpdatePriorityGroupingState(PriorityGroupingState newState) {
            if (XpanderWorklist == null || workListContentView == null) {
                log.Error("UpdatePriorityGroupingState: XpanderWorklist or workListContentView is NULL. Returning. ");
                return;
            }

            workListContentView.UpdatePriorityGroupingState(newState);
            SendStudyCount(MaxResults);
        }

        /// <summary>
        /// Asks the expander listeners to turn this list's cycle button off; the view itself is not
        /// changed here.
        /// </summary>
        public void UpdatePersonalCycleWorklistState(bool activateFirstPatient) {
            if (XpanderWorklist == null || workListContentView == null) {
                log.Error("UpdatePersonalCycleWorklistState: XpanderWorklist or workListContentView is NULL. Returning. ");
                return;
            }

            if (RequestXpanderCycleButtonStateChange != null) {
                RequestXpanderCycleButtonStateChange(WorkListDefinition.ListRef, false, activateFirstPatient);
            }
        }

        /// <summary>
        /// Finder and remote controllers ask BuildRules for the all-rules set (newAll true); other
        /// controller types build from the definition with newAll false.
        /// </summary>
        protected virtual void UpdatePriorityGroupingRules() {
            bool newAll = worklistControllerType == WorkListControllerTypes.AdvancedFinder || worklistControllerType == WorkListControllerTypes.SimpleFinder ||
                          worklistControllerType == WorkListControllerTypes.Remote;

            List<WorklistPriorityGroupingRule> rules = PriorityGroupingRulesModel.Instance.BuildRules(newAll, WorkListDefinition);
            workListContentView.PriorityGroupingRules = rules;
            
            if (RequestXpanderPriorityGroupingRulesUpdate != null) {
                RequestXpanderPriorityGroupingRulesUpdate(WorkListDefinition.ListRef, rules);
            }

        }

        /// <summary>
        /// Unlike the protected overload, these rules come from outside and are also saved. When
        /// the save returns metadata, it replaces WorkListDetails, so the definition matches what
        /// was stored.
        /// </summary>
        public void UpdatePriorityGroupingRules(List<WorklistPriorityGroupingRule> rules) {
            if (XpanderWorklist == null || workListContentView == null) {
                log.Error("UpdatePriorityGroupingRules: XpanderWorklist or workListContentView is NULL. Returning. ");
                return;
            }
            
            workListContentView.UpdatePriorityGroupingRules(rules);
            if (RequestXpanderPriorityGroupingRulesUpdate != null) {
                RequestXpanderPriorityGroupingRulesUpdate(WorkListDefinition.ListRef, rules);   
            }

            WorkListMetaDataData wlmd = workListContentModel.SaveWorkListPriorityGroupingRuleSet(WorkListDefinition.ListRef, rules);
            if (wlmd != null) {
                this.WorkListDefinition.WorkListDetails = wlmd;
            }
        }
        #endregion


        

        public void IdentifyCurrentAndPriors(PacsStudy parentStudy) {
            if(workListContentView != null) {
                workListContentView.IdentifyCurrentAndPriors(parentStudy);
            }
        }

        public void ColumnsChanged() {
            if (workListContentView != null) {
                workListContentView.ColumnsChanged();
            }
        }

        public void ApplyLuckyCharmToSelectedRow(int luckyCharm) {
            workListContentView.ApplyLuckyCharmToSelectedRow(luckyCharm);
        }

        private void Claim(List<PacsStudy> studies, string physician) {
            // The published event gets a copy of the list, not the caller's list. Claiming for the
            // logged-in user also opens the studies first.
            List<PacsStudy> clone = new List<PacsStudy>(studies);
            if (physician == LoginSessionManager.GetDefaultSession().UserName) {
                if (OpenItems != null) {
                    OpenItemsEventArgs args = new OpenItemsEventArgs(new ArrayList(studies), WorkListItemOpenActions.OpenStudy) {IsQcActive = QcFunctionActive};
                    OpenItems(this, args);
                }
            }
            EventAggregator.Publish(new ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim.Claim, clone, physician));
        }

        private void Unclaim(List<PacsStudy> studiesToUnclaim) {
            // An empty physician name is sent with the unclaim event.
            EventAggregator.Publish(new ClaimOrUnclaimStudiesEvent(ClaimOrUnclaim.Unclaim, studiesToUnclaim, ""));
        }

        void workListContentView_claimUnclaimEvent(WorkListMenuItemSelections selection, List<PacsStudy> studies, string physician) {
            switch (selection) {
                case WorkListMenuItemSelections.Claim:
                    Claim(studies, physician);
                    break;

                case WorkListMenuItemSelections.Unclaim:
                    Unclaim(studies);
                    break;
            }

        }
        #region Manage Studies
        public void claimMenuItem_Click(object sender, EventArgs e) {
            // The menu claim always claims the selected studies for the logged-in user.
            Claim(SelectedWorkListItems.OfType<PacsStudy>().ToList(), LoginSessionManager.GetDefaultSession().UserName);
        }

        public void unclaimMenuItem_Click(object sender, EventArgs e) {
            Unclaim(SelectedWorkListItems.OfType<PacsStudy>().ToList());
        }

        #endregion Manage Studies

        #region Tools

        public void exportMenuItem_Click(object sender, EventArgs e) {
            log.Debug("exportMenuItem_Click: launching export dialog...");        
            // Teaching file folders are dropped first. Finder and remote controllers export with
            // the last constraint string, and stored lists with their saved criteria text rather
            // than the SQL. Only PacsStudy items are exported.
            List<IWorkListItem> studiesToExport = SelectedWorkListItems;

            if (WorkListDefinition.WorkListType == WorkListTypes.TeachingFile) {
                studiesToExport = RemoveTeachingFileFolders(studiesToExport);
            }
            String originalCriteria;
            if (worklistControllerType == WorkListControllerTypes.AdvancedFinder || worklistControllerType == WorkListControllerTypes.SimpleFinder || worklistControllerType == WorkListControllerTypes.Remote) {
                originalCriteria = prevConstraint;
            } else {
                var md = WorkListDefinition.WorkListDetails.WorkListMetaData[0];
                originalCriteria = md.Criteria;
            }
            Publish(new ExportWorkListItemsEvent(WorkListDefinition, originalCriteria, studiesToExport.OfType<PacsStudy>().ToList()));
        }

        /// <summary>
        /// Keeps every item that is not a teaching file, plus every teaching file study that is not
        /// a folder, in their original order.
        /// </summary>
        private List<IWorkListItem> RemoveTeachingFileFolders(IEnumerable<IWorkListItem> selectedStudies) {
            List<IWorkListItem> studies = new List<IWorkListItem>();
            foreach (IWorkListItem item in selectedStudies) {
                TeachingFileStudy teachingStudy = item as TeachingFileStudy;
                if (teachingStudy != null) {
                    if (!teachingStudy.IsFolder) {
                        studies.Add(item);
                    }
                } else {
                    studies.Add(item);
                }
            }

            // Assert - Folders were removed from selectedStudies

            return studies;
        }
        #endregion Tools

        #region Advanced

        public void detachPatientLinksMenuItem_Click(object sender, EventArgs e) {
            // Raised with the selected PacsStudy items only.
            detachLinkedStudies(SelectedWorkListItems.OfType<PacsStudy>().ToList());
        }

        public void linkPatientsMenuItem_Click(object sender, EventArgs e) {
            linkSelectedPatients(SelectedWorkListItems.OfType<PacsStudy>().ToList());
        }

        public void transmitMenuItem_Click(object sender, EventArgs e) {
            // Collects the ids of the selection (with teaching file folders removed) and hands
            // them to a new TransmitController, which is initialized first.
            List<IWorkListItem> studiesToTransmit = SelectedWorkListItems;

            ArrayList gsids = new ArrayList();

            if (WorkListDefinition.WorkListType == WorkListTypes.TeachingFile) {
                studiesToTransmit = RemoveTeachingFileFolders(studiesToTransmit);
            }
            foreach (PacsStudy item in studiesToTransmit) {
                gsids.Add(item.GlobalStudyId);
            }

            TransmitController tController = new TransmitController();
            tController.Initialize();

            tController.TransmitStudies(gsids);
        }

        public void templateMenuItem_Click(object sender, EventArgs e) {
            // Uses the first selected item, and only when it is a PacsStudy and a listener exists.
            PacsStudy study = SelectedWorkListItems[0] as PacsStudy;
            if (study != null && OnShowMedicad != null) {
                OnShowMedicad(this, study.GlobalStudyId);
            }
        }

        public void exportWorklistMenuItem_Click(object sender, EventArgs e)
        {
            if (OnExportWorklist != null)
            {
                // Raised with this list's ListRef so the listener knows which worklist to export.
                OnExportWorklist(this, this.WorkListDefinition.ListRef);
            }
        }

        public void importWorklistMenuItem_Click(object sender, EventArgs e)
        {
            if (OnImportWorklist != null)
            {
                OnImportWorklist(this);
            }
        }

        #endregion Advanced
        #region Change Worklist
        /// <summary>
        /// The order matters: the new QC controller has to exist before its source studies and
        /// event handlers are set.
        /// </summary>
        private void SetupFixupController() {
            InitializeFixupController();
            SetFixupControllerProperties();
            AttachToFixupControllerEvents();
        }
       

        private void AttachToFixupControllerEvents() {
            FixupController.OnOpenQcItem += fixupController_OnOpenQcItem;
            FixupController.OnQcActionSuccessful += fixupController_OnQcActionSuccessful;
            FixupController.OnQcStarted += fixupController_OnQcStarted;
            FixupController.OnQcCompleted += fixupController_OnQcCompleted;
            FixupController.OnQcRemoveItem += fixupController_OnQcRemoveItem;
            FixupController.OnQcQuickFixCompleted += fixupController_OnQcQuickFixCompleted;
            FixupController.OnWorklistItemClosed += fixupController_OnWorklistItemClosed;
        }

        private void SetFixupControllerProperties() {
            FixupController.SourceStudies = SelectedWorkListItems.OfType<PacsStudy>().ToList();
            FixupController.AllowedModalities = allowedModalities;
        }

        /// <summary>
        /// Any existing controller is shut down first, so only one QC session is attached at a
        /// time. The new one is parented to the view's form.
        /// </summary>
        protected void InitializeFixupController() {
            if (FixupController != null) {
                FixupController.ShutDown();
                FixupController = null;
            }
            FixupController = new ZenlaDex.QC.FixupController(workListContentView.ParentForm);
        }

        private void fixupController_OnOpenQcItem(object sender, OpenItemsEventArgs args) {
            if (OpenItems != null) {
                // QC opens use a ForceStudyIntoViewContextClass context and carry the current QC
                // flag.
                args.Context = new ForceStudyIntoViewContextClass(this);
                args.IsQcActive = QcFunctionActive;
                OpenItems(this, args);
            }
        }

        private void fixupController_OnQcStarted(object sender) {
            if (OnQcStarted != null) {
                OnQcStarted(sender, new QcStartedEventArgs());
            }
        }

        private void fixupController_OnQcCompleted(object sender) {
            // Tears QC down unless a selection update is running. Leaving QC through
            // QcFunctionActive also turns refresh back on, and the cursor is reset.
            if (!updatingQCDialog) {
                FixupController.ShutDown();
                FixupController = null;
                QcFunctionActive = false;
                workListContentView.Cursor = Cursors.Default;
            }
        }

        private void fixupController_OnQcRemoveItem(object sender, PacsStudy study) {
            // A QC removal is published on the event aggregator rather than removed here directly.
            Publish(new StudiesRemovedFromWorkListEvent { Studies = new List<PacsStudy>() { study } });
        }

        private void fixupController_OnQcQuickFixCompleted(object sender, PacsStudy study) {
            // A finished quick fix takes its study out of this grid and sorts the grid again.
            log.Debug("fixupController_OnQcQuickFixCompleted: removing study with uid: " + study.GlobalStudyId.StudyUid);
            RemoveItem(study);
        }

        public void fixupMenuItem_Click(object sender, EventArgs e) {
            // Every QC menu action follows the same order: mark QC active (which turns refresh
            // off), record the operation, build a new QC controller from the current selection,
            // then start the operation.
            QcFunctionActive = true;
            qcOperation = ZenlaDex.QC.FixupController.QCOperations.Fixup;
            SetupFixupController();
            PerformQcOperation();
        }

        public void quickFixupMenuItem_Click(object sender, EventArgs e) {
            QcFunctionActive = true;
            qcOperation = ZenlaDex.QC.FixupController.QCOperations.QuickFixup;
            SetupFixupController();
            PerformQcOperation();
        }

        public void segmentMenuItem_Click(object sender, EventArgs e) {
            QcFunctionActive = true;
            qcOperation = ZenlaDex.QC.FixupController.QCOperations.Segment;
            SetupFixupController();
            PerformQcOperation();
        }

        public void splitMenuItem_Click(object sender, EventArgs e) {
            QcFunctionActive = true;
            qcOperation = ZenlaDex.QC.FixupController.QCOperations.Split;
            SetupFixupController();
            PerformQcOperation();
        }

        public void mergeMenuItem_Click(object sender, EventArgs e) {
            QcFunctionActive = true;
            qcOperation = ZenlaDex.QC.FixupController.QCOperations.Merge;
            SetupFixupController();
            PerformQcOperation();
        }

        private void PerformQcOperation() {
            // Starts the operation only when no QC dialog is open yet, so later selections that
            // re-seed the source studies do not open a second dialog.
            if(FixupController != null && FixupController.QcDialog == null) {
                switch(qcOperation) {
                    case ZenlaDex.QC.FixupController.QCOperations.Fixup:
                        FixupController.Fixup();
                        break;
                    case ZenlaDex.QC.FixupController.QCOperations.QuickFixup:
                        FixupController.QuickFixup();
                        break;
                    case ZenlaDex.QC.FixupController.QCOperations.Segment:
                        FixupController.Segment();
                        break;
                    case ZenlaDex.QC.FixupController.QCOperations.Split:
                        FixupController.Split();
                        break;
                    case ZenlaDex.QC.FixupController.QCOperations.Merge:
                        FixupController.Merge();
                        break;
                }
            }
        }

        private void fixupController_OnQcActionSuccessful(object sender, QCSuccessEventArgs args) {
            GlobalStudyId selected = args.StudyToModify;
            // The flag is set before the row is selected, so this selection change and the refresh
            // that follows do not reload the QC dialog.
            refreshingAfterSuccessfulFixup = true;
            SelectRow(selected);

            MergeSuccessEventArgs mergeArgs = args as MergeSuccessEventArgs;
            if(mergeArgs != null) {
                String previouslySelectedStudyUID = selected.StudyUid;

                List<GlobalStudyId> studyIdsNotSelected = new List<GlobalStudyId>();
                // For a merge, each merged study other than the selected one is removed from the
                // personal cycle list, when the configuration has such a list.
                foreach(GlobalStudyId aMergedStudy in mergeArgs.StudiesMerged) {
                    if(aMergedStudy.StudyUid != previouslySelectedStudyUID) {
                        studyIdsNotSelected.Add(aMergedStudy);
                    }
                }
                if(ApplicationConfiguration.Current.PersonalCycleListMetaData != null) {
                    workListModel.RemoveStudiesFromWorkList(ApplicationConfiguration.Current.PersonalCycleListMetaData.ListUid, studyIdsNotSelected);
                }
            }

            // All worklists are asked to refresh after any successful QC action, merge or not.
            if(RefreshAllWorklists != null) {
                RefreshAllWorklists();
            }
        }

        /// <summary>
        /// Asks the study operations web service for the study's location codes. Any error is
        /// logged and null is returned, which the caller treats as having no locations.
        /// </summary>
        private char[] GetStudyLocations(GlobalStudyId gsid)
        {
            char[] locations = null;
            try
            {
                StudyOpsWebService proxy = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
                Uri uri = ApplicationConfiguration.GetServiceUri("StudyOpsService");
                proxy.Url = uri.ToString();
                locations = proxy.GetStudyLocations(gsid);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "GetStudyLocations: Failed to get study locations", true, true);
            }
            return locations;
        }

        public void deleteStudyMenuItem_Click(object sender, EventArgs e)
        {
            // Works only on the first selected item, and only when that item is a PacsStudy.
            if ((SelectedWorkListItems == null) || (SelectedWorkListItems.Count == 0))
            {
                return;
            }

            PacsStudy firstStudy = SelectedWorkListItems[0] as PacsStudy;
            if (firstStudy == null)
            {
                return;
            }

            // May not have attributes, so we'll get them
            if (!(firstStudy.Attributes.Contains("study.accession_number")
                && firstStudy.Attributes.Contains("study.modality")))
            {
                // When the accession number or modality attribute is missing, firstStudy is
                // replaced by a copy fetched through the cache with those two attributes.
                firstStudy = PacsStudyCache.GetInstance().QueryForStudyAttributes(firstStudy.GlobalStudyId, new[]{"study.accession_number", "study.modality"});
            }
           
            GlobalStudyId gsid = firstStudy.GlobalStudyId;
            char[] locations = GetStudyLocations(gsid);
            // Without location codes the delete stops with only a log entry.
            if ((locations == null) || (locations.Length == 0))
            {
                log.Error("deleteStudyMenuItem_Click: Unable to get study locations");
                return;
            }

            // hard coding the check for now based on knowledge that only locations
            // will be pacs or local.  In the event of a new thin client, know
            // that making this check fails gracefully.  If this is not the best
            // way to find out if the study is on imn, know that this will be
            // refactored, with allowed study locations to execute the transaction
            // coded in the DB, as part of the future study state framework.
            bool pacs = false;
            // A 'P' code anywhere in the list stops the delete with a warning dialog.
            foreach (char location in locations)
            {
                if (location == 'P')
                {
                    pacs = true;
                    break;
                }
            }
            if (pacs)
            {
                GenericDialog.Show(workListContentView, LR.GetString("LR_CANNOT_DELETE_FROM_REMOTE_PACS"),
                                   LR.GetString("LR_DELETE_FAILED"), GenericDialog.GenericDialogButtons.OK,
                                   MessageBoxIcon.Warning, true);
                return;
            }

            // The confirmation dialog shows the patient id, accession number, study date and
            // modality of the first study.
            DeleteStudyForm deleteForm = new DeleteStudyForm()
            {
                PatientID = firstStudy.PatientId.PatientId,
                AccessionNumber = firstStudy.ColumnData["study.accession_number"] as string,
                StudyDateTime = firstStudy.StudyDate.ToString("g"),
                Modality = firstStudy.ColumnData["study.modality"] as string
            }; 

            if (deleteForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    StudyOpsWebService proxy = new StudyOpsWebService(LoginSessionManager.GetDefaultSession());
                    log.Debug("deleteStudyMenuItem_Click: Deleting study " + gsid.StudyUid);
                    Uri uri = ApplicationConfiguration.GetServiceUri("StudyOpsService");
                    proxy.Url = uri.ToString();
                    // The grid row is removed only after the service reports success; a failure is
                    // logged and the row stays.
                    if (!proxy.DeleteStudy(gsid, deleteForm.AuditReason))
                    {
                        log.Error("deleteStudyMenuItem_Click: Failed to delete study " + gsid.StudyUid);
                    }
                    else
                    {
                        workListContentView.RemoveItem(firstStudy, false);
                        workListContentView.SortGrid();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.LogException(ex, "Failed to delete study", true, true);
                }
            }
            // The form is disposed whether or not the delete was confirmed.
            deleteForm.Dispose();
        }
        #endregion Change Worklist
        #region Workflow

        /// <summary>
        /// These search hooks are empty in the base class, and subclasses supply the behaviour.
        /// </summary>
        public virtual void ChangeToSearchType(SearchTypes searchType) {
        }

        public virtual void AddToSearchWorkListWithAcn(string accessionNumber) {
        }

        public virtual void AddToSearchWorkListWithConstraintString(string constraint) {
        }

        public virtual void AddToSearchWorkListWithPidAcn(string patientId, string accessionNumber) {
        }

        public virtual void AddToSearchWorkListWithGlobalPidAcn(string globalPid, string accessionNumber) {
        }

        public virtual void AddToSearchWorkListWithStudyUid(string studyUid) {
        }

        public void ClearSearchWorkList() {
            log.Debug("ClearSearchWorkList: clearing search worklist");
            RemoveAllItems();
        }

        public void CycleWorkList() {
            // Opens every item currently in the grid, not just the selection, in the cycle viewer.
            log.Debug("CycleWorkList: cycling worklist");
            List<IWorkListItem> itemList = GetCurrentDataItems();
            if (itemList.Count > 0) {
                if (OpenItems != null) {
                    OpenItemsEventArgs args = new OpenItemsEventArgs(new ArrayList(itemList), WorkListItemOpenActions.OpenCycleViewer) { IsQcActive = QcFunctionActive };
                    OpenItems(this, args);
                }
            }
        }
       
        public virtual string GetSearchWorkListConstraint() {
            return "";
        }

        /// <summary>
        /// Reads from the first selected PacsStudy. Study ref, study uid, patient id and patient
        /// name come from typed properties, and any other mapping from ColumnData as a string, so a
        /// non-string value gives null. No selection, or a first item that is not a study, gives an
        /// empty string.
        /// </summary>
        public string GetValueFromWorkList(string attributeClass, string attributeName) {
            log.Debug("GetValueFromWorkList: getting value for: " + attributeClass + ", " +
                               attributeName + " from first selected row in worklist");

            string result = "";
            List<IWorkListItem> items = SelectedWorkListItems;
            if (items.Count > 0) {
                PacsStudy item = items[0] as PacsStudy;
                if (item != null) {
                    string mapping = attributeClass + "." + attributeName;
                    switch (mapping) {
                        case "study.study_ref":
                            result = item.GlobalStudyId.StudyRef.ToString(NumberFormatInfo.InvariantInfo);
                            break;
                        case "study.study_uid":
                            result = item.GlobalStudyId.StudyUid;
                            break;
                        case "patient.patient_id":
                            result = item.PatientId.PatientId;
                            break;
                        case "patient.patient_name":
                            result = item.PatientName;
                            break;
                        default:
                            if (item.ColumnData.Contains(mapping))
                                result = item.ColumnData[mapping] as string;
                            break;
                    }
                }
            }
            return result;
        }

        public IWorkListItem GetWorkListItem() {
            // Returns the first selected item, or null when nothing is selected.
            IWorkListItem item = null;
            List<IWorkListItem> items = SelectedWorkListItems;
            if (items != null && items.Count > 0) {
                item = items[0];
            }
            return item;
        }

        public virtual void ResetSearchCriteria() {
        }

        public void SelectAllInSearchWorkList() {
            log.Debug("SelectAllInSearchWorkList: selecting all rows in the search worklist");
            SelectAll();
        }

        public void SortWorkList(string attributeClass, string attributeName, WorkListSortDirections sortDirection) {
            if (workListContentView != null) {
                workListContentView.SortWorkList(attributeClass, attributeName, sortDirection);
            }
        }
        public void SortGrid() {
            if (WorkListContentView != null) {
                WorkListContentView.SortGrid();
            }
        }

        public void HandleMenuItemSelection(WorkListMenuItemSelections menuItemSelection) {
            workListContentView.HandleMenuItemSelection(menuItemSelection);
        }
        
        public virtual void DoEmergencyQuery(string emergencyReason) {
            // Runs the stored definition again with the emergency reason and the gathered
            // emergency ids, clearing the old results. The start result is not checked, so no
            // error text is shown from here.
            queryFailed = false;
            workListContentView.ShowNoResultsLabel = false;
            awaitingFirstResults = true;
            queryInProgress = true;

            WorkListMetaData sqlMD = ConvertCriteriaXMLToSQL(WorkListDefinition);
            
            WorklistServiceAgent.GetInstance.DoQuery(this, sqlMD, true, emergencyReason, emergencyGSIDs);
        }

        public virtual void RefreshQuery() {
        }

        public virtual void DoQuery(string criteria) {
        }
 
        public virtual void BarcodeStart() {
        }

        public SearchLocationInfo SearchLocations {
            get {
                // Null until a subclass sets locationsController.
                if (locationsController == null) {
                    return null;
                }
                return locationsController.SearchLocationResults;
            }
        }
        #endregion workflow

        public virtual void importMenuItem_Click(object sender, EventArgs e) {
            ImportStudies();
        }


        private void ImportStudies() {
            // CDImportInProgress blocks a second import until the worker clears it. Only the first
            // search location is used. The progress form is created here, with the selected
            // studies, and shown after the worker is queued; the worker drives it through
            // IProgressCallback.
            if (CDImportInProgress) {
                return;
            }

            try {
                log.Info("ImportStudies: Performance: Import Studies selected");
                SearchLocationKey searchLoc = SearchLocations.Locations[0] as SearchLocationKey;
                if (searchLoc == null) {
                    return;
                }

                CDImportProgressForm progressForm = new CDImportProgressForm {SelectedItems = SelectedWorkListItems.OfType<PacsStudy>().ToList()};
                
                // We may consider implementing overlapped asynchronous I/O but the index file cannot be closed until this is complete
                // so it may not be worthwhile use cycles of the index file process like this.  Instead, we use a thread.
                CDImportInProgress = true;
                // The progress form travels as the work item's state, which is how the worker gets
                // both the callback and the selected studies.
                ThreadPool.QueueUserWorkItem(ImportStudies, progressForm);

                progressForm.Show();
            } catch (Exception ex) {
                ExceptionLogger.LogException(ex, "ImportStudies: ", true);
                MessageBox.Show(null, LR.GetString("LR_IMPORT_FAILED"),
                     LR.GetString("LR_IMPORT"),
                     MessageBoxButtons.OK,
                     MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and clears CDImportInProgress on every exit path it
        /// reaches.
        /// </summary>
        private void ImportStudies(object status) {
            CDImportInProgress = true;
            IProgressCallback progressForm = status as IProgressCallback;

            bool importAborted = false;

            try {
                progressForm.Begin();

                SearchLocationKey searchLoc = SearchLocations.Locations[0] as SearchLocationKey;
                
                // Initialize the cd import controller
                ImportController cdImportController = new ImportController();
                
                // Give the ae title and callback interface over 
                if (cdImportController.Initialize(searchLoc.AeTitle, progressForm) == false) {
                    // If the import controller cannot start, the error is shown and the worker
                    // waits for the user to abort, checking every 500 ms for at most 601 checks,
                    // about five minutes.
                    log.Error("Unable to initialize Import Controller.");
                    progressForm.SetError("Unable to initialize Import Controller.");
                    importAborted = true;

                    int counter = 0;
                    while (!progressForm.IsAborting) {
                        counter++;
                        Thread.Sleep(500);

                        if (counter > 600) {
                            break;
                        }
                    }

                    CDImportInProgress = false;    // always have to do before return
                    return;
                }

                ArrayList errorList = new ArrayList();
                // Loop through each study in the selected list requesting it to be imported from cd
                int nCounter = 0;
                List<PacsStudy> studies = progressForm.SelectedItems;
                
                bool success = true;
                foreach (PacsStudy study in studies) {
                    log.Info("ImportStudies: Performance: Importing study " + nCounter);

                    // The abort request is checked before and after each study. An abort returns
                    // without reporting completion, and the finally block still ends the progress
                    // form.
                    if (progressForm.IsAborting) {
                        importAborted = true;
                        CDImportInProgress = false;    // always have to do before return
                        return;
                    }

                    nCounter++;

                    // Null entries are skipped, and entries with a null study uid add an error
                    // entry and are skipped too; both still count towards nCounter.
                    if (study == null)        // who knows?
                    {
                        log.Error("ImportStudies: PacsStudy object in null");
                        continue;
                    }

                    string studyUid = study.GlobalStudyId.StudyUid;

                    if (studyUid == null) {
                        errorList.Add("Unable to import study with null study uid.");
                        log.Error("ImportStudies: Study UID is null, this study will not be imported.");
                        continue;
                    }

                    // Callback to update progress bar
                    progressForm.SetStudyLabel(LR.GetString("LR_STUDY_IMPORT_PROGRESS_COUNT",
                        nCounter.ToString(CultureInfo.InvariantCulture), studies.Count.ToString(CultureInfo.InvariantCulture)));

                    try {
                        log.Debug("ImportStudies: Transmitting Study " + studyUid);
                        // Each study is sent synchronously, one after another; a false result
                        // stops the loop.
                        if (cdImportController.TransmitStudyFromCD(studyUid) == false)     // This is a synchronous call
                        {
                            break;
                        }

                    } 
                    catch (Exception ex) {
                        // An exception stops the loop and clears success, so completion is not
                        // reported.
                        ExceptionLogger.LogException(ex, "ImportStudies: Failed to import Study UID: " + studyUid, true);
                        success = false;
                        importAborted = true;
                        break;
                    }

                    if (progressForm.IsAborting) {
                        importAborted = true;
                        CDImportInProgress = false;    // always have to do before return
                        return;
                    }

                }


                if (success) {
                    // After reporting completion, the worker waits for the form's acknowledgement
                    // with the same 500 ms checks and about five-minute limit.
                    progressForm.ImportComplete();
                    // wait until the caller acknowledges we're done, to allow him to do any UI stuff
                    int counter = 0;
                    while (progressForm.IsAcknowledged == false) {
                        counter++;
                        Thread.Sleep(500);

                        if (counter > 600) {
                            break;
                        }
                    }
                }
                log.Info("ImportStudies: Performance: Import complete");
             

            } catch (ThreadAbortException) {
                // Allow to pass through and call the finally block below
            } catch (ThreadInterruptedException) {
                // Catch this so we don't call finally a second time if ThreadAbortException is also thrown
            } finally {
                // These MessageBox's must not be shown in these exception handlers, but in the main thread
                if (importAborted) {
                    log.Debug("ImportStudies: CD Import manually aborted.");
                }

                if (progressForm != null) {
                    // The progress form is ended on every path that reaches the finally block,
                    // aborted or not.
                    progressForm.End();
                }
            }

            CDImportInProgress = false;    // always have to do before return
        }





        #region IQueryCallback Members

        private QueryEventArgs AssignLocationInfo(IQueryCommand command, IQueryResults results) {
            // A null result set is logged and gives null, which QueryResultsReceived treats as an
            // unexpected result.
            if (results == null) {
                log.Error("AssignLocationInfo: Received empty result set; Ignoring...");
                return null;
            }

            QueryEventArgs eventArgs = (QueryEventArgs)results;
            // Results are stamped with their source: system commands get ref 0 and the title
            // "System", other commands their location's ref and AE title. The same object is
            // returned, so anyone holding results also sees the stamps.
            if (command.Type == ZenlaDex.Enterprise.CommandType.SYSTEM) {
                eventArgs.RemoteAeRef = 0;
                eventArgs.RemoteAeTitle = "System";
            } else {
                eventArgs.RemoteAeRef = command.Location.AeRef;
                eventArgs.RemoteAeTitle = command.Location.AeTitle;
            }
            return eventArgs;
        }

        // Called from the manager thread before adding the command to the manager
        public void QueryStarted(IQueryCommand command, IQueryResults results) {
            // Ignored when nobody listens or the command's key is on the stop list. Each started
            // command's key replaces queryCommandKey, and a new queryId is made only while
            // isQueryStart is set.
            if (queryEvent != null && !isStopQueryCommandKey(command.CommandKey)) {
                // we do some preprocessing that all callbacks must do
                QueryEventArgs eventArgs = AssignLocationInfo(command, results);

                // Cache the command key so we know which remote query (not necessarily most recent) made this query event call
                queryCommandKey = command.CommandKey;

                if (isQueryStart) // If it is a new query, generate the unique query Id to the getters and store it in the controller.. to distinguish between the new query and more/less refreshes
                    queryId = ClientPerformanceLogger.GenerateTUID();

                queryEvent(this, eventArgs);
            }
        }


        /// <summary>
        /// Called from the manager thread every x seconds (default = 30) as long as the command has not returned results.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="results"></param>
        public void QueryResultsReceived(IQueryCommand command, IQueryResults results) {
            // lock otherwise you get race conditions to do with regenerating the
            // emergency gsids
            lock (sync) {
                // now we're getting updates from the remote ae
                log.Info("QueryResultsReceived: Received query results");

                // we do some preprocessing that all callbacks must do
                QueryEventArgs eventArgs = AssignLocationInfo(command, results);

                // check that we didn't get a rogue callback from an stopped command
                if (!queryInProgress || isStopQueryCommandKey(command.CommandKey)) {
                    // Results that are dropped here still reach the queryEvent notification below.
                    log.Debug("QueryResultsReceived: Received results, but the query was cancelled. Ignoring the results.");
                } else {
                    if (eventArgs == null) {
                        log.Error("QueryResultsReceived: Received unexpected result set, ignoring.");
                        return;
                    }

                    // reset the clear results flag
                    if (!awaitingFirstResults) {
                        // Only the first completed result set of a query may clear the grid; later
                        // ones are added to it.
                        eventArgs.ClearResults = false;
                    }

                    // by using the eventargs we ensure that the querySessionId won't change per event, it will stay the same as a propery, as will 
                    // the commands, but when we refresh the results are cleared which will in turn clear the emergency list, but the session id wont
                    // change so the server will still return the same duplicated data; this is not a problem with a totally new query as the session id
                    // will change so that we can query for new data
                    if (eventArgs.QueryState == QueryEventArgs.QueryStates.Completed && eventArgs.WorkListItem != null) {
                        // if we already have emergency gsids set than we need to carry them on
                        UpdateEmergencyGSIDs(eventArgs);
                        // Emergency ids are merged before the rows are added, and addIfNotFound is
                        // true, so new studies join the grid. Results in any other state only
                        // reach queryEvent.
                        AddResultsToWorkList(eventArgs.WorkListItem, eventArgs.ClearResults, eventArgs.ReplaceExistingRows, eventArgs.MaxResults, eventArgs.RemoteAeRef, eventArgs.RemoteAeTitle, true);
                        // QueryTime takes the server time that parsing these results has just
                        // stored.
                        eventArgs.QueryTime = LastUpdated;
                        awaitingFirstResults = false;           // We've got results, adjust this flag so that subsequent callbacks with results can retain the worklist
                    }
                }

                if (queryEvent != null) {
                    // Listeners get every callback, including ignored or stopped ones, with the
                    // location already stamped when the results were not null.
                    queryEvent(this, (QueryEventArgs)results);
                }
            }
        }

        /// <summary>
        /// Forms the union of the ids already held and the ones in this result set, in first-seen
        /// order and without duplicates under Equals. Example: held [A,B] and new [B,C,null] give
        /// [A,B,C].
        /// </summary>
        private void UpdateEmergencyGSIDs(QueryEventArgs eventArgs) {
            ArrayList allEmergencyList;
            lock (sync) {
                // Iterate through all commands for this wlmd's query.  
                // This concatenates all the emergency items for all command executions to delegate them as emergency.

                allEmergencyList = emergencyGSIDs != null ? new ArrayList(emergencyGSIDs) : new ArrayList();
                AppendNewGlobalStudyIds(eventArgs.EmergencyGSIDS, ref allEmergencyList); // scan through and add any new items that may have come in from the query

                emergencyGSIDs = allEmergencyList.ToArray(typeof(GlobalStudyId)) as GlobalStudyId[];
            }
        }

        private void AppendNewGlobalStudyIds(GlobalStudyId[] source, ref ArrayList destination) {
            // copy in all the non-dupes
            if (source != null) {
                if (destination == null) {
                    destination = new ArrayList();
                }
                foreach (GlobalStudyId command in source) {
                    if (command != null && destination.IndexOf(command) < 0) {
                        destination.Add(command);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the same lock as the other users of queriesToStop, through the lockTaken overload,
        /// so Exit runs only when Enter succeeded.
        /// </summary>
        public bool isStopQueryCommandKey(int commandKey) {
            bool lockAcquired = false;
            try {
                Monitor.Enter(queriesToStop, ref lockAcquired);
                return queriesToStop.Contains(commandKey);
            } finally {
                if (lockAcquired) {
                    Monitor.Exit(queriesToStop);
                }
            }
        }

        // Called from the manager thread when onCompleted is called
        // OR when the timeout is set and expires
        public void QueryCompleted(ArrayList commands) {
            // Spin-off queries keep the query open. Example: with SpinoffQueriesInProgress at 2,
            // the first two completions leave queryInProgress true and count down to 0, and the
            // third clears it.
            queryInProgress = false;
            if (SpinoffQueriesInProgress != 0) {
                queryInProgress = true;
                SpinoffQueriesInProgress--;
            }

            // release the command so that it can be deallocated
            if (commands != null) {
                lock (queriesToStop) {
                    // Only the first command's key is taken off the stop list.
                    queriesToStop.Remove(((QueryCommand)commands[0]).CommandKey);
                }
            }

            // ensure our view knows about the completed query
            if (workListContentView == null) {
                log.Debug(
                    "QueryCompleted: Query completed, but there is no view to update. Not doing anything.");
                return;
            }

            // check the query commands for failed queries
            bool allFailed = true;
            bool anyFailed = false;
            // A command counts as failed when its status is FAILED or CMD_INVALID_LOCATION. The
            // network message appears only when every command failed, and an empty list counts as
            // all failed. anyFailed is passed on to queryComplete listeners.
            foreach (QueryCommand command in commands) {
                allFailed = allFailed &&
                            (command.Status == CommandStatus.FAILED || command.Status == CommandStatus.CMD_INVALID_LOCATION);
                anyFailed = anyFailed ||
                            command.Status == CommandStatus.FAILED || command.Status == CommandStatus.CMD_INVALID_LOCATION;
            }

            if (allFailed) {
                ShowWorkListFeedbackMessage(FeedbackStatus.NetworkError);
                log.Debug("QueryCompleted: query failed");
            }

            QueryCommands = commands;
            if (queryComplete != null) {
                queryComplete(this, commands, anyFailed);
                UpdateListAreaMarkersEventArgs e = new UpdateListAreaMarkersEventArgs(null);
                FireApplicationEvent(this, e);
            }

            // We only want to reset this flag if a query completed and the fixup controller is not active
            if (!qcFunctionActive) {
                // The post-QC refresh flag is cleared only once QC has ended, so refreshes during
                // an open QC session keep suppressing dialog updates.
                refreshingAfterSuccessfulFixup = false;
            }
        }

        public void QueryUpdated(IQueryCommand command, ArrayList workList) {

        }

        #endregion IQueryCallback Members

        private enum FeedbackStatus {
            NetworkError,
            NoResults,
        }

        private void ShowWorkListFeedbackMessage(FeedbackStatus status) {
            // Skipped entirely while the service agent does not accept commands. From a thread
            // other than the UI thread, it posts itself with BeginInvoke. For a network error the
            // first stored query command decides: an invalid location shows a message that names
            // its AE title when one is known, or a generic invalid-AE message, and anything else
            // shows the network error text.
            if (WorklistServiceAgent.GetInstance.AcceptCommands) {
                if (workListContentView.InvokeRequired) {
                    workListContentView.BeginInvoke(new ShowWorkListFeedbackDelegate(ShowWorkListFeedbackMessage), new object[] { status });
                } else {
                    QueryCommand command;
                    switch (status) {
                        case FeedbackStatus.NetworkError:
                            if (QueryCommands != null && QueryCommands.Count > 0) {
                                command = QueryCommands[0] as QueryCommand;
                                if (command.QueryResultStatus == CommandStatus.CMD_INVALID_LOCATION) {
                                    if (String.IsNullOrEmpty(command.Location.AeTitle))
                                        workListContentView.NoResultsLabelText = LR.GetString("LR_INVALID_AE_QUERY");
                                    else
                                        workListContentView.NoResultsLabelText = LR.GetString("LR_INVALID_AE_QUERY_BLAH", command.Location.AeTitle);
                                } else {
                                    workListContentView.NoResultsLabelText = LR.GetString("LR_NETWORK_ERROR_OCCURRED");
                                }
                            }
                            else {
                                workListContentView.NoResultsLabelText = LR.GetString("LR_NETWORK_ERROR_OCCURRED");
                            }
                            break;
                        case FeedbackStatus.NoResults:
                            workListContentView.NoResultsLabelText = LR.GetString("LR_NO_ITEMS_MATCH_CRITERIA");
                            break;
                    }

                    workListContentView.ShowNoResultsLabel = true;
                }
            }
        }

        private delegate void ShowWorkListFeedbackDelegate(FeedbackStatus status);

        void fixupController_OnWorklistItemClosed(object sender, PacsStudy study) {
            if (OnWorklistItemClosed != null) {
                OnWorklistItemClosed(sender, study);
            }
        }

        /// <summary>
        /// Forwards the query events of the content model to a service agent callback so that blocking
        /// queries are reported the same way as queries run through the service agent.
        /// </summary>
        private class WorklistModelToAgentCallbackBridge : IDisposable {
            private static readonly ILog bridgeLog = LogManager.GetLogger("ZenlaDex.WorkList.WorklistModelToAgentCallbackBridge");

            /// <summary>
            /// The controller that receives the relayed callbacks.
            /// </summary>
            private readonly IWorkListServiceAgentCallback queryCallBack;
            private readonly IWorkListContentModel model;
            private readonly QueryCommand command;

            /// <summary>
            /// Subscribes to the model's query events until Dispose. Removing a new delegate for
            /// the same method works because delegate equality compares the target and the method.
            /// </summary>
            public WorklistModelToAgentCallbackBridge(IWorkListContentModel contentModel, IWorkListServiceAgentCallback queryCallBack) {
                this.queryCallBack = queryCallBack;
                model = contentModel;
                // One placeholder command carries the status for every callback of this bridge; it
                // is never executed.
                command = new NonFunctioningCommandPlaceholder();
                model.queryEvent += new QueryAction(Handle);
            }

            public void Dispose() {
                model.queryEvent -= new QueryAction(Handle);
            }

            private void Handle(object sender, QueryEventArgs args) {
                // Started is relayed as QueryStarted only, with no completion.
                if (args.QueryState == QueryEventArgs.QueryStates.Started) {
                    command.Status = CommandStatus.STARTED;
                    queryCallBack.QueryStarted(command, args);
                    return;
                }

                // Each other known state sets the matching status, then sends the results and a
                // completion with a one-command list. Example: Failed sets FAILED, so
                // QueryCompleted finds every command failed and shows the network error.
                if (args.QueryState == QueryEventArgs.QueryStates.Completed) {
                    command.Status = CommandStatus.COMPLETED;
                } else if (args.QueryState == QueryEventArgs.QueryStates.Failed) {
                    command.Status = CommandStatus.FAILED;
                } else if (args.QueryState == QueryEventArgs.QueryStates.Stopped) {
                    command.Status = CommandStatus.STOPPED;
                } else if (args.QueryState == QueryEventArgs.QueryStates.InvalidLocation) {
                    command.Status = CommandStatus.CMD_INVALID_LOCATION;
                } else {
                    // An unknown state is logged and relays nothing.
                    bridgeLog.Error("Handle: unknown query state " + args.QueryState + " ignoring");
                    return;
                }

                queryCallBack.QueryResultsReceived(command, args);
                ArrayList commands = new ArrayList { command };
                queryCallBack.QueryCompleted(commands);
            }

            private class NonFunctioningCommandPlaceholder : QueryCommand {
                /// <summary>
                /// The placeholder only carries a status; running it as a query throws.
                /// </summary>
                public override bool PerformQuery() {
                    throw new NotSupportedException();
                }
            }
        }
    }
}
